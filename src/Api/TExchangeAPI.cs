/*
 * Talks to the exchange endpoint in two steps that share one URL. RequestInit posts the uuid and
 * returns the parsed TExchange. RequestExchange adds an item id and returns the TUser array from
 * the reply. Neither coroutine screens for maintenance, update or custom-message replies, so any
 * successful body goes straight to the JSON parser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api {
		
		public class TExchangeAPI : MonoBehaviour {

				public delegate void CallbackObjects(bool isSuccess, TExchange data);
				public delegate void CallbackObjects2(bool isSuccess, TUser[] data);

				public TExchangeAPI() {
				}

				public void RequestInit(CallbackObjects callback){
						WWWForm form = new WWWForm ();
						form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId ());
						StartCoroutine (RequestProgress (form, callback));
				}

				public void RequestExchange(string item_id, CallbackObjects2 callback){
						WWWForm form = new WWWForm ();
						form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId ());
						form.AddField ("item_id", item_id);
						StartCoroutine (RequestProgress2 (form, callback));
				}

				private IEnumerator RequestProgress(WWWForm form, CallbackObjects callback){
						WWW www = new WWW ("https://game.example/api/v2/t_exchanges.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log ("TExchangeAPI: " + www.text);
								TExchange tExchange = JsonMapper.ToObject<TExchange> (www.text);
								callback (true, tExchange);
						} else {
								// On a transport error the body and the request details are
								// logged, and the callback gets false with a null payload.
								Debug.Log ("RequestNewsProgress: " + www.text);
								Debug.Log ("RequestNewsProgress: " + www.ToString () + " URL: " + www.url);
								callback (false, null);
						}
				}

				private IEnumerator RequestProgress2(WWWForm form, CallbackObjects2 callback){
						WWW www = new WWW ("https://game.example/api/v2/t_exchanges.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log ("TUserAPI: " + www.text);
								// The user rows go back to the caller as parsed; nothing here
								// applies them to Me.
								TUser[] tUser= JsonMapper.ToObject<TUser[]> (www.text);
								callback (true, tUser);
						} else {
								Debug.Log ("RequestNewsProgress: " + www.text);
								Debug.Log ("RequestNewsProgress: " + www.ToString () + " URL: " + www.url);
								callback (false, null);
						}
				}
		}
}
