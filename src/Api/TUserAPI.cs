/*
 * Sends player-record updates to the t_user endpoint as Unity coroutines and reports the outcome
 * through a bool callback. Most public methods are thin wrappers that fill one or two of the
 * fourteen string slots of the full UserUpdate overload and leave the rest empty.
 * UserUpdateProgress then posts only the non-empty slots, plus a platform flag and the app
 * version, and on success copies the first returned record into Me. The remaining request methods
 * build a smaller form themselves and share RequestProgress, which applies the same reply checks
 * but also shows a network-error dialog when the request fails. Each call starts a coroutine on
 * this MonoBehaviour, so the component must sit on an active GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api
{
	public class TUserAPI : MonoBehaviour
	{
		/// <summary>
		/// Gets true once a reply has been parsed and stored in Me, and false on a request error or
		/// on a takeover that returns no record; maintenance, update and custom replies never call
		/// it.
		/// </summary>
		public delegate void CallBackUserUpdate(bool isSuccess);
		/// <summary>
		/// Sends only the uuid, so every other field is skipped, and the returned record then
		/// replaces Me's data through setByTable.
		/// </summary>
		public void UserRegist(string uuid, CallBackUserUpdate callback)
		{
			UserUpdate(uuid, string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty, callback);
		}

		/// <summary>
		/// Builds exactly the same uuid-only request as UserRegist, so the fetched record reaches
		/// Me the same way.
		/// </summary>
		public void UserGet(string uuid, CallBackUserUpdate callback)
		{
			UserUpdate(uuid, string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty, callback);
		}

		public void UserTakeOver(string passWord ,string takeover, CallBackUserUpdate callback)
		{
			// Runs under the current Me identity; the non-empty takeover value makes
			// UserUpdateProgress store the reply with TakeOverByJson instead of setByTable, and
			// report false when no record comes back.
			UserUpdate(Me.Instance.getUuId(), Me.Instance.getUserId(), string.Empty, string.Empty, string.Empty,
				string.Empty, passWord, takeover, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty, callback);
		}

		public void UserUpdatePasswd(string uuid, string userId, string passWord, CallBackUserUpdate callback)
		{
			// Only uuid, user_id and passwd are added from these arguments, because every other
			// slot is empty and its field is skipped.
			UserUpdate(uuid, userId, string.Empty, string.Empty, string.Empty, 
				string.Empty, passWord, string.Empty, string.Empty, string.Empty, 
				string.Empty, string.Empty, string.Empty, string.Empty, callback);

		}

		public void UserUpdateName(string uuid, string userId, string lastName, string firstName, CallBackUserUpdate callback)
		{
			// This overload takes the ids from the caller, while the one below reads them from Me.
			UserUpdate(uuid, userId, string.Empty, string.Empty, lastName, firstName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,string.Empty, callback);
		}

		public void UserUpdateName(string lastName, string firstName, CallBackUserUpdate callback)
		{
			UserUpdate(Me.Instance.getUuId(), Me.Instance.getUserId(), string.Empty, string.Empty, lastName, firstName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, callback);
		}

		/**
		 * update birth
		 */
		public void UserUpdateBirthDay(string birthM ,string birthD, CallBackUserUpdate callback){

			// Month and day go in the ninth and tenth slots as strings and are posted unchanged as
			// birth_m and birth_d.
			UserUpdate(Me.Instance.getUuId(), Me.Instance.getUserId(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, birthM , birthD, string.Empty, string.Empty, string.Empty, string.Empty, callback);
		}

		/**
		 * update color
		 */
		public void UserUpdateColor(string color, CallBackUserUpdate callback){

			// Color is the eleventh slot; a mistaken position would still compile, because every
			// slot is a string.
			UserUpdate(Me.Instance.getUuId(), Me.Instance.getUserId(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, color, string.Empty, string.Empty, string.Empty, callback);
		}

		/**
		 * update food
		 */
		public void UserUpdateFood(string food, CallBackUserUpdate callback){

			// Food is the twelfth slot and is posted as the food field.
			UserUpdate(Me.Instance.getUuId(), Me.Instance.getUserId(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, food, string.Empty, string.Empty, callback);
		}

		public void UserUpdate(string uuid, string userId, string deviceToken, string isPush, CallBackUserUpdate callback)
		{
			// Fills the device token and push flag, the third and fourth slots, and leaves the
			// profile fields empty.
			UserUpdate(uuid, userId, deviceToken, isPush, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 
				string.Empty, string.Empty, string.Empty, string.Empty, callback);
		}

		public void UserAddMasterPoint(string master_point, CallBackUserUpdate callback)
		{
			// The point value is posted unchanged as master_point; nothing is added up on this
			// side.
			UserUpdate (Me.Instance.getUuId(), Me.Instance.getUserId(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 
				string.Empty, string.Empty, master_point, string.Empty, callback);
		}

		/**
		 * ゲームライフ
		 */

		public void UserUpdateGameLife(string game_life, CallBackUserUpdate callback)
		{
			// The game life value fills the last slot, just before the callback.
			UserUpdate (Me.Instance.getUuId (), Me.Instance.getUserId (), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, game_life, callback);
		}

		/**
		 * 総合 User API
		 * このAPIをとおせば必ずt_userが変化することをユーザに伝えられるので、web側もユーザに変化を伝える
		 */
		public void UserUpdate(string uuid, string userId, string deviceToken, string isPush, 
			string lastName, string firstName, string passWord, string takeover, string birthM, string birthD,
			string color, string food, string master_point, string game_life, CallBackUserUpdate callback){
				
			// All fourteen values are positional strings, so their order must match
			// UserUpdateProgress exactly; the work happens later in the coroutine, not during this
			// call.
			StartCoroutine (UserUpdateProgress(uuid, userId, deviceToken, isPush, lastName, 
				firstName, passWord, takeover, birthM, birthD, color, food, master_point, game_life, callback));
		}

		private IEnumerator UserUpdateProgress(string uuid, string userId, string deviceToken, string isPush, 
			string lastName, string firstName, string passWord, string takeover, string birthM, string birthD,
			string color, string food, string master_point, string game_life, CallBackUserUpdate callback)
		{
			WWWForm form = new WWWForm();
			form.AddField("device_token", deviceToken);

            // An empty string means "not set": each field below is added only when its argument is
            // non-empty, and a null argument is not treated as empty.
            if (uuid != string.Empty)
            {
				form.AddField("uuid", uuid);
			}
			if (userId != string.Empty)
            {
				form.AddField("user_id", userId);
			}
			if (deviceToken != string.Empty)
			{
				form.AddField("device_token", deviceToken);
			}
			if (isPush != string.Empty)
			{
				form.AddField("is_push", isPush);
			}
			if (lastName != string.Empty)
			{
				form.AddField("last_name", lastName);
			}
			if (firstName != string.Empty)
			{
				form.AddField("first_name", firstName);
			}
			if (passWord != string.Empty)
			{
				form.AddField("passwd", passWord);
			}
			if (takeover != string.Empty){
				form.AddField("takeover", takeover);
			}
			if(birthM != string.Empty){
				form.AddField("birth_m" , birthM);
			}
			if(birthD != string.Empty){
				form.AddField("birth_d" , birthD);
			}
			if(color != string.Empty){
				form.AddField("color" , color);
			}
			if(food != string.Empty){
				form.AddField("food" , food);
			}
			if(master_point != string.Empty){
				form.AddField ("master_point", master_point);
			}
			if(game_life != string.Empty){
				form.AddField ("game_life", game_life);
			}
			// is_ios and app_version are added on every request through this path, but not on the
			// RequestProgress requests further down.
			form.AddField ("is_ios", 0);
			string version = UniVersionManager.GetVersion();
			form.AddField ("app_version", version);
			WWW www = new WWW("https://game-api.example/api/v2/t_user.php", form);
			yield return www;

			if (www.error == null) {
				Debug.Log (www.text);
				Debug.Log ("ユーザー登録完了:" + www.text);
				// Plain-text control replies are checked before any JSON parsing: "mente" opens
				// the maintenance dialog and "update" the update dialog, and neither calls the
				// callback.
				if (www.text.Equals ("mente")) {
					PopupManager.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals ("update")) {
					PopupManager.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf ("custom:") >= 0) {
					// Removes every "custom:" marker and shows the rest as an alert, so
					// "custom:Closed" shows "Closed"; closing it fades back to the Splash scene,
					// and the callback is never called.
					string myStr = www.text.Replace ("custom:", "");
					PopupManager.Instance.ShowAlert (string.Empty, myStr, "閉じる", (bool isAlertSuccess) => {
						LoadingManager.Instance.LoadLevelFade ("Splash");
					});
				} else {
					// Any other reply is read as a JSON array of TUser records.
					TUser[] tuser = JsonMapper.ToObject<TUser[]> (www.text);
					// Takeover replies replace the identity through TakeOverByJson and report
					// false on an empty array; other calls store the first record through
					// setByTable.
					if (takeover != string.Empty) {
						if (tuser.Length > 0) {
							Me.Instance.TakeOverByJson (tuser [0]);
							callback (true);
						} else {
							callback (false);
						}

					} else {
						Me.Instance.setByTable (tuser [0]);
						callback (true);
					}
				}
			} else {
				// Logs as an error and reports false without a dialog, unlike RequestProgress,
				// which also shows the network-error popup.
				Debug.LogError ("Error Api Request - t_user: " + www.ToString () + " URL: " + www.url);
				callback (false);
			}
		}

		public void TutoFinish(string charaId, string isTutoFinish, CallBackUserUpdate callback){

			// Posts uuid, chara_id and is_tutofinish through RequestProgress, without the is_ios
			// and app_version fields.
			WWWForm form = new WWWForm ();
			form.AddField ("uuid", Me.Instance.getUuId ());
			form.AddField ("chara_id", charaId);
			form.AddField ("is_tutofinish", isTutoFinish);

			StartCoroutine (RequestProgress (form, callback));
		}

		/***
		 * コイン再生
		 */
		public void UseCandy(int candy, CallBackUserUpdate callback)
		{
			WWWForm form = new WWWForm ();
			form.AddField ("uuid", Me.Instance.getUuId ());
			// The candy count is sent as an int field together with the uuid.
			form.AddField ("candy", candy);

			StartCoroutine (RequestProgress (form, callback));
		}

		/**
		 * チケット購入
		 */
		public void BuyTicket(string getTicket, string consumeCoin, CallBackUserUpdate callback){
			// Ticket and coin amounts are posted unchanged as strings; the reply updates Me the
			// same way as the other RequestProgress calls.
			WWWForm form = new WWWForm ();
			form.AddField ("uuid", Me.Instance.getUuId ());
			form.AddField ("get_ticket", getTicket);
			form.AddField ("consume_coin", consumeCoin);
			StartCoroutine (RequestProgress (form, callback));
		}

		/**
		 * ユーザーモード変更
		 */
		public void ChangeCharaId(string charaId, CallBackUserUpdate callback){
			WWWForm form = new WWWForm ();
			form.AddField ("uuid", Me.Instance.getUuId ());
			form.AddField ("chara_id", charaId);
			StartCoroutine (RequestProgress (form, callback));

		}

		/// <summary>
		/// Sends any single field name with its value beside the uuid; the key is passed through
		/// without any check here.
		/// </summary>
		public void UpdateKeyValue(string key, string value, CallBackUserUpdate callback){
			WWWForm form = new WWWForm ();
			form.AddField ("uuid", Me.Instance.getUuId ());
			form.AddField (key, value);
			StartCoroutine (RequestProgress (form, callback));
		}

		/**
		 * t_user 更新Api
		 */
		private IEnumerator RequestProgress(WWWForm form, CallBackUserUpdate callback){

			// Posts to the same t_user endpoint as UserUpdateProgress, so the same reply shapes
			// are expected.
			WWW www = new WWW ("https://game-api.example/api/v2/t_user.php", form);
			yield return www;

			if (www.error == null) {
				Debug.Log (www.text);
				if (www.text.Equals ("mente")) {
					PopupManager.Instance.ShowNowMaintenanceDialog ();
				} else if (www.text.Equals ("update")) {
					PopupManager.Instance.ShowAppUpdateDialog ();
				} else if (www.text.IndexOf ("custom:") >= 0) {
					string myStr = www.text.Replace ("custom:", "");
					PopupManager.Instance.ShowAlert (string.Empty, myStr, "閉じる", (bool isAlertSuccess) => {
						// Returns to Splash with LoadLevelAnime, whereas UserUpdateProgress uses
						// LoadLevelFade.
						LoadingManager.Instance.LoadLevelAnime ("Splash");
					});
				} else {
					// No takeover branch here: the first TUser record always goes to setByTable.
					TUser[] tuser = JsonMapper.ToObject<TUser[]> (www.text);
					Me.Instance.setByTable (tuser [0]);
					callback (true);
				}

			} else {
				// Shows the network-error dialog before logging and reporting false.
				PopupManager.Instance.ShowNetWorkErrDialog ();
				Debug.Log ("RequestProductsProgress: " + www.ToString () + " URL: " + www.url);
				callback (false);
			}
		}

		/// <summary>
		/// Walks from the current Unity activity through its application context to the
		/// PackageManager, then asks for this package's info with the GET_ACTIVITIES flag; it
		/// relies on the Android Java bridge.
		/// </summary>
		private AndroidJavaObject GetPackageInfo()
		{
			AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject ret = obj.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaObject pm = ret.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject pkgInfo = pm.Call<AndroidJavaObject>("getPackageInfo", ret.Call<string>("getPackageName"), pm.GetStatic<int>("GET_ACTIVITIES"));
			return pkgInfo;
		}

	}
}
