/*
 * Fetches one character's map from chara_map, sending uuid, chara_id and init=1. The reply is
 * parsed as a single CharaMap object, not an array, and handed to the callback. Marker replies
 * open dialogs or return to Splash without calling back. A network error calls back with false and
 * null.
 */
using UnityEngine;
using System.Collections;
using LitJson;

namespace Api
{
	/// <summary>
	/// カレストーリーのマップ: the chapters of one character's stories and the player's state with that character.
	/// </summary>
	public class CharaMapAPI : MonoBehaviour {

		public delegate void CallBackObjects(bool isSuccess, CharaMap charaMap);

		// 初期化
		public void RequestInit(string chara_id, CallBackObjects callback){

			var form = new WWWForm();

			form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			// chara_id is sent as given, with no check on its value.
			form.AddField("chara_id", chara_id);
			form.AddField("init", "1");

			StartCoroutine(RequestProgres(form, callback));
		}

		IEnumerator RequestProgres(WWWForm form, CallBackObjects callback)
		{
			var www = new WWW(WebData.URL + "/api/v2/chara_map.php", form);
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
					Debug.Log("CharaMapAPI: " + www.text);

					// This is a single object rather than an array, unlike the other replies;
					// ToObject throws on any other shape, and then no callback follows.
					CharaMap charaMap = JsonMapper.ToObject<CharaMap>(www.text);
					callback(true, charaMap);
				}
			} else {
				Debug.Log("ERROR :: "  + www.ToString() + " URL: "  + www.url);
				Debug.Log("ERROR :: "  + www.error);
				// charaMap is null whenever isSuccess is false.
				callback(false, null);
			}
		}
	}
}
