/*
 * Sends form posts to the collection endpoint and returns the parsed JSON through one of three
 * delegate types. Each public method fills a WWWForm with the player's uuid and flag fields that
 * pick the server action. It then starts one of three coroutines that differ only in the type they
 * parse into: Collection, Food or UserStatus. Each coroutine awaits the inherited RequesProgress
 * on the request, then checks the body for the maintenance, update and custom-alert replies before
 * parsing. The callback runs on a later frame, and it does not run at all for those three special
 * replies.
 */
using System;
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Api
{
    /// <summary>
    /// Derives from APIMonoBehaviour, which supplies the RequesProgress coroutine awaited below;
    /// because every request runs through StartCoroutine, the component must sit on an active
    /// GameObject.
    /// </summary>
    public class CollectionAPI : APIMonoBehaviour
    {
        /// <summary>
        /// Used for the list requests; collection is null whenever isSuccess is false.
        /// </summary>
        public delegate void CallBack(bool isSuccess, Collection collection);

        /// <summary>
        /// Shared by the card detail, feeding and read-marking requests, which all parse the reply
        /// as Food; the Food argument is null on a network error.
        /// </summary>
        public delegate void CallBackCardLevel(bool isSuccess, Food cardLevels);

        /// <summary>
        /// Used only by the my-page voice setting; the UserStatus comes from the user_status member
        /// of the parsed Top.
        /// </summary>
        public delegate void CallUserStatus(bool isSuccess, UserStatus collection);

        /// <summary>
        /// Asks for every story card at once with story_card=1 and no chara_id, unlike the
        /// per-character request below.
        /// </summary>
        public void RequestALL(CallBack callback) {
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("story_card", "1");

            // The logged query string only mirrors the posted fields for debugging; the request
            // itself sends the form as a POST body.
            Debug.Log("Start Api Request - t_collection:  URL: https://server.example/api/v2/t_collection.php?uuid=" + SingletonMonoBehaviour<Me>.Instance.getUuId() + "&story_card=1");
            StartCoroutine(Request(form, callback));
        }

        /// <summary>
        /// kind becomes a field name, not a value: kind "x" with chara_id 3 posts x=1 and
        /// chara_id=3 alongside the uuid.
        /// </summary>
        public void Request(string kind, int chara_id, CallBack callback) {
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField(kind, "1");
            form.AddField("chara_id", chara_id);

            Debug.Log("Start Api Request - t_collection:  URL: https://server.example/api/v2/t_collection.php?uuid=" + SingletonMonoBehaviour<Me>.Instance.getUuId() + "&" + kind + "=1" + "&chara_id=" + chara_id);
            StartCoroutine(Request(form, callback));
        }

        /// <summary>
        /// カード詳細の取得
        /// </summary>
        /// <param name="callback"></param>
        public void RequestCardDetail(string user_card_id, CallBackCardLevel callback)
        {
            // Sends the same story_card_detail flag as the feeding request; init=1 here and
            // result=1 there are the only difference between the two forms.
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("story_card_detail", "1");
            form.AddField("init", "1");
            form.AddField("user_card_id", user_card_id);

            Debug.Log("Start Api Request - t_collection:  URL: https://server.example/api/v2/t_collection.php?uuid=" + SingletonMonoBehaviour<Me>.Instance.getUuId() + "&story_card_detail=1" + "&user_card_id=" + user_card_id + "&init=1");
            StartCoroutine(RequestDeatil(form, callback));
        }

        /// <summary>
        /// 餌やり機能
        /// </summary>
        /// <param name="callback"></param>
        public void RequestGiveFood(string user_card_id, CallBackCardLevel callback)
        {
            // Unlike the detail request, this path writes no debug log before starting the
            // coroutine.
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("story_card_detail", "1");
            form.AddField("result", "1");
            form.AddField("user_card_id", user_card_id);

            StartCoroutine(RequestDeatil(form, callback));
        }

        /// <summary>
        /// マイページの設定
        /// </summary>
        /// <param name="callback"></param>
        public void SetMyPageVoice(string item_id, int on, CallUserStatus callback)
        {
            // on goes out through the integer overload of AddField, while item_id is sent as the
            // caller gives it.
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("update", "1");
            form.AddField("voice", "1");
            form.AddField("item_id", item_id);
            form.AddField("on", on);

            StartCoroutine(RequestMyPageImage(form, callback));
        }

        /// <summary>
        /// Reads static state from CardStoryController, so user_card_id and episode must be set
        /// before this call; a null episode throws here, before any request starts.
        /// </summary>
        public void Readed(CallBackCardLevel callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("user_card_id", CardStoryController.user_card_id);
            form.AddField("card_episode_id", CardStoryController.episode.card_episode_id);
            form.AddField("readed", "1");
            form.AddField("story_card_detail", "1");

            StartCoroutine(RequestDeatil(form, callback));
        }

        /// <summary>
        /// マイページの設定
        /// </summary>
        /// <param name="form"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        IEnumerator RequestMyPageImage(WWWForm form, CallUserStatus callback) {
            // Constructing WWW with a form starts the POST at once; the nested coroutine only
            // waits for it to finish.
            WWW www = new WWW("https://server.example/api/v2/t_collection.php", form);
            yield return StartCoroutine(RequesProgress(www));

            if (www.error == null)
            {
                // These are exact whole-body matches; in these three branches the callback is
                // never invoked, so a caller waiting on it gets no reply.
                if (www.text.Equals("mente"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
                }
                else if (www.text.Equals("update"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
                }
                else if (www.text.IndexOf("custom:") >= 0)
                {
                    // IndexOf matches the marker anywhere in the body and Replace strips every
                    // occurrence, so "custom:Busy" shows "Busy"; closing the alert loads the
                    // Splash scene.
                    string v = www.text.Replace("custom:", string.Empty);
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, v, "閉じる", delegate (bool isAlertSuccess) {
                        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
                    });
                }
                else
                {
                    Debug.Log("GameAPI: " + www.text);
                    Top top = JsonMapper.ToObject<Top>(www.text);
                    // Taking element 0 throws if t_user_mypage is empty, which ends the coroutine
                    // before the callback runs; otherwise the shared DataManeger copy is updated
                    // before the caller sees the result.
                    SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage = top.user_status.t_user_mypage[0];

                    callback(true, top.user_status);
                }
            }
            else
            {
                Debug.Log("RequestNewsProgress: " + www.text);
                Debug.Log("RequestNewsProgress: " + www + " URL: " + www.url);
                // A network error reports false with null, after logging the body and URL.
                callback(false, null);
            }
        }

        /// <summary>
        /// 餌あげ
        /// </summary>
        /// <param name="form"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        IEnumerator RequestDeatil(WWWForm form, CallBackCardLevel callback)
        {
            WWW www = new WWW("https://server.example/api/v2/t_collection.php", form);
            yield return StartCoroutine(RequesProgress(www));

            if (www.error == null)
            {
                if (www.text.Equals("mente"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
                }
                else if (www.text.Equals("update"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
                }
                else if (www.text.IndexOf("custom:") >= 0)
                {
                    string v = www.text.Replace("custom:", string.Empty);
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, v, "閉じる", delegate (bool isAlertSuccess) {
                        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
                    });
                }
                else
                {
                    Debug.Log("GameAPI: " + www.text);
                    // JsonMapper throws on a body that is not valid JSON for Food, so the callback
                    // is skipped in that case too.
                    Food cardLevel = JsonMapper.ToObject<Food>(www.text);

                    callback(true, cardLevel);
                }
            }
            else
            {
                Debug.Log("RequestNewsProgress: " + www.text);
                Debug.Log("RequestNewsProgress: " + www + " URL: " + www.url);
                callback(false, null);
            }
        }

        /// <summary>
        /// キャラクター図鑑、アルバムの取得
        /// </summary>
        /// <param name="form"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        IEnumerator Request(WWWForm form, CallBack callback)
        {
            WWW www = new WWW("https://server.example/api/v2/t_collection.php", form);
            yield return StartCoroutine(RequesProgress(www));

            if (www.error == null)
            {
                if (www.text.Equals("mente"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
                }
                else if (www.text.Equals("update"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
                }
                else if (www.text.IndexOf("custom:") >= 0)
                {
                    string v = www.text.Replace("custom:", string.Empty);
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, v, "閉じる", delegate (bool isAlertSuccess) {
                        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
                    });
                }
                else
                {
                    Debug.Log("GameAPI: " + www.text);
                    Debug.Log("GameAPI: " + www.url);
                    // The whole body is mapped onto Collection; fields missing from the reply stay
                    // at their defaults.
                    Collection collection = JsonMapper.ToObject<Collection>(www.text);                  
                    callback(true, collection);
                }
            }
            else
            {
                Debug.Log("RequestNewsProgress: " + www.text);
                Debug.Log("RequestNewsProgress: " + www + " URL: " + www.url);
                callback(false, null);
            }
        }

    }
}
