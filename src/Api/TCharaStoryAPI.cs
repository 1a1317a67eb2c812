/*
 * Requests one character story episode and delivers it as a CharaStory. RequestAll pulls the uuid
 * from the Me singleton and hands it, with the episode id, to a coroutine that posts both and
 * waits for the reply. A reply of "mente" or "update", or one containing "custom:", opens a popup
 * instead of calling back. A transport error calls back with false and null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api {

		public class TCharaStoryAPI : MonoBehaviour {

				public delegate void CallBack(bool isSuccess, CharaStory charastory);

				public TCharaStoryAPI() {
				}

				public void RequestAll(string episode_id, CallBack callback){
						StartCoroutine (RequestProgress (SingletonMonoBehaviour<Me>.Instance.getUuId (), episode_id, callback));
				}

				private IEnumerator RequestProgress(string uuid, string chara_episode_id, CallBack callback){
						WWWForm form = new WWWForm ();
						Debug.Log ("Start Api Request - t_chara_story:  URL: https://game.example/api/v2/t_chara_story.php?uuid=" + uuid + "&chara_episode_id=" + chara_episode_id);
						// Each field is added only when it is not empty, so a blank episode id
						// produces a request that carries only the uuid.
						if (uuid != string.Empty) {
								form.AddField ("uuid", uuid);
						}
						if (chara_episode_id != string.Empty) {
								form.AddField ("chara_episode_id", chara_episode_id);
						}
						WWW www = new WWW ("https://game.example/api/v2/t_chara_story.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log (www.text);
								if(www.text.Equals("mente")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
								}else if(www.text.Equals("update")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
								}else if(www.text.IndexOf("custom:") >= 0){
										// Every "custom:" marker is removed and the rest is shown
										// as the message. The alert's callback then loads the
										// Splash scene.
										string text = www.text.Replace("custom:", string.Empty);
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, text, "閉じる", 
																																						delegate(bool isAlertSuccess){
																																								SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
																																						});
								}else{
										Debug.Log ("キャラストーリー成功");
										CharaStory charaStory = JsonMapper.ToObject<CharaStory> (www.text);
										Debug.Log ("キャラストーリー成功");
										callback (true, charaStory);
								}
						} else {
								callback (false, null);
						}
				}
		}
}
