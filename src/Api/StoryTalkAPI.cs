using UnityEngine;
using System.Collections;
using LitJson;

namespace Api
{
	/// <summary>
	/// Marks a situation talk (episode talk) as read and returns it with the player's read state.
	/// </summary>
	public class StoryTalkAPI : MonoBehaviour {

		public delegate void CallBackObjects(bool isSuccess, TUserEpisodeTalk tEpisodeTalk);

		// トークを既読にする
		public void RequestRead(string episode_talk_id, CallBackObjects callback){

			var form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField("episode_talk_id", episode_talk_id);
			form.AddField("readed", "1");

			StartCoroutine(RequestProgres(form, callback));
		}

		/// <summary>
		/// Maintenance, update and custom-error replies show dialogs and never call the callback.
		/// </summary>
		IEnumerator RequestProgres(WWWForm form, CallBackObjects callback)
		{
			var www = new WWW(WebData.URL + "/api/v2/story_talk.php", form);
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
					Debug.Log("StoryTalkAPI: " + www.text);

					TUserEpisodeTalk tEpisodeTalk = JsonMapper.ToObject<TUserEpisodeTalk>(www.text);
					callback(true, tEpisodeTalk);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				callback(false, null);
			}
		}
	}
}
