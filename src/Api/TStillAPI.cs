/*
 * Fetches the still records for one character from the t_still endpoint and returns them as a
 * TStill array. RequestAll takes the Me instance as a parameter instead of reading the singleton,
 * and the coroutine builds the form itself before checking the maintenance, update and
 * custom-error markers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

namespace Api
{
	public class TStillAPI : MonoBehaviour {

		public delegate void CallBackObjects(bool isSuccess, TStill[] stills);

		public void RequestAll(Me me, string characterId, CallBackObjects callback){
			StartCoroutine (RequestNewsProgress (me, characterId, callback));
		}

		IEnumerator RequestNewsProgress(Me me, string characterId, CallBackObjects callback)
		{
			
			// The form is built inside the coroutine, which StartCoroutine advances at once, so
			// me.getUuId is read during RequestAll.
			var form = new WWWForm();
			form.AddField("uuid", me.getUuId());
			form.AddField("character_id", characterId);
			
			var www = new WWW(WebData.URL + "/api/v2/t_still.php", form);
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
					Debug.Log("TStillAPI: " + www.text);

					TStill[] stills;
					stills = JsonMapper.ToObject<TStill[]>(www.text);
					callback.Invoke(true, stills);
				}
			} else {
				// On a transport error the body is logged as well, then the callback gets false
				// with null.
				Debug.Log("RequestNewsProgress: " + www.text);
				Debug.Log("RequestNewsProgress: "  + www.ToString() + " URL: "  + www.url);
				callback.Invoke(false, null);
			}
		}

		public delegate void CallBack(bool isSuccess);
	}
}
