/*
 * Loads conversation data as a Storys object, either from t_story for a whole episode or a
 * story-id range, or from t_digest_story for an episode digest. The three public methods pass the
 * current uuid and fill unused arguments with string.Empty; the two coroutines then add only the
 * non-empty values to the form. After the request they show maintenance, update or custom-error
 * popups for marker replies, parse the rest as Storys, and call back false with null on a
 * transport error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api
{
	public class TStoryAPI : MonoBehaviour {

		// 会話
		public delegate void CallBack(bool isSuccess, Storys storys);

		// リクエスト
		// 話数ID
		public void RequestAll(string episode_id, CallBack callback){
			// Episode mode: start and end ids are empty, so only uuid and episode_id are posted.
			StartCoroutine (RequestProgress (SingletonMonoBehaviour<Me>.Instance.getUuId(), episode_id, string.Empty, string.Empty, callback));
		}

		// 会話スキップアイテムに伴い追加処理
		public void RequestStillStory(string start_story_id, string end_story_id, CallBack callback){
			// Range mode leaves episode_id empty, so start ids 10 and end id 20 post just
			// start_story_id, end_story_id and uuid.
			StartCoroutine (RequestProgress (SingletonMonoBehaviour<Me>.Instance.getUuId(), string.Empty, start_story_id, end_story_id, callback));
		}

		//　ダイジェスト
		public void RequestDigest(string episode_id, CallBack callback){
			StartCoroutine (RequestRequestDigest (SingletonMonoBehaviour<Me>.Instance.getUuId(), episode_id, string.Empty, string.Empty, callback));
		}

		/// <summary>
		/// Same form rules as RequestProgress but posted to t_digest_story; RequestDigest passes
		/// empty range ids, so only uuid and episode_id are sent.
		/// </summary>
		IEnumerator RequestRequestDigest(string uuid, string episode_id, string start_story_id, string end_story_id, CallBack callback)
		{
			
			var form = new WWWForm();
			
			// The logged query string is only a readable trace; the request itself sends the
			// fields as POST form data.
			Debug.Log ("Start Api Request - t_user:  URL: " + WebData.URL  + "/api/v2/t_digest_story.php?uuid=" + uuid + "&episode_id=" + episode_id);
			
			// Each field is added only when non-empty, so the server sees absent keys rather than
			// blank ones.
			if(uuid != string.Empty){
				form.AddField("uuid", uuid);
			}
			
			if(episode_id != string.Empty){
				form.AddField("episode_id", episode_id);
			}
			
			if(start_story_id != string.Empty){
				form.AddField("start_story_id", start_story_id);
			}

			if(end_story_id != string.Empty){
				form.AddField("end_story_id", end_story_id);
			}
			
			var www = new WWW(WebData.URL + "/api/v2/t_digest_story.php", form);
			yield return www;
			
			if (www.error == null) {
				Debug.Log(www.text);
				// Marker replies show a popup and leave the callback uninvoked, as in the episode
				// request below.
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
					
					Storys storys;
					storys = JsonMapper.ToObject<Storys>(www.text);
					callback.Invoke(true, storys);

				}
                
			} else {
				// Transport errors are not logged here; only the false callback reports them.
				callback.Invoke(false, null);
			}
		}

		IEnumerator RequestProgress(string uuid, string episode_id, string start_story_id, string end_story_id, CallBack callback)
		{
			
			var form = new WWWForm();
			
			Debug.Log ("Start Api Request - t_user:  URL: " + WebData.URL  + "/api/v2/t_story.php?uuid=" + uuid + "&episode_id=" + episode_id);
			
			if(uuid != string.Empty){
				form.AddField("uuid", uuid);
			}
			
			if(episode_id != string.Empty){
				form.AddField("episode_id", episode_id);
			}
			
			if(start_story_id != string.Empty){
				form.AddField("start_story_id", start_story_id);
			}
			
			if(end_story_id != string.Empty){
				form.AddField("end_story_id", end_story_id);
			}
			
			var www = new WWW(WebData.URL + "/api/v2/t_story.php", form);
			yield return www;
			
			if (www.error == null) {
				Debug.Log(www.text);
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
					
					Storys storys;
					// Both endpoints map onto the same Storys shape, so callers handle digests and
					// full episodes through one callback type.
					storys = JsonMapper.ToObject<Storys>(www.text);
					callback.Invoke(true, storys);

				}
				
			} else {
				callback.Invoke(false, null);
			}
		}
	}
}
