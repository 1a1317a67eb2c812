/*
 * Fetches download information for the current player and returns it as Downloads through the
 * callback. RequestAll reads the uuid from Me and starts a coroutine that posts it and waits on
 * the WWW object directly, with no timeout. The coroutine checks the reply for the maintenance,
 * update and custom-alert markers, and parses anything else as JSON.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;

namespace Api
{

    public class DownloadAPI : MonoBehaviour
    {
        public delegate void CallBack(bool isSuccess, Downloads downloads);

        /// <summary>
        /// ダウンロード情報
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void RequestAll(CallBack callback)
        {
            StartCoroutine(RequestProgress(SingletonMonoBehaviour<Me>.Instance.getUuId(), callback));
        }

        IEnumerator RequestProgress(string uuId, CallBack callback)
        {
            WWWForm form = new WWWForm();

            // An empty uuid is left out of the form, so the request is posted without that field.
            if (uuId != string.Empty)
            {
                form.AddField("uuid", uuId);
            }
            WWW www = new WWW("https://server.example/api/v2/download.php", form);

            yield return www;

            if (www.error == null)
            {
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
                    // The callback fires only on this branch and on a network error; the three
                    // special replies end the coroutine silently.
                    Downloads objects = JsonMapper.ToObject<Downloads>(www.text);
                    callback(true, objects);
                }
            }
            else
            {
                // No log is written on failure here; the caller only learns of it through false
                // and null.
                callback(false, null);
            }
        }

    }
}
