/*
 * Fetches every character's status for the player named by Me's uuid and stores the parsed array
 * in Chara.instance.Status. CharaUpdate builds the form and starts RequestProgres, which waits for
 * the reply and sorts it. The callback gets true only after Status is replaced, and false on a
 * network error. The maintenance, update and custom-marker branches never call it.
 */
using UnityEngine;
using System.Collections;
using LitJson;

namespace Api
{
	/// <summary>
	/// Reloads every character's status (episodes, stills, items, lovers level) into Chara.instance.Status.
	/// </summary>
	public class CharaAPI : MonoBehaviour {

		public delegate void CallBack(bool isSuccess);

		/// <summary>
		/// キャラクター情報を更新
		/// </summary>
		public void CharaUpdate(CallBack callback){

			var form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());

			// The coroutine runs on this component, so destroying its GameObject stops the request
			// and no callback follows.
			StartCoroutine(RequestProgres(form, callback));
		}

		IEnumerator RequestProgres(WWWForm form, CallBack callback)
		{
			var www = new WWW(WebData.URL + "/api/v2/chara.php", form);
			yield return www;

			if (www.error == null) {
				if (www.text.Equals (WebData.MENTE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals (WebData.UPDATE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf (WebData.CUSTOM) >= 0) {
					// Replace removes every occurrence of the marker, and the remaining text
					// becomes the alert's message.
					string errorMsg = www.text.Replace (WebData.CUSTOM, string.Empty);
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert (string.Empty, errorMsg, "閉じる", (bool isAlertSuccess) => {
						SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
					});
				} else {
					Debug.Log("CharaAPI: " + www.text);

					// One status per character, ordered by chara_id: callers read Status[chara_id - 1].
					CharaStatus[] status = JsonMapper.ToObject<CharaStatus[]>(www.text);
					// Status is replaced as a whole before the callback, so the callback already
					// reads the new array.
					Chara.instance.Status = status;
					callback(true);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				callback(false);
			}
		}
	}
}
