/*
 * Fetches map data from one endpoint and passes it to the caller as a Map object. RequestInit and
 * RequestAllChapter differ only in the init flag. Both run the same RequestProgress coroutine,
 * which checks the reply for the maintenance, update and custom-message markers before parsing
 * JSON.
 */
using UnityEngine;
using System.Collections;
using LitJson;

namespace Api {
	/// <summary>
	/// マップのAPIを定義したクラス
	/// </summary>
	public class MapAPI : MonoBehaviour {
		
		// コールバック
		public delegate void CallBack(bool isSuccess);
		public delegate void CallBackObjects(bool isSuccess, Map map);
		

		// 初期化
		public void RequestInit (CallBackObjects callback) {
			WWWForm form = new WWWForm();
			
			form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField ("init", "1");
			StartCoroutine (RequestProgress (form, callback));
		}
		
		// 全チャプターの取得
		public void RequestAllChapter (CallBackObjects callback) {
			WWWForm form = new WWWForm();
			
			form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			// Without the init field the form carries only the uuid; the reply is read into the
			// same Map type as in RequestInit.
			StartCoroutine (RequestProgress (form, callback));
		}
		
		// マップデータの通信
		private IEnumerator RequestProgress (WWWForm form, CallBackObjects callback) {
			WWW www = new WWW("https://api.example/api/v2/map.php", form);
			yield return www;
			
			// エラーがない場合は通信成功
			if (www.error == null) {

                Debug.Log("マップデータ");
                Debug.Log(www.text);

                // On the three marker branches a dialog takes the place of the callback, which is
                // never invoked. Only a plain body reaches JsonMapper.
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
                    string msg = www.text.Replace("custom:", string.Empty);
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, msg, "閉じる", (bool isAlertSuccess) => { SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash"); });
                }
                else
                {
                    //JSONの変換
                    Map map = JsonMapper.ToObject<Map>(www.text);

                    Debug.Log("ここ");

                    callback(true, map);
                }
            }
			else {
				//エラー情報
				Debug.Log ("RequestProductsProgress: " + www.ToString() + " URL: " + www.url);
				// A WWW error gives false with a null map.
				callback(false, null);
			}
		}
	}
}
