/*
 * Fetches the list of tips shown during loading. GetLoadingDescription posts the uuid, and a
 * coroutine hands the parsed TLoadingDescription array to the callback. No maintenance or update
 * screening is done, so any successful body is parsed as JSON. A network error calls back with
 * false and null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api {
		
		public class TLoadingDescriptionAPI : MonoBehaviour {

				public delegate void CallBack(bool isSuccess);
				/// <summary>
				/// ロード中に表示するTipのリストのコールバック
				/// </summary>
				public delegate void CallBackObjects(bool isSuccess, TLoadingDescription[] lds);

				public TLoadingDescriptionAPI() {
				}

				public void GetLoadingDescription(CallBackObjects callback){
						WWWForm form = new WWWForm ();
						form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId () );
						StartCoroutine (RequestProgress (form, callback));
				}

				private IEnumerator RequestProgress(WWWForm form, CallBackObjects callback){
						WWW www = new WWW ("https://game.example/api/v2/t_loading_description.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log (www.text);
								TLoadingDescription[] restoreData = JsonMapper.ToObject<TLoadingDescription[]> (www.text);
								callback (true, restoreData);
						} else {
								callback (false, null);
						}
				}
		}
}
