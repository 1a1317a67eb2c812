/*
 * Wraps the locker-room endpoint. Each public method builds a form with the player's uuid plus the
 * fields of one operation, then starts one of three coroutines chosen by the reply type.
 * RequestInit goes through RequestProgress and yields a LockerRoom. RequestByCharaId, the
 * single-item RequestSet and RequestReSet go through RequestProgress01 and yield a
 * TAvatorItemSetMasterTable array. The six-slot RequestSet goes through the private RequestSet
 * coroutine and yields a UserStatus. All three coroutines check the reply for the same
 * maintenance, update and custom-message markers before parsing JSON.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;

namespace Api {
/// <summary>
	/// ロッカールームのAPIを定義したクラス
	/// </summary>
	public class LockerRoomAPI : MonoBehaviour {
		
		// コールバック
		public delegate void CallBack(bool isSuccess);
		public delegate void CallBackObjects(bool isSuccess, LockerRoom result);
        public delegate void CallBackObjects2(bool isSuccess, UserStatus result);
        public delegate void CallBackObjects3(bool isSuccess, TAvatorItemSetMasterTable[] avatorItemSetMaster);

        // ロッカールームの初期化
        public void RequestInit (CallBackObjects callback) {
			// Only init=1 and the uuid are sent, and the reply is parsed as a single LockerRoom by
			// RequestProgress.
			WWWForm form = new WWWForm();

			Debug.Log ("Start Api Request - lockerroom.php: " +
				" URL: https://api.example/api/v2/locker_room.php?uuid=" + SingletonMonoBehaviour<Me>.Instance.getUuId() + "&init=1");

			form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField ("init", "1");

			StartCoroutine (RequestProgress (form, callback));
		}

        /// <summary>
        /// Sends only uuid and chara_id with no action flag, and reads the same array reply as the
        /// set and reset calls.
        /// </summary>
        public void RequestByCharaId(string chara_id, CallBackObjects3 callback)
        {
            WWWForm form = new WWWForm();

            Debug.Log ("Start Api Request - lockerroom.php: " +
				" URL: https://api.example/api/v2/locker_room.php?uuid=" + SingletonMonoBehaviour<Me>.Instance.getUuId() + "&init=1");

            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("chara_id", chara_id);

            StartCoroutine(RequestProgress01(form, callback));
        }

        // 装備の変更
        public void RequestSet(string chara_id, string user_item_id , string is_set, CallBackObjects3 callback) {
            WWWForm form = new WWWForm();
            
			Debug.Log ("Start Api Request - lockerroom.php: " +
				" URL: https://api.example/api/v2/locker_room.php?uuid=" + SingletonMonoBehaviour<Me>.Instance.getUuId() + "&init=1");
			
			form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("chara_id", chara_id);
            form.AddField("update", "1");
            form.AddField("user_item_id", user_item_id);
            // is_set is forwarded verbatim as the "on" field alongside user_item_id; no check is
            // made on its value here.
            form.AddField("on", is_set);

            StartCoroutine(RequestProgress01 (form, callback));
		}

        // 装備解除
        public void RequestReSet(string chara_id, CallBackObjects3 callback)
        {
            WWWForm form = new WWWForm();

            Debug.Log ("Start Api Request - lockerroom.php: " +
				" URL: https://api.example/api/v2/locker_room.php?uuid=" + SingletonMonoBehaviour<Me>.Instance.getUuId() + "&init=1");

            form.AddField("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
            form.AddField("chara_id", chara_id);
            // Only chara_id and the reset flag are sent; no item fields go with it.
            form.AddField("reset", "1");

            StartCoroutine(RequestProgress01(form, callback));
        }

        /// <summary>
        /// Shared by the by-character, single-item set and reset calls. Only a body that matches
        /// none of the markers is parsed as JSON. On the marker branches a dialog is shown and the
        /// callback is never called.
        /// </summary>
        private IEnumerator RequestProgress01(WWWForm form, CallBackObjects3 callback)
        {
            WWW www = new WWW("https://api.example/api/v2/locker_room.php", form);
            yield return www;

            if (www.error == null)
            {
                Debug.Log(www.text);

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
                    // "custom:" may appear anywhere in the body, and Replace strips every
                    // occurrence. For example, "custom:Try later" shows "Try later", and closing
                    // the alert loads the Splash scene.
                    string msg = www.text.Replace("custom:", string.Empty);
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(string.Empty, msg, "閉じる", (bool isAlertSuccess) => { SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Splash"); });
                }
                else
                {
                    //JSONの変換
                    TAvatorItemSetMasterTable[] avatorItemSetmaster = JsonMapper.ToObject<TAvatorItemSetMasterTable[]>(www.text);
                    // マスタデータを配列で返す
                    callback(true, avatorItemSetmaster);
                }
            }
            else
            {
                //エラー情報
                Debug.Log("RequestProductsProgress: " + www.ToString() + " URL: " + www.url);
                // Only a WWW error reaches this branch, and the callback then gets false with a
                // null array.
                callback(false, null);
            }
        }

        // ロッカールームの変更
        public void RequestSet(string chara_id, string neck_item_id, string head_item_id, string outer_item_id, string inner_item_id, string bottoms_item_id, string shoes_item_id, CallBackObjects2 callback)
        {
            // Each slot argument may be null, and a null slot is left out of the form rather than
            // sent empty. For example, with only head and shoes given, the form holds uuid,
            // update, chara_id, head and shoes.
            WWWForm form = new WWWForm();

            // The logged URL only mirrors the form for tracing, and null slots appear there as
            // empty values. Nothing is actually sent as a query string.
            Debug.Log ("Start Api Request - lockerroom.php: " +
				" URL: https://api.example/api/v2/locker_room.php" +
				"?uuid=" + SingletonMonoBehaviour<Me>.Instance.getUuId() +
				"&update=1" +
                "&chara_id=" + chara_id +
                "&neck=" + neck_item_id +
                "&head=" + head_item_id +
                "&outer=" + outer_item_id +
                "&inner=" + inner_item_id +
                "&bottoms=" + bottoms_item_id +
                "&shoes=" + shoes_item_id);

            form.AddField ("uuid", SingletonMonoBehaviour<Me>.Instance.getUuId());
			form.AddField ("update", "1");
            form.AddField("chara_id", chara_id );
            if (neck_item_id != null)form.AddField ("neck", neck_item_id );
            if (head_item_id != null) form.AddField("head", head_item_id );
            if (outer_item_id != null) form.AddField("outer", outer_item_id );
            if (inner_item_id != null) form.AddField("inner", inner_item_id );
            if (bottoms_item_id != null) form.AddField("bottoms", bottoms_item_id );
            if (shoes_item_id != null) form.AddField("shoes", shoes_item_id );

            // Overload resolution picks the private RequestSet(WWWForm, CallBackObjects2)
            // coroutine here rather than this public method, because the arguments are a form and
            // a delegate.
            StartCoroutine(RequestSet(form, callback));
		}
		
		// ロッカールームの初期化
		private IEnumerator RequestProgress (WWWForm form, CallBackObjects callback) {
			// Uses the same marker handling as RequestProgress01, but a plain body is parsed as a
			// single LockerRoom object.
			WWW www = new WWW("https://api.example/api/v2/locker_room.php", form);
			yield return www;
			
			// エラーがない場合は通信成功
			if (www.error == null) {
                Debug.Log(www.text);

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
                    //JSONの変換
                    LockerRoom lockerroom = JsonMapper.ToObject<LockerRoom>(www.text);
                    callback(true, lockerroom);
                }
            }
			else {
				//エラー情報
				Debug.Log ("RequestProductsProgress: " + www.ToString() + " URL: " + www.url);
				callback(false, null);
			}
		}

        private IEnumerator RequestSet(WWWForm form, CallBackObjects2 callback)
        {
            // Used only by the six-slot RequestSet; a plain body is parsed as a UserStatus.
            // Nothing here stores the result in Me.
            WWW www = new WWW("https://api.example/api/v2/locker_room.php", form);
            yield return www;

            // エラーがない場合は通信成功
            if (www.error == null)
            {
                Debug.Log(www.text);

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
                    //JSONの変換
                    UserStatus userstatus = JsonMapper.ToObject<UserStatus>(www.text);
                    callback(true, userstatus);
                }
            }
            else
            {
                //エラー情報
                Debug.Log("RequestProductsProgress: " + www.ToString() + " URL: " + www.url);
                callback(false, null);
            }
        }
	}
}
