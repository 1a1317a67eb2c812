/*
 * Loads one card story episode. RequestAll reads the uuid from the Me singleton and starts a
 * coroutine that posts it with the episode id, then passes the parsed CardStory to the callback.
 * Maintenance, update and custom-message replies are turned into popups and do not reach the
 * callback. A network error calls back with false and null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api {

		public class TCardStoryAPI : MonoBehaviour {

				public delegate void CallBack(bool isSuccess, CardStory charastory);

				public TCardStoryAPI() {
				}

				public void RequestAll(string episode_id, CallBack callback){
						StartCoroutine (RequestProgress (SingletonMonoBehaviour<Me>.Instance.getUuId (), episode_id, callback));
				}

				private IEnumerator RequestProgress(string uuid, string chara_episode_id, CallBack callback){
						WWWForm form = new WWWForm ();
						// The log shows the request as a query string, but the values are sent as
						// POST form fields below.
						Debug.Log ("Start Api Request - t_card_story:  URL: https://game.example/api/v2/t_card_story.php?uuid=" + uuid + "&card_episode_id=" + chara_episode_id);
						// An empty uuid or episode id is left out of the form rather than sent as
						// a blank field.
						if (uuid != string.Empty) {
								form.AddField ("uuid", uuid);
						}
						if (chara_episode_id != string.Empty) {
								form.AddField ("card_episode_id", chara_episode_id);
						}
						WWW www = new WWW ("https://game.example/api/v2/t_card_story.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log (www.text);
								if(www.text.Equals("mente")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
								}else if(www.text.Equals("update")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
								}else if(www.text.IndexOf("custom:") >= 0){
										string text = www.text.Replace("custom:", string.Empty);
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, text, "閉じる", 
																																						delegate(bool isAlertSuccess){
																																								SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
																																						});
								}else{
										Debug.Log ("キャラストーリー成功");
										// If the body is not valid JSON for CardStory, LitJson
										// throws and the coroutine stops without calling back.
										CardStory cardStory = JsonMapper.ToObject<CardStory> (www.text);
										Debug.Log ("キャラストーリー成功");
										callback (true, cardStory);
								}
						} else {
								callback (false, null);
						}
				}
		}
}
