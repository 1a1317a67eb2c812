/*
 * Posts the user's advertising identifiers to the t_user_ad endpoint and reports the result
 * through a bool callback. The two wrappers fill either the Android advertising ID or the iOS
 * IDFA, and UserAdUpdateProgress adds only the non-empty fields.
 */
using UnityEngine;
using System.Collections;
namespace Api
{
	public class TUserAdAPI : MonoBehaviour
	{
		public delegate void CallBack(bool isSuccess);

		/**
		 * Android広告IDを更新
		 */
		public void UpdateAdvertiseId(string advertisingId, CallBack callback){
			UserAdUpdate (Me.Instance.getUserId (), advertisingId, string.Empty, callback);
		}

		/**
		 * iOS広告IDを更新
		 */
		public void UpdateIdfa(string idfa, CallBack callback){
			UserAdUpdate (Me.Instance.getUserId (), string.Empty, idfa, callback);
		}

		public void UserAdUpdate(string userId, string advertisingId, string idfa, CallBack callback)
		{
			StartCoroutine(UserAdUpdateProgress(userId, advertisingId, idfa, callback));
		}
		private IEnumerator UserAdUpdateProgress(string userId, string advertisingId, string idfa, CallBack callback)
		{
			WWWForm form = new WWWForm();
            if (userId != string.Empty)
            {
				form.AddField("user_id", userId);
			}
			if (advertisingId != string.Empty)
            {
				form.AddField("advertising_id", advertisingId);
			}
			if (idfa != string.Empty)
            {
				form.AddField("idfa", idfa);
			}
			WWW www = new WWW("https://game-api.example/api/v2/t_user_ad.php", form);
			yield return www;

			// Success means only that the request finished without a transport error; the reply
			// body is never read.
			if (www.error == null) {
				callback (true);
			} else {
				Debug.LogError ("UserAdUpdateProgress: " + www.ToString () + " URL: " + www.url);
				callback (false);
			}
		}
	}
}
