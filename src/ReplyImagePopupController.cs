/*
 * Shows a reply image. Each enable clears the image to the Transparent sprite. SetReplyImage shows
 * the loader and fetches the sprite through ResRequest, using the event request when an event
 * master id is given; success sets the sprite and hides the loader, while a null name or a failed
 * load shows the error message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplyImagePopupController : MonoBehaviour
{
    public Image ReplyImage;
    public GameObject ErrorMessage;
    public GameObject MiniLoading;
    public Sprite Transparent;

    private void OnEnable()
	{
        // Clears the previous image so an old reply is not shown while a new one loads.
        ReplyImage.sprite = Transparent;
    }

    public void SetReplyImage(string replyImageName, Api.ResRequest resR, string eventMasterId)
    {
        if (replyImageName != null){
            ErrorMessage.SetActive(false);
            MiniLoading.SetActive(true);
            GetReplyImage(ReplyImage, replyImageName, resR, eventMasterId);
        }
        else
        {
            Error();
        }
    }

    private void GetReplyImage(Image replyImage, string replyImageName, Api.ResRequest resR, string eventMasterId){
        // A null event id selects the plain reply-image request; any other value selects the event
        // variant, which also receives that id.
        if (eventMasterId == null)
        {
            resR.GetReplyImage(replyImageName,
                (isSuccess, sp) =>
                {
                    if (isSuccess)
                    {
                        MiniLoading.SetActive(false);
                        replyImage.sprite = sp;
                        sp = null;
                    }
                    else
                    {
                        Error();
                    }
                }
            );
        }
        else
        {
            resR.GetEventReplyImage(replyImageName, eventMasterId,
                (isSuccess, sp) =>
                {
                    if (isSuccess)
                    {
                        MiniLoading.SetActive(false);
                        replyImage.sprite = sp;
                        sp = null;
                    }
                    else
                    {
                        Error();
                    }
                }
            );
        }
    }
    
    /// <summary>
    /// Shows the error message and hides the loader. The image keeps whatever sprite it had, which
    /// is Transparent right after an enable.
    /// </summary>
    private void Error()
    {
        ErrorMessage.SetActive(true);
        MiniLoading.SetActive(false);
    }
}
