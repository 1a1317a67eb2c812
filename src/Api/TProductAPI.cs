/*
 * Fetches the product list from the t_product endpoint for the current uuid and returns it as a
 * TProduct array. RequestAll stores the endpoint in the url field and starts RequestProgres, which
 * checks the maintenance, update and custom-error markers before parsing the body as JSON.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

namespace Api
{
	public class TProductAPI : MonoBehaviour {

		// URL
		string url = null;

		/// <summary>
		/// Invoked with true and the parsed array on success, or with false and null on a transport
		/// error.
		/// </summary>
		public delegate void CallBackObject(bool isSuccess, TProduct[] episode);

		/// <summary>
		/// 全ての商品データを取得
		/// </summary>
		public void RequestAll(CallBackObject callback){
			
			var form = new WWWForm();
			
			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			
			url = WebData.URL + "/api/v2/t_product.php";

			StartCoroutine(RequestProgres(form, callback));
		}

		IEnumerator RequestProgres(WWWForm form, CallBackObject callback)
		{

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

					// The body is expected to be a top-level JSON array of product records.
					TProduct[] prod = JsonMapper.ToObject<TProduct[]>(www.text);
					callback.Invoke(true, prod);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				callback.Invoke(false, null);
			}
		}
	}
}
