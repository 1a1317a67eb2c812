/*
 * Raises the player's master-level points on the server and refreshes local state from the reply.
 * AddMasterPoint computes the new total from the Me singleton and posts it. The coroutine checks
 * the reply for maintenance, update and custom markers. It then copies the returned user row into
 * Me and, when present, the user status into UserStatusManager before reporting success.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using System.Collections.Generic;

namespace Api {
	/// <summary>
	/// マスターレベルAPIを定義したクラス
	/// </summary>
	public class MasterLevelAPI : MonoBehaviour {
		
		// コールバック
		public delegate void CallBack (bool isSuccess);
        public delegate  void CallBackLoginBonus(bool isSuccess, UserStatus us);

        // マスターレベルのポイントを加算する
        public void AddMasterPoint (int addPoint, CallBack callback) {
			// The stored point string must be a valid integer, or int.Parse throws before any
			// request is made.
			int nowMasterPoint = int.Parse(SingletonMonoBehaviour<Me>.Instance.getMasterPoint());
			int resultMasterPoint = nowMasterPoint + addPoint;

			WWWForm form = new WWWForm();
			
			form.AddField ("uuid",	SingletonMonoBehaviour<Me>.Instance.getUuId());
			// The field carries the new total, not the increment: with 120 stored and addPoint 30,
			// the value 150 is sent.
			form.AddField ("add_master_point" , resultMasterPoint );

			StartCoroutine (AddMasterPointProgress (form, callback));
		}

		// マスターレベルのポイントを加算する
		private IEnumerator AddMasterPointProgress (WWWForm form, CallBack callback) {
			WWW www = new WWW("https://api.example/api/v2/master_level.php", form);
			yield return www;
			
			// エラーがない場合は通信成功
			if (www.error == null) {
				Debug.Log (www.text);

                if (www.text.Equals("mente"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
                }
                else if (www.text.Equals("update"))
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
                }
                else if (www.text.IndexOf("custom:") >= 0)
                {
                    string msg = www.text.Replace("custom:", string.Empty);
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, msg, "閉じる", (bool isAlertSuccess) => { SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash"); });
                }
                else
                {
                    ReturnData rData = JsonMapper.ToObject<ReturnData>(www.text);
                    SingletonMonoBehaviour<Me>.Instance.setByTable(rData.t_user[0]);
                    // user_status may be absent from the reply, and then only Me is updated.
                    if (rData.user_status != null)
                    {
                        SingletonMonoBehaviour<UserStatusManager>.Instance.UpdateMasterLevel(rData.user_status);
                    }
                    callback(true);
                }
				
			}
			else {
				// A WWW error brings no log or dialog; the caller only sees false.
				callback(false);
			}
		}

        private class ReturnData
        {
            public TUser[] t_user;
            public UserStatus user_status;
        }
    }
}
