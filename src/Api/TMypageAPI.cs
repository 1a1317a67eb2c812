/*
 * Reads and updates the my-page layout for the current user through one coroutine and one
 * endpoint. RequestAll sends only the uuid. The two RequestMyPageSetting overloads add an update
 * flag, the chosen character ids and a head count, then make the same post. Every reply is
 * screened for maintenance, update and custom messages, and is otherwise parsed as a TUserMypage
 * array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api {
		
		public class TMypageAPI : MonoBehaviour {

				public delegate void CallBack(bool isSuccess);
				public delegate void CallBackObjects(bool isSuccess, TUserMypage[] users);

				public TMypageAPI() {
				}

				public void RequestAll(CallBackObjects callback){
						WWWForm form = new WWWForm ();
						form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId ());
						StartCoroutine (RequestProgress (form, callback));
				}
				
				public void RequestMyPageSetting(string chara, CallBackObjects callback){
						WWWForm form = new WWWForm ();
						form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId ());
						// This overload adds update and number_of_people, which RequestAll leaves
						// out. With one character the id goes in center_user_chara_id and
						// number_of_people is 1.
						form.AddField ("update", 1);
						form.AddField ("center_user_chara_id", chara);
						
						form.AddField ("number_of_people", 1);
						StartCoroutine (RequestProgress (form, callback));
				}
				
				public void RequestMyPageSetting(string chara, string chara2, CallBackObjects callback){
						WWWForm form = new WWWForm ();
						form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId ());
						form.AddField ("update", 1);
						
						// With two characters the ids go into separate left and right fields and
						// number_of_people is 2. No center id is sent.
						form.AddField ("left_user_chara_id", chara);
						form.AddField ("right_user_chara_id", chara2);
						
						form.AddField ("number_of_people", 2);
						StartCoroutine (RequestProgress (form, callback));
				}

				private IEnumerator RequestProgress(WWWForm form, CallBackObjects callback){
						
						Debug.Log(form);
						WWW www = new WWW("https://game.example/api/v2/mypage.php", form);
						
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
										TUserMypage[] users = JsonMapper.ToObject<TUserMypage[]> (www.text);
										
										// Reading calls and updating calls both return the parsed
										// array to the same callback type.
										callback (true, users);
								}
						} else {
								callback (false, null);
						}
				}
		}
}
