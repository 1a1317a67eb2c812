/*
 * Asks the top endpoint for the top-screen data, with init set to "1", and passes it to the
 * callback parsed as a Top.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api
{
	public class TopAPI : MonoBehaviour
	{
		public delegate void CallBack(bool isSuccess);
		public delegate void CallBackObjects(bool isSuccess, Top top);

		public void RequestInit(CallBackObjects callback){
			WWWForm form = new WWWForm ();
			form.AddField ("uuid", Me.Instance.getUuId());
			form.AddField ("init", "1");
			StartCoroutine (RequestProgress(form, callback));
		}
		private IEnumerator RequestProgress(WWWForm form, CallBackObjects callback)
		{


			WWW www = new WWW("https://game-api.example/api/v2/top.php", form);
			yield return www;

			if (www.error == null) {
				Debug.Log (www.text);
				// Control replies show a popup and never call the callback; any other reply is
				// parsed as a Top, and a request error reports false with null.
				if (www.text.Equals ("mente")) {
					PopupManager.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals ("update")) {
					PopupManager.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf ("custom:") >= 0) {
					string myStr = www.text.Replace ("custom:", "");
					PopupManager.Instance.ShowAlert (string.Empty, myStr, "閉じる", (bool isAlertSuccess) => {
						LoadingManager.Instance.LoadLevelAnime ("Splash");
					});
				} else {
					Top top = JsonMapper.ToObject<Top> (www.text);
					callback (true, top);
				}

			
			} else {
				Debug.Log("RequestProductsProgress: " + www.ToString() + " URL: " + www.url);
				callback(false, null);
			}		
		}
	}
}
