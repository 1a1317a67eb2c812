/*
 * Loads news and marks news items as read for a given Me instance, both through one endpoint.
 * RequestAll parses the reply as a TNews array for the callback. RequestReaded adds a news_id
 * field and only logs the reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api {
		
		public class TNewsAPI : MonoBehaviour {

				public delegate void CallBack(bool isSuccess);
				public delegate void CallBackTNews(bool isSuccess, TNews[] news);

				public TNewsAPI() {

				}

				public void RequestAll(Me me, CallBackTNews callback){
						StartCoroutine (RequestNewsProgress (me, callback));
				}

				public void RequestReaded(Me me, string news_id, CallBackTNews callback){
						StartCoroutine (RequestReadedProgress (me, news_id, callback));
				}

				/// <summary>
				/// The callback passed here is not invoked in either branch, so callers cannot
				/// learn when marking the item as read completes.
				/// </summary>
				private IEnumerator RequestReadedProgress(Me me, string news_id, CallBackTNews callback){
						WWWForm form = new WWWForm ();
						form.AddField ("uuid", me.getUuId ());
						form.AddField ("news_id", news_id);
						WWW www = new WWW ("https://game.example/api/v2/t_news.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log ("TNewsAPI: " + www.text);
						} else {
								Debug.Log ("RequestNewsProgress: " + www.text);
								Debug.Log ("RequestNewsProgress: " + www.ToString () + " URL: " + www.url);
						}
				}

				private IEnumerator RequestNewsProgress(Me me, CallBackTNews callback){
						WWWForm form = new WWWForm ();
						form.AddField ("uuid", me.getUuId ());
						WWW www = new WWW ("https://game.example/api/v2/t_news.php", form);
						yield return www;
						if (www.error == null) {
								Debug.Log ("TNewsAPI: " + www.text);
								// There is no maintenance or custom-message screening here, so any
								// successful body goes to the JSON parser.
								TNews[] news = JsonMapper.ToObject<TNews[]> (www.text);
								callback (true, news);
						} else {
								Debug.Log ("RequestNewsProgress: " + www.text);
								Debug.Log ("RequestNewsProgress: " + www.ToString () + " URL: " + www.url);
								callback (false, null);
						}
				}
		}
}
