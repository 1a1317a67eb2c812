/*
 * Loads gacha settings and performs draws against the gacha endpoint with a time limit. Both
 * coroutines poll the request every frame and give up with a network error dialog once
 * TIME_OUT_SEC has passed. They then check the body for the maintenance, update and custom-alert
 * replies and parse the rest as JSON. A draw also refreshes the player record in Me from the first
 * t_user row before it returns the drawn items. Callbacks are skipped on timeout and on the three
 * special replies.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Collections.Generic;

namespace Api
{

    public class Gacha2API : MonoBehaviour
    {

        /// <summary>
        /// The three arrays all come from one parsed GachaSetting and are all null on failure.
        /// </summary>
        public delegate void CallBackObjectsSetting(bool isSuccess, TGacha[] gacha , TItem[] items, TGachaSample[] gachaSamples);
        public delegate void CallBackObjects(bool isSuccess, TItem[] items);
        public delegate void CallBack(bool isSuccess);
        /// <summary>
        /// Measured against Time.time, which is scaled game time, so the 20 seconds stretch or stop
        /// with Time.timeScale.
        /// </summary>
        public const float TIME_OUT_SEC = 20;

        public void RequestSetting(CallBackObjectsSetting callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("setting", "1");

            StartCoroutine(RequesProgressSetting(form, callback));
        }

        IEnumerator RequesProgressSetting(WWWForm form, CallBackObjectsSetting callback)
        {
            WWW www = new WWW("https://server.example/api/v2/gacha.php", form);
            // The start time is taken right after the request begins, so the limit covers the
            // whole transfer.
            float requestTime = Time.time;
            // Polls isDone once per frame. Once 20 seconds pass, a network error dialog is shown
            // and the request is given up.
            while (!www.isDone)
            {
                if (Time.time - requestTime < TIME_OUT_SEC)
                {
                    Debug.Log("wait");
                    yield return null;
                }
                else
                {
                    Debug.Log("eee");
                    // On timeout the dialog is shown, the request is disposed and yield break ends
                    // the coroutine without calling back, so the caller receives nothing on this
                    // path.
                    ErrProgress();
                    www.Dispose();
                    yield break;
                }
            }
            yield return www;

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
                    Debug.Log("GachaAPI: " + www.text);
                    GachaSetting setting = JsonMapper.ToObject<GachaSetting>(www.text);
                    callback(true, setting.t_gacha, setting.t_item, setting.t_gacha_sample);

                }
            }
            else
            {
                // A network error shows the same dialog as a timeout and also reports false with
                // three nulls.
                ErrProgress();
                Debug.Log("RequestNewsProgress: " + www.text);
                Debug.Log("RequestNewsProgress: " + www + " URL: " + www.url);
                callback(false, null, null , null);
            }
        }

        /// <summary>
        /// 新ガチャの抽選
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void RequestDraw(string limit, CallBackObjects callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("draw", "1");
            // limit is sent exactly as the caller passes it.
            form.AddField("limit", limit);
            StartCoroutine(RequesProgress(form, callback));
        }

        IEnumerator RequesProgress(WWWForm form, CallBackObjects callback)
        {
            WWW www = new WWW("https://server.example/api/v2/gacha.php", form);
            float requestTime = Time.time;
            while (!www.isDone)
            {
                if (Time.time - requestTime < TIME_OUT_SEC)
                {
                    Debug.Log("wait");
                    yield return null;
                }
                else
                {
                    Debug.Log("eee");
                    ErrProgress();
                    www.Dispose();
                    yield break;
                }
            }
            yield return www;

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
                    Debug.Log("GachaAPI: " + www.text);
                    GachaDraw gachaDraw = JsonMapper.ToObject<GachaDraw>(www.text);
                    // Taking t_user[0] throws if the array is empty, which ends the coroutine
                    // before the callback; otherwise Me is updated first, so the callback already
                    // sees the new player values.
                    SingletonMonoBehaviour<Me>.Instance.setByTable(gachaDraw.t_user[0]);
                    callback(true, gachaDraw.t_item);
                }
            }
            else
            {
                // Unlike the settings request, a network error here shows no dialog and only
                // reports false with null.
                Debug.Log("RequestNewsProgress: " + www.text);
                Debug.Log("RequestNewsProgress: " + www + " URL: " + www.url);
                callback(false, null);
            }
        }

        /// <summary>
        /// 通信タイムアウト
        /// </summary>
        private void ErrProgress()
        {
            // Called from both timeout branches and from the settings error branch.
            SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
        }

    }
}
