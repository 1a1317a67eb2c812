/*
 * Fetches the banner list for the current user. RequestAll starts a coroutine that posts the
 * user's uuid, waits for the reply and hands the parsed TBanner array to the caller's callback.
 * Plain-text replies are screened first for maintenance, update and custom-message signals, which
 * open popups instead of calling back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api {
		
		public class TBannerAPI : MonoBehaviour {

				public delegate void CallBack(bool isSuccess);
				public delegate void CallBackObjects(bool isSuccess, TBanner[] banners);

				public TBannerAPI() {
				}

				public void RequestAll(CallBackObjects callback){
						StartCoroutine (RequestBannerProgress (callback));
				}

				private IEnumerator RequestBannerProgress(CallBackObjects callback){
						WWWForm form = new WWWForm ();
						form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId ());
						WWW www = new WWW ("https://game.example/api/v2/t_banner.php", form);
						yield return www;
						if (www.error == null) {
								// The checks run in order: an exact "mente", then an exact
								// "update", then "custom:" anywhere in the body. None of these
								// three branches invokes the callback.
								if(www.text.Equals("mente")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
								}else if(www.text.Equals("update")){
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
								}else if(www.text.IndexOf("custom:") >= 0){
										// Replace strips every copy of the marker, so a body
										// "Notice custom:Hi" becomes "Notice Hi". The alert's
										// callback then loads the Splash scene.
										string text = www.text.Replace("custom:", string.Empty);
										SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, text, "閉じる", 
																																						delegate(bool isAlertSuccess){
																																								SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
																																						});
								}else{
										Debug.Log("TBannerAPI: " + www.text);
										TBanner[] banners = JsonMapper.ToObject<TBanner[]>(www.text);
										callback(true, banners);
								}
						} else {
								Debug.Log("TBannerAPI: " + www.error);
								Debug.Log("TBannerAPI: " + www.url);
								callback(false, null);
						}
				}
		}
}
