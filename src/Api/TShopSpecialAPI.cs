/*
 * Talks to the t_shop_special endpoint for three actions: listing special shop entries, buying
 * one, and drawing items. Each public method fills a WWWForm with the uuid plus an action flag and
 * starts a coroutine that polls the request every frame against a time limit measured with
 * Time.time. These coroutines do not check maintenance, update or custom-error markers; any reply
 * without a transport error is parsed as JSON.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LitJson;

namespace Api
{
	public class TShopSpecialAPI : MonoBehaviour {

		/// <summary>
		/// Compared against Time.time, which follows Time.timeScale, so a slowed or paused game
		/// stretches the real wait.
		/// </summary>
		public const float TIME_OUT_SEC = 10f;

		public delegate void CallBackObject(bool isSuccess, TShopSpecial[] data);

		public void Request(CallBackObject callback){

			WWWForm form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());

			StartCoroutine(RequestProgress(form, callback));
		}

		IEnumerator RequestProgress(WWWForm form, CallBackObject callback)
		{
			
			var www = new WWW(WebData.URL + "/api/v2/t_shop_special.php", form);

			bool isTimeOut = false;
			float requestTime = Time.time;

			// Polling each frame lets the coroutine give up; on timeout the callback fires with
			// false at once, and isTimeOut keeps the result branch below from invoking it a second
			// time.
			while (!www.isDone) {
				if (Time.time - requestTime < TIME_OUT_SEC) {
					yield return null;
				} else {
					isTimeOut = true;
					callback (false, null);
					break;
				}
			}
			
			// After a timeout this still waits for the request to finish before the coroutine
			// ends, but its result is then ignored.
			yield return www;
			
			if (!isTimeOut) {
				if (www.error == null) {
					Debug.Log ("TShopSpecialAPI Success: " + www.text);

					TShopSpecial[] shopSpecials = JsonMapper.ToObject<TShopSpecial[]> (www.text);

					callback.Invoke (true, shopSpecials);
				} else {
					Debug.LogError ("TShopSpecialAPI Error: " + www.ToString () + " URL: " + www.url);
					callback.Invoke (false, null);
				}
			}
		}

		// SpecialShopRequest(buy)
		public delegate void CallBack(bool isSuccess);
		
		public void RequestBuy(string shopSpecialId, CallBack callback) {
			WWWForm form = new WWWForm();
			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField("shop_special_id", shopSpecialId);
			form.AddField("buy", 1);

			StartCoroutine(RequestBuyProgress(form, callback));
		}

		private IEnumerator RequestBuyProgress(WWWForm form, CallBack callback)
		{
			var www = new WWW(WebData.URL + "/api/v2/t_shop_special.php", form);
			
			bool isTimeOut = false;
			float requestTime = Time.time;
			
			while (!www.isDone) {
				if (Time.time - requestTime < TIME_OUT_SEC) {
					yield return null;
				} else {
					isTimeOut = true;
					callback (false);
					break;
				}
			}
			
			yield return www;
			
			if (!isTimeOut) {
				if (www.error == null) {
					Debug.Log ("TShopSpecialAPI Success: " + www.text);

					// The first user row replaces local user state, so the reply must hold at
					// least one row.
					TUser[] user = JsonMapper.ToObject<TUser[]> (www.text);

					SingletonMonoBehaviour<Me>.Instance.setByTable(user[0]);

					callback.Invoke (true);
				} else {
					Debug.LogError ("TShopSpecialAPI Error: " + www.ToString () + " URL: " + www.url);

					callback.Invoke (false);
				}
			}
		}

		// Draw
		public delegate void CallBackTItem(bool isSuccess, TItem[] data);

		public void RequestDraw(CallBackTItem callback) {
			WWWForm form = new WWWForm ();
			form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId ());
			form.AddField ("draw", "1");

			StartCoroutine (RequestProgress (form, callback));
		}

		/// <summary>
		/// This overload is picked by the CallBackTItem delegate type, so RequestDraw reaches it
		/// while Request reaches the TShopSpecial version above.
		/// </summary>
		IEnumerator RequestProgress(WWWForm form, CallBackTItem callback)
		{
			
			var www = new WWW(WebData.URL + "/api/v2/t_shop_special.php", form);
			
			bool isTimeOut = false;
			float requestTime = Time.time;
			
			while (!www.isDone) {
				if (Time.time - requestTime < TIME_OUT_SEC) {
					yield return null;
				} else {
					isTimeOut = true;
					callback (false, null);
					break;
				}
			}
			
			yield return www;
			
			if (!isTimeOut) {
				if (www.error == null) {
					Debug.Log ("TShopSpecialAPI Success: " + www.text);
					
					TItem[] data = JsonMapper.ToObject<TItem[]> (www.text);

					callback.Invoke (true, data);
				} else {
					Debug.LogError ("TShopSpecialAPI Error: " + www.ToString () + " URL: " + www.url);
					callback.Invoke (false, null);
				}
			}
		}
	}
}
