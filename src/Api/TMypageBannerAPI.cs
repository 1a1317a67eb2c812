/*
 * Fetches the my-page banner list. RequestAll posts the uuid, and the coroutine returns the parsed
 * TMypageBanner array through the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api {
		
		public class TMypageBannerAPI : MonoBehaviour {

				public delegate void CallBack(bool isSuccess);
				public delegate void CallBackObjects(bool isSuccess, TMypageBanner[] banners);

				public TMypageBannerAPI() {
				}

				public void RequestAll(CallBackObjects callback){
						WWWForm form = new WWWForm ();
						form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId ());
						StartCoroutine (RequestProgress (form, callback));
				}

				private IEnumerator RequestProgress(WWWForm form, CallBackObjects callback){
						WWW www = new WWW ("https://game.example/api/v2/t_mypage_banner.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log (www.text);
								// The maintenance and update replies must match exactly. A custom
								// message shows an alert whose callback loads the Splash scene.
								// None of these branches calls the callback, so a caller waiting
								// on it gets no answer.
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
										TMypageBanner[] banners = JsonMapper.ToObject<TMypageBanner[]> (www.text);
										callback (true, banners);
								}
						} else {
								// Only a transport error reports failure, and it passes a null
								// array.
								callback (false, null);
						}
				}
		}
}
