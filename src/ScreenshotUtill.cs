/*
 * Saves a screenshot to the device gallery and then offers to post it with a fixed share message.
 * On Android, saveScreenshot subscribes to the camera's save event, and the handler stores the
 * saved path for addShareItem. The iOS handlers show the same prompt and pass an image picked from
 * the album to addShareItem. Each handler unsubscribes itself when it runs.
 */
using System;
using UnityEngine;
using SA.iOS.AVFoundation;
using SA.Android.Camera;
using SA.iOS.Photos;


public class ScreenshotUtill : MonoBehaviour
{
    string SHARE_MESSAGE = "トークルームで魔法少年とおしゃべりしよう！\n#トークルーム #ディアマジ #魔法少年";

    string imageUri = string.Empty;

    public void saveScreenshot()
    {
        FabricUtil.OnScreenshotFreeTalk();

        // A fresh GUID gives each saved screenshot a distinct name.
        Guid obj = Guid.NewGuid();
        var guid = obj.ToString();
        // Subscribed before saving so the result event is not missed; the handler removes itself,
        // so repeated saves don't stack handlers.
        AndroidCamera.Instance.OnImageSaved += OnImageSavedAndroid;
        AndroidCamera.Instance.SaveScreenshotToGallery(guid);
    }

    void OnImageSavedAndroid(GallerySaveResult result)
    {
        Debug.Log("OnImageSaved");
        AndroidCamera.Instance.OnImageSaved -= OnImageSavedAndroid;

        if (result.IsSucceeded)
        {
            // Kept in a field because the popup callback runs later and reads it.
            imageUri = result.imagePath;
            SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("Twitter投稿", "スクリーンショットを保存しました。\nTwitterに投稿すると、一日一回プレゼントがもらえるよ♪\n投稿しますか？", "いいえ", "はい", (bool isSuccess) =>
            {
                if (isSuccess)
                {
                    SingletonMonoBehaviour<UserStatusManager>.Instance.addShareItem(SHARE_MESSAGE, imageUri, null);
                }
            });
            Debug.Log("Image saved to gallery \nPath: " + result.imagePath);
        }
        else
        {
            Debug.Log("Image save to gallery failed");
        }
    }

    void OnImageSavedIOS(SA.Common.Models.Result result)
    {
        IOSCamera.OnImageSaved -= OnImageSavedIOS;

        if (result.IsSucceeded)
        {
            SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("Twitter投稿", "スクリーンショットを保存しました。\nTwitterに投稿すると、一日一回プレゼントがもらえるよ♪\n投稿しますか？", "いいえ", "はい", (bool isSuccess) =>
            {
                if (isSuccess)
                {
                    // On a yes, the player picks the image back from the album instead of passing
                    // a path.
                    IOSCamera.Instance.PickImage(ISN_ImageSource.Album);
                }
            });
        }
        else
        {
            IOSMessage.Create("保存失敗", "画像の保存に失敗しました");
        }
    }

    void OnImage(IOSImagePickResult result)
    {
        if (result.IsSucceeded)
        {
            SingletonMonoBehaviour<UserStatusManager>.Instance.addShareItem(SHARE_MESSAGE, imageUri, result.Image);
            Debug.Log("IOSImagePickResult IsSucceeded");
        }

        IOSCamera.OnImagePicked -= OnImage;
    }
}
