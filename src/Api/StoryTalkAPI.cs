/*
 * Two requests to story_talk share one coroutine that only checks the reply and passes on the raw
 * text. RequestGroups sends group=1 and parses an EpisodeTalkGroup array. RequestRead sends the
 * talk id with readed=1 and parses one TUserEpisodeTalk. The parsing sits in lambdas, so each
 * caller gets its own type while RequestProgres stays untyped. Marker replies end in dialogs or
 * Splash, and neither delegate is called then.
 */
using UnityEngine;
using System.Collections;
using LitJson;

namespace Api
{
	/// <summary>
	/// Fetches the talk groups with their situation talks (episode talks), and marks a talk as read,
	/// returning it with the player's read state.
	/// </summary>
	public class StoryTalkAPI : MonoBehaviour {

		public delegate void CallBackObjects(bool isSuccess, TUserEpisodeTalk tEpisodeTalk);
		public delegate void CallBackGroups(bool isSuccess, EpisodeTalkGroup[] groups);

		// トークのグループ一覧を取得する
		public void RequestGroups(CallBackGroups callback){

			var form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField("group", "1");

			// The reply is parsed inside onReply, before the callback runs. A parse exception
			// therefore ends the coroutine with no callback.
			StartCoroutine(RequestProgres(form, text => callback(true, JsonMapper.ToObject<EpisodeTalkGroup[]>(text)), () => callback(false, null)));
		}

		// トークを既読にする
		public void RequestRead(string episode_talk_id, CallBackObjects callback){

			var form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField("episode_talk_id", episode_talk_id);
			form.AddField("readed", "1");

			// episode_talk_id is sent as given. The reply is a single object, not an array.
			StartCoroutine(RequestProgres(form, text => callback(true, JsonMapper.ToObject<TUserEpisodeTalk>(text)), () => callback(false, null)));
		}

		/// <summary>
		/// onReply runs only for ordinary replies and onError only for network errors. At most one
		/// of them runs per request.
		/// </summary>
		IEnumerator RequestProgres(WWWForm form, System.Action<string> onReply, System.Action onError)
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
					// The text reaches onReply unparsed and with no further checks.
					onReply(www.text);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				onError();
			}
		}
	}
}
