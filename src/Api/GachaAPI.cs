/*
 * Talks to the gacha endpoint for the initial gacha list and for single or ten-item draws. Each
 * public method builds a form with the uuid and action fields and starts one of two coroutines.
 * These wait on the request directly with no timeout, check the body for the maintenance, update
 * and custom-alert replies, and parse the rest as Gacha or GachaResult. A successful draw also
 * pushes the returned user row into Me and the user status into DataManeger before the callback
 * runs.
 */
using System;
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using Apis;

namespace Api
{

    public class GachaAPI : MonoBehaviour
    {

        /// <summary>
        /// gacha is null whenever isSuccess is false.
        /// </summary>
        public delegate void CallBackObjects(bool isSuccess, Gacha gacha);
        /// <summary>
        /// Carries the whole parsed draw result, which also holds the user data already applied by
        /// the coroutine.
        /// </summary>
        public delegate void CallBackObjects2(bool isSuccess, GachaResult gachaResult);
        public delegate void CallBack(bool isSuccess);

        public void RequestInit(CallBackObjects callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            // init=1 selects the list request; the reply is parsed as Gacha.
            form.AddField("init", "1");

            StartCoroutine(RequestProgress(form, callback));
        }

        /// <summary>
        /// ガチャ3を一個引くリクエスト
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void RequestGacha1(string gacha_id, string gem, CallBackObjects2 callback)
        {
            // gem comes from the caller, whereas the ten-item draw always sends 1.
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("gacha_id", gacha_id);
            form.AddField("draw", "1");
            form.AddField("limit", "1");
            form.AddField("gem", gem);

            StartCoroutine(RequestProgressGacha(form, callback));
        }

        /// <summary>
        /// ガチャ3を10個引くリクエスト	
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void RequestGacha10(string gacha_id, CallBackObjects2 callback)
        {
            // Builds the same form as the single draw except that limit is 10 and gem is fixed to
            // 1; both draws go through RequestProgressGacha.
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("gacha_id", gacha_id);
            form.AddField("draw", "1");
            form.AddField("limit", "10");
            form.AddField("gem", "1");

            StartCoroutine(RequestProgressGacha(form, callback));
        }

        /// <summary>
        /// 初期値取得
        /// 
        /// access gacha.php?uuid=[uuid]&init=1
        /// 
        /// return
        /// ガチャのリスト
        /// </summary>
        IEnumerator RequestProgress(WWWForm form, CallBackObjects callback)
        {
            WWW www = new WWW("https://server.example/api/v2/gacha.php", form);
            yield return www;

            if (www.error == null)
            {
                // The URL and body are logged before any branch runs, including for the special
                // replies.
                Debug.Log(www.url);
                Debug.Log(www.text);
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
                    // JsonMapper throws on a body that does not map to Gacha, which ends the
                    // coroutine without a callback.
                    Gacha gacha = JsonMapper.ToObject<Gacha>(www.text);
                    callback(true, gacha);
                }
            }
            else
            {
                Debug.Log("RequestProductsProgress: " + www + " URL: " + www.url);
                callback(false, null);
            }
        }

        IEnumerator RequestProgressGacha(WWWForm form, CallBackObjects2 callback)
        {
            WWW www = new WWW("https://server.example/api/v2/gacha.php", form);
            yield return www;
            if (www.error == null)
            {
                Debug.Log(www.text);
                Debug.Log(www.url);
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
                    GachaResult gachaResult = JsonMapper.ToObject<GachaResult>(www.text);
                    // Order matters: Me and DataManeger are updated before the callback, so UI
                    // code in the callback reads fresh values; an empty t_user throws here and
                    // skips the callback.
                    SingletonMonoBehaviour<Me>.Instance.setByTable(gachaResult.t_user[0]);
                    SingletonMonoBehaviour<DataManeger>.Instance.SetUserStatus(gachaResult.user_status);
                    callback(true, gachaResult);
                }
            }
            else
            {
                Debug.Log("RequestProductsProgress: " + www + " URL: " + www.url + " error :: " + www.error);
                callback(false, null);
            }
        }
    }

}
