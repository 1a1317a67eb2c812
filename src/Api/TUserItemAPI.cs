/*
 * Fetches the current user's items from the t_user_item endpoint and passes them to the callback,
 * parsed as a TUserCardFood.
 */
using UnityEngine;
using System.Collections;
using LitJson;

namespace Api{

	public class TUserItemAPI : MonoBehaviour
	{
		public delegate void CallBack(bool isSuccess);
		public delegate void CallBackObjects(bool isSuccess, TUserCardFood items);

		public void RequestAll(CallBackObjects callback)
		{
			StartCoroutine (RequestBannerProgress (callback));
		}
		/// <summary>
		/// Sends only the uuid; maintenance, update and custom replies show a popup and skip the
		/// callback, while request errors report false with null items.
		/// </summary>
		private IEnumerator RequestBannerProgress(CallBackObjects callback)
		{
			WWWForm form = new WWWForm ();
			form.AddField("uuid", Me.Instance.getUuId());

			WWW www = new WWW("https://game-api.example/api/v2/t_user_item.php", form);
			yield return www;

			if (www.error == null) {
				if (www.text.Equals ("mente")) {
					PopupManager.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals ("update")) {
					PopupManager.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf ("custom:") >= 0) {
					string myStr = www.text.Replace ("custom:", "");
					PopupManager.Instance.ShowAlert (string.Empty, myStr, "閉じる", (bool isAlertSuccess) => {
						LoadingManager.Instance.LoadLevelAnime ("Splash");
					});
				} else {
					Debug.Log ("TBannerAPI: " + www.text);
					TUserCardFood items = JsonMapper.ToObject<TUserCardFood> (www.text);

					callback (true, items);
				}
			} else {
				Debug.Log ("TBannerAPI: " + www.error);
				Debug.Log ("TBannerAPI: " + www.url);
				callback (false, null);
			}
		}
	}
}
