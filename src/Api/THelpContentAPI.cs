/*
 * Fetches help content for a given user. RequestAll posts that user's uuid, and a coroutine passes
 * the parsed THelpContent array to the callback, or false and null on a network error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using GlobalConst;

namespace Api {
		
		public class THelpContentAPI : MonoBehaviour {

				public delegate void CallBackObject(bool isSuccess, THelpContent[] episode);
				/// <summary>
				/// RequestAll sets this field and the coroutine reads it. StartCoroutine runs the
				/// body up to the first yield at once, so the WWW is created before RequestAll
				/// returns.
				/// </summary>
				private string url;
				
				public THelpContentAPI() {}
				
				public void RequestAll(Me me, CallBackObject callback)
				{
						WWWForm form = new WWWForm ();
						form.AddField ("uuid", me.getUuId () );
						url = "https://game.example/api/v2/t_help_content.php";
						
						StartCoroutine (RequestProgres (form, callback));
				}
				
				private IEnumerator RequestProgres(WWWForm form, CallBackObject callback){
						WWW www = new WWW (url, form);
						yield return www;
						if (www.error == null) {
								Debug.Log (www.text);
								Debug.Log (www.url);
								THelpContent[] itemList = JsonMapper.ToObject<THelpContent[]> (www.text);
								callback (true, itemList);
						} else {
								Debug.Log ("ERROR :: " + www.ToString () + " URL: " + www.url);
								Debug.Log ("ERROR :: " + www.error);
								callback (false, null);
						}
				}
		}
}
