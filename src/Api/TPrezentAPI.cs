/*
 * Sends present requests to the t_prezent endpoint. RequestAll fetches the list and returns it
 * parsed as TPrezents, while receive and receiveAll post a receive flag and, on success, refresh
 * the local Me and DataManeger state from the reply. Each public method builds a WWWForm carrying
 * the uuid, stores the endpoint in the shared url field, then starts a coroutine that reads that
 * field. Both coroutines check the body against the WebData MENTE, UPDATE and CUSTOM markers
 * before parsing, and call back false with null on a transport error.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

namespace Api
{
	public class TPrezentAPI : MonoBehaviour {

		// URL
		string url = null;

		public delegate void CallBackObject(bool isSuccess, TPrezents prezents);

		// プレゼント受け取り
		public void receive(string present_id, CallBackObject callback){

			var form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField("present_id", present_id);
			// A single claim sends present_id with receive=1, while receiveAll sends receive_all=1
			// and no id.
			form.AddField("receive", "1");
			url = WebData.URL + "/api/v2/t_prezent.php";

			StartCoroutine(RequestReceiveProgres(form, callback));
		}

		// プレゼント受け取り(すべて)
		public void receiveAll(CallBackObject callback){

			var form = new WWWForm();
			
			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField("receive_all", "1");
			

			url = WebData.URL + "/api/v2/t_prezent.php";
			
			StartCoroutine(RequestReceiveProgres(form, callback));
		}

		IEnumerator RequestReceiveProgres(WWWForm form, CallBackObject callback)
		{
			
			var www = new WWW(url, form);
			yield return www;
			
			if (www.error == null) {
				// Marker replies are compared before any JSON parsing; in these three branches a
				// popup is shown and the callback is not invoked.
				if (www.text.Equals (WebData.MENTE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals (WebData.UPDATE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf (WebData.CUSTOM) >= 0) {
					// CUSTOM can appear anywhere in the body; it is stripped out, the rest becomes
					// the alert message, and closing the alert loads the Splash scene.
					string errorMsg = www.text.Replace (WebData.CUSTOM, string.Empty);
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert (string.Empty, errorMsg, "閉じる", (bool isAlertSuccess) => {
						SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
					});
				} else {
					Debug.Log(www.text);
					Debug.Log(www.url);

					// The reply is read with TEpisodeAPI.ReadedData, and t_user must hold at least
					// one row because element 0 is applied to Me.
					TEpisodeAPI.ReadedData receivePresent = JsonMapper.ToObject<TEpisodeAPI.ReadedData>(www.text);
					SingletonMonoBehaviour<Me>.Instance.setByTable(receivePresent.t_user[0]);
					SingletonMonoBehaviour<DataManeger>.Instance.SetUserStatus(receivePresent.user_status);
					// Story talk data is handed to GaoTalkPushWrap only when present and
					// non-empty, so an empty list leaves its earlier state as it was.
					if (receivePresent.push_story_talk_data != null && receivePresent.push_story_talk_data.Length >0)
					{
						GaoTalkPushWrap.push_story_talk_data = receivePresent.push_story_talk_data;
						GaoTalkPushWrap.isEmpty = false;
					}
					
					//リソースを読めるようにする必要がある
					yield return new WaitForSeconds(1f);
					
					// Receive calls report success with a null TPrezents; callers read the
					// refreshed state from Me and DataManeger instead.
					callback.Invoke(true, null);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				callback.Invoke(false, null);
			}
		}		

		/// <summary>
		/// 全てのプレゼント情報取得
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void RequestAll(CallBackObject callback){
			
			var form = new WWWForm();
			
			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			
			url = WebData.URL + "/api/v2/t_prezent.php";

			StartCoroutine(RequestProgres(form, callback));
		}

		IEnumerator RequestProgres(WWWForm form, CallBackObject callback)
		{

			var www = new WWW(url, form);
			yield return www;
			
			if (www.error == null) {
				if (www.text.Equals (WebData.MENTE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals (WebData.UPDATE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf (WebData.CUSTOM) >= 0) {
					string errorMsg = www.text.Replace (WebData.CUSTOM, string.Empty);
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert (string.Empty, errorMsg, "閉じる", (bool isAlertSuccess) => {
						SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
					});
				} else {
					Debug.Log(www.text);
					Debug.Log(www.url);

					TPrezents prezent;
					// The whole list body maps onto one TPrezents object, which is the only result
					// passed to the callback.
					prezent = JsonMapper.ToObject<TPrezents>(www.text);
					callback.Invoke(true, prezent);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				callback.Invoke(false, null);
			}
		}
	}
}
