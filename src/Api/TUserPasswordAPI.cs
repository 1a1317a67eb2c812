/*
 * Drives the password restore flow against the t_user_password endpoint: request, setting,
 * confirmation and takeover. Each public method sets at most one of three mode flags to "1", and
 * RequestProgress posts the uuid with only the non-empty values, then parses the reply as a
 * Restore. Only a takeover changes Me.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api{
	public class TUserPasswordAPI : MonoBehaviour{
		public delegate void CallBack(bool isSuccess, Restore restore);

		public void Request(CallBack callback){
			// With no password and no mode flag, the form carries the uuid alone.
			StartCoroutine (RequestProgress (string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, callback));
		}

		public void Setting(string userPasswd, CallBack callback){
			StartCoroutine (RequestProgress (string.Empty, userPasswd, "1", string.Empty, string.Empty, callback));
		}

		public void Confirm(string passwd, string userPasswd, CallBack callback){
			StartCoroutine (RequestProgress (passwd, userPasswd, string.Empty, "1", string.Empty, callback));
		}

		public void Takeover(string passwd, string userPasswd, CallBack callback){
			StartCoroutine (RequestProgress (passwd, userPasswd, string.Empty, string.Empty, "1", callback));
		}

		/// <summary>
		/// The values are positional strings; the last three are the setting, confirm and takeover
		/// flags, and at most one of them is "1" in any public call.
		/// </summary>
		private IEnumerator RequestProgress(string passwd , string userPasswd, string setting, string confirm, string takeover, CallBack callback){

			WWWForm form = new WWWForm ();	
			form.AddField ("uuid", Me.Instance.getUuId());
			if (passwd != string.Empty) {
				form.AddField ("passwd", passwd);
			}
			if (userPasswd != string.Empty) {
				form.AddField ("user_passwd", userPasswd);
			}
			if (setting != string.Empty) {
				form.AddField ("setting", setting);
			}
			if (confirm != string.Empty) {
				form.AddField ("confirm", confirm);
			}
			if (takeover != string.Empty) {
				form.AddField ("takeover", takeover);
			}
			WWW www = new WWW("https://game-api.example/api/v2/t_user_password.php", form);
			yield return www;

			if (www.error == null) {
				Debug.Log ("TUserPasswordAPI Success");
				// Each control reply ends the coroutine with yield break, so the callback is never
				// called on these paths.
				if (www.text.Equals ("mente")) {
					PopupManager.Instance.ShowNowMaintenanceDialog ();
					yield break;
				} else if (www.text.Equals ("update")) {
					PopupManager.Instance.ShowAppUpdateDialog ();
					yield break;
				} else if (www.text.IndexOf ("custom:") >= 0) {
					PopupManager.Instance.ShowAlert (string.Empty, www.text.Replace ("custom:", ""), "閉じる", (bool isAlertSuccess) => {
						LoadingManager.Instance.LoadLevelAnime ("Splash");
					});
					yield break;
				}
				Restore restore = JsonMapper.ToObject<Restore>(www.text);
				// In takeover mode the first t_user record replaces Me's identity, and an empty
				// array reports false with null; other modes return the parsed Restore and leave
				// Me alone.
				if (takeover != string.Empty) {
					if (restore.t_user.Length > 0) {
						Me.Instance.TakeOverByJson (restore.t_user [0]);
						callback (true, restore);

					} else {
						callback (false, null);
					}
				}else{
					callback (true, restore);
				}

			} else {
				Debug.LogError ("TUserPasswordAPI: " + www.ToString() + " URL: " + www.url);
				callback (false, null);
			}
		}




	}
}
