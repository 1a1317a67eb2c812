/*
 * Posts the player's uuid to beginner_mission.php to clear either all missions or one mission by
 * id. Both request methods build a form and run the same coroutine. Maintenance, update and
 * custom-error replies each show a dialog without calling the callback. A network error calls back
 * with false and null, and any other reply is parsed into the mission list and passed back with
 * true.
 */
using UnityEngine;
using System.Collections;
using LitJson;

namespace Api
{
	/// <summary>
	/// ビギナーズミッション: clears one mission or all of them and returns the player's mission list.
	/// </summary>
	public class BeginnerMissionAPI : MonoBehaviour {

		public delegate void CallBackObjects(bool isSuccess, TBeginnerMission[] missions);

		/// <summary>
		/// ビギナーズミッションをすべてクリア済にします。
		/// </summary>
		public void RequestAll(CallBackObjects callback){

			var form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField("clear_all", "1");

			StartCoroutine(RequestProgres(form, callback));
		}

		/// <summary>
		/// 特定のビギナーズミッションをクリア済にします。
		/// </summary>
		public void Clear(string beginner_mission_id, CallBackObjects callback){

			var form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField("beginner_mission_id", beginner_mission_id);
			form.AddField("clear", "1");

			StartCoroutine(RequestProgres(form, callback));
		}

		IEnumerator RequestProgres(WWWForm form, CallBackObjects callback)
		{
			var www = new WWW(WebData.URL + "/api/v2/beginner_mission.php", form);
			yield return www;

			// The marker checks run in order, and only a reply matching none of them is treated as
			// JSON.
			if (www.error == null) {
				if (www.text.Equals (WebData.MENTE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals (WebData.UPDATE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf (WebData.CUSTOM) >= 0) {
					// The custom marker is removed so that only the server's message is shown;
					// closing the alert returns to Splash.
					string errorMsg = www.text.Replace (WebData.CUSTOM, string.Empty);
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert (string.Empty, errorMsg, "閉じる", (bool isAlertSuccess) => {
						SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
					});
				} else {
					Debug.Log("BeginnerMissionAPI: " + www.text);

					// The reply must be a JSON array; a parse failure throws before the callback
					// runs.
					TBeginnerMission[] missions = JsonMapper.ToObject<TBeginnerMission[]>(www.text);
					callback(true, missions);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				callback(false, null);
			}
		}
	}
}
