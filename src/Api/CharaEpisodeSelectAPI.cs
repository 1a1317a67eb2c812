/*
 * Two requests share the chara_episode_select endpoint. RequestInit sends init=1 and hands the
 * parsed episode array to its callback. Readed sends readed=1 with the id of
 * KareStoryController.episode, and the first user row of the reply replaces Me's state. Both
 * coroutines sort replies the same way: the maintenance and update markers open dialogs, and a
 * custom-marked reply shows its message and returns to Splash. None of those three calls back. A
 * network error calls back with false.
 */
using UnityEngine;
using System.Collections;
using LitJson;

namespace Api
{
	/// <summary>
	/// One character's episode list (with key counts and read flags), and marking the episode just
	/// played in the kare story as read.
	/// </summary>
	public class CharaEpisodeSelectAPI : MonoBehaviour {

		public delegate void CallBack(bool isSuccess);
		/// <summary>
		/// episodes is null whenever isSuccess is false.
		/// </summary>
		public delegate void CallBackObjects(bool isSuccess, CharaEpisodeSelect[] episodes);

		// キャラのエピソード一覧を取得
		public void RequestInit(string chara_id, CallBackObjects callback){

			var form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField("chara_id", chara_id);
			// init=1 marks this request apart from Readed's on the same URL, and its reply is
			// parsed as an episode array.
			form.AddField("init", "1");

			StartCoroutine(RequestProgres(form, callback));
		}

		/// <summary>
		/// 読了フラグ: marks KareStoryController.episode, the episode that was just played, as read.
		/// </summary>
		public void Readed(CallBack callback){

			var form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			// KareStoryController.episode must be set before Readed is called, and it is read here
			// when the form is built. A later change to it does not affect this request.
			form.AddField("chara_episode_id", KareStoryController.episode.chara_episode_id);
			form.AddField("readed", "1");

			StartCoroutine(RequestReadedProgres(form, callback));
		}

		IEnumerator RequestProgres(WWWForm form, CallBackObjects callback)
		{
			var www = new WWW(WebData.URL + "/api/v2/chara_episode_select.php", form);
			yield return www;

			if (www.error == null) {
				if (www.text.Equals (WebData.MENTE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals (WebData.UPDATE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf (WebData.CUSTOM) >= 0) {
					// Replace strips every occurrence of the marker, leaving only the message for
					// the alert.
					string errorMsg = www.text.Replace (WebData.CUSTOM, string.Empty);
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert (string.Empty, errorMsg, "閉じる", (bool isAlertSuccess) => {
						SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
					});
				} else {
					Debug.Log("CharaEpisodeSelectAPI: " + www.text);

					// A reply that is not a JSON array of episodes makes ToObject throw. That ends
					// the coroutine without any callback.
					CharaEpisodeSelect[] episodes = JsonMapper.ToObject<CharaEpisodeSelect[]>(www.text);
					callback(true, episodes);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				callback(false, null);
			}
		}

		/// <summary>
		/// The read reply is the player's user row, as for the main-story episodes; it replaces the
		/// local player state before the callback.
		/// </summary>
		IEnumerator RequestReadedProgres(WWWForm form, CallBack callback)
		{
			// The URL is the same as RequestProgres; only the form fields and the reply type
			// differ.
			var www = new WWW(WebData.URL + "/api/v2/chara_episode_select.php", form);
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
					Debug.Log("CharaEpisodeSelectAPI: " + www.text);

					// Only the first row is used, so the reply must hold at least one. An empty
					// array throws before Me or the callback is touched.
					TUser[] tUser = JsonMapper.ToObject<TUser[]>(www.text);
					SingletonMonoBehaviour<Me>.Instance.setByTable(tUser[0]);
					// The callback runs after Me has been updated, so callers already see the new
					// player state.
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
