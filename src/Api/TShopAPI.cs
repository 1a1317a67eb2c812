/*
 * Lists shop entries and buys one through the t_shop endpoint. RequestAll sends an item kind and
 * returns TShop records, while RequestBuy posts buy=1 with a shop id and applies the returned user
 * row to Me. Both coroutines build their form with user_id and uuid, then branch on the WebData
 * maintenance, update and custom-error markers before parsing JSON, calling back false only on a
 * transport error.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;

namespace Api
{
	public class TShopAPI : MonoBehaviour {

		public delegate void CallBackObject(bool isSuccess, TShop[] data);

		// ショップ情報一覧0は買える全て
		public void RequestAll(CallBackObject callback){
			RequestAll (0, callback);
		}

		// ショップ情報一覧
		public void RequestAll(int itemKind , CallBackObject callback){

			StartCoroutine(RequestProgres(itemKind, callback));
		}

		IEnumerator RequestProgres(int itemKind, CallBackObject callback)
		{
			Debug.Log (itemKind);

			WWWForm form = new WWWForm();
			// Both branches send item_kind, so 0 and every other value reach the server the same
			// way, e.g. kind 3 is posted as "3".
			if (itemKind != 0) {
				form.AddField ("item_kind", itemKind.ToString ());
			} else {
				form.AddField ("item_kind", "0");
			}
			
			form.AddField("user_id", SingletonMonoBehaviour<Me>.Instance.getUserId());
			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());

			string url = WebData.URL + "/api/v2/t_shop.php";

			var www = new WWW(url, form);
			yield return www;

			if (www.error == null) {
				if (www.text.Equals (WebData.MENTE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals (WebData.UPDATE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf (WebData.CUSTOM) >= 0) {
					string errorMsg = www.text.Replace (WebData.CUSTOM, string.Empty);
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert (string.Empty, errorMsg, "閉じる", (bool isAlertSuccess) => {
						SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
					});
				} else {
					Debug.Log(www.text);
					Debug.Log(www.url);


					TShop[] shops = JsonMapper.ToObject<TShop[]>(www.text);
					
					callback.Invoke(true, shops);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				callback.Invoke(false, null);
			}
		}

		public delegate void CallBack(bool isSuccess);

		// ゴージャス購入
		public void RequestBuy(string shopId, CallBack callback) {
			StartCoroutine(RequestBuyProgres(shopId, callback));
		}
		
		IEnumerator RequestBuyProgres(string shopId, CallBack callback)
		{
			
			WWWForm form = new WWWForm();
			// An empty shopId leaves shop_id out, so the form carries only buy, user_id and uuid.
			if (shopId != string.Empty) {
				form.AddField ("shop_id", shopId);
			}
			
			form.AddField ("buy", 1);
			form.AddField("user_id", SingletonMonoBehaviour<Me>.Instance.getUserId());
			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());

			Debug.Log ("shopId :: " + shopId);
			
			string url = WebData.URL + "/api/v2/t_shop.php";
			
			var www = new WWW(url, form);
			yield return www;
			
			if (www.error == null) {
				// Unlike the list request, the raw reply is logged before the marker checks, so
				// marker replies are logged too.
				Debug.Log(www.text);
				Debug.Log(www.url);
				if (www.text.Equals (WebData.MENTE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals (WebData.UPDATE)) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf (WebData.CUSTOM) >= 0) {
					string errorMsg = www.text.Replace (WebData.CUSTOM, string.Empty);
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert (string.Empty, errorMsg, "閉じる", (bool isAlertSuccess) => {
						SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash");
					});
				} else {

					// The buy reply is a TUser array that must hold at least one row, since
					// element 0 replaces the local user state.
					TUser[] User = JsonMapper.ToObject<TUser[]>(www.text);

					SingletonMonoBehaviour<Me>.Instance.setByTable(User[0]);

					// Success carries no data; callers read the updated user from Me.
					callback.Invoke(true);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				callback.Invoke(false);
			}
		}
	}
}
