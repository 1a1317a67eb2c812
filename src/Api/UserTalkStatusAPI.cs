/*
 * Sends a form POST to the talk status endpoint from a coroutine and hands the parsed reply to a
 * callback. UpdateAddCount supplies the user's uuid and a fixed add count of "1", then starts
 * RequestbProgress. The reply texts "mente", "update" and those containing "custom:" open dialogs
 * and never call the callback. Any other successful reply is parsed by LitJson into
 * UserTalkStatus.
 */
using System.Collections;
using UnityEngine;
using LitJson;

namespace Api
{
	public class UserTalkStatusAPI: MonoBehaviour
	{
		public delegate void CallBackUserReply(bool isSuccess, UserTalkStatus result);


		public UserTalkStatusAPI()
		{}

		public void UpdateAddCount(string itemId, CallBackUserReply callback)
		{
			StartCoroutine(RequestbProgress(Me.Instance.getUuId(), "1", itemId, callback));
		}

		IEnumerator RequestbProgress(string uuId, string addCount, string itemId, CallBackUserReply callback)
		{
			WWWForm form = new WWWForm();
			// Empty values are left out of the form, and an item id of "0" also leaves out
			// item_id.
			if(uuId != string.Empty)
				form.AddField("uuid", uuId);
			if(addCount != string.Empty)
				form.AddField("add_count", addCount);
			if(itemId != "0")
				form.AddField("item_id", itemId);
			
			WWW www = new WWW ("https://game.example/api/v2/user_talk_status.php", form);
			yield return www;
			// A non-null error calls back with false and null; no dialog is shown.
			if(www.error == null) {

				Debug.Log(www.text);
				if (www.text.Equals("mente"))
				{
					PopupManager.Instance.ShowNowMaintenanceDialog();
				}
				else if (www.text.Equals("update"))
				{
					PopupManager.Instance.ShowAppUpdateDialog();
				}
				else if (www.text.IndexOf("custom:") >= 0)
				{
					// Strips the prefix and shows the rest; closing the alert loads the Splash
					// scene instead of calling back.
					string customErrMsg = www.text.Replace("custom:", string.Empty);
					PopupManager.Instance.ShowAlert(string.Empty, customErrMsg, "閉じる", (isAlertSuccess) =>
                        {
							LoadingManager.Instance.LoadLevelAnime("Splash");
						});
				}
				else 
				{
					// Only this branch calls back with true.
					UserTalkStatus result = JsonMapper.ToObject<UserTalkStatus>(www.text);
					callback(true,result);
				}

			} else {
				callback(false, null);
			}
		}
	}

	
}
