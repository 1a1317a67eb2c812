/*
 * Posts user-status changes to the user_status endpoint and stores the parsed reply in
 * UserStatusManager. Each public method sets one action flag and picks a coroutine by the reply
 * shape it expects: a full UserStatus, a Badge, or for the tutorial a FirstGaoTalk that carries
 * badges and story pushes. Except on the tutorial path, replies go through TryParse, so text that
 * is not valid JSON for the expected type reports false; only the tutorial path checks the
 * maintenance, update and custom replies first. Story push data, when present, is copied into
 * GaoTalkPushWrap and its isEmpty flag is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Api
{
	public class UserStatusAPI : MonoBehaviour
	{
		public delegate void CallBack(bool isSuccess);
		public delegate void CallBackLoginBonus(bool isSuccess, UserStatus us);

		/**
		 * ユーザー状態を取得
		 */
		public void UserStatusUpdate(CallBack callback)
		{
			// No action flag is set: only the uuid is posted, and the reply refreshes the stored
			// status.
			StartCoroutine(UserStatusUpdateProgress(Me.Instance.getUuId(), 
				string.Empty, 
				string.Empty, 
				string.Empty, string.Empty,string.Empty, callback));
		}

		/**
		 * Gao_Talk ストーリーを開放（読んだ時に更新する）
		 */
		public void addEpisodeTalkForId(int episodeTalkId, CallBack callback)
		{
			// The int id is turned into text, so 12 becomes "12" and is never empty;
			// BadgesUpdateProgress therefore always adds both episode fields.
			StartCoroutine(BadgesUpdateProgress(Me.Instance.getUuId(), episodeTalkId.ToString(), callback));
		}
		// Tutorial用Story既読処理(リワード受け取り受け取らないに関わらずデータ上は既読にする)
		public void addEpisodeTalkForIdToTutorial(int episodeTalkId, CallBack callback)
		{
			// Same request as addEpisodeTalkForId, plus isTutorial set to "1", and the reply is
			// read as a FirstGaoTalk.
			StartCoroutine(BadgesUpdateToTutorialProgress(Me.Instance.getUuId(), episodeTalkId.ToString(), callback));
		}

		/**
		 * ビギナーミッションをクリアした
		 */
		public void ClearBeginnerMission(string beginnerMissionId, CallBack callback){
			// Sets clear_beginner_mission, the third slot, and sends the mission id in the fifth.
			StartCoroutine (UserStatusUpdateProgress (Me.Instance.getUuId (), string.Empty, "1", string.Empty, beginnerMissionId, string.Empty, callback));
		}

		/**
		 * ビギナーミッションの報酬受け取り
		 */
		public void GetBeginnerMissionReward(string beginnerMissionId, CallBack callback){
			// Sets get_beginner_mission_reward, the fourth slot, with the same mission id field as
			// ClearBeginnerMission.
			StartCoroutine (UserStatusUpdateProgress (Me.Instance.getUuId (), string.Empty, string.Empty, "1", beginnerMissionId, string.Empty, callback));
		}


		/**
		 * ログインボーナス更新
		 */
		public void UpdateLoginBonus(CallBackLoginBonus callback){
			// Uses its own coroutine so that the parsed UserStatus can be handed back to the
			// caller.
			StartCoroutine (LoginBonusUpdateProgress (Me.Instance.getUuId (), "1", callback));
		}

		/**
		 * 誕生日メッセージを既読にする
		 */
		public void UpdateGetBirthdayMessage(CallBack callback){
			// The coroutine always adds get_birthday_message set to "1".
			StartCoroutine (UpdateGetBirthdayMessageProgress (Me.Instance.getUuId (), callback));
		}

		/**
		 * シェアガチャを引いた
		 */
		public void AddShereItem(CallBack callback){
			Debug.Log("UNITY API AddShereItem 01");
			Debug.Log("UNITY API AddShereItem 02");
			// The add_share_item flag is the sixth slot.
			StartCoroutine (UserStatusUpdateProgress (Me.Instance.getUuId (), string.Empty, string.Empty, string.Empty, string.Empty, "1", callback));
		}

		/// <summary>
		/// Positional string flags; an empty value leaves its field out of the form.
		/// </summary>
		private IEnumerator UserStatusUpdateProgress(string uuId, 
													string updateLoginBonus, 
													string clearBeginnerMission,
													string getBeginnerMissionReward,
													string beginnerMissionId,
													string addShareItem,
													CallBack callback)
		{
			Debug.Log ("UNITY API AddShereItem 03");
			WWWForm form = new WWWForm();
            if (uuId != string.Empty)
            {
				form.AddField("uuid", uuId);
			}
            if (updateLoginBonus != string.Empty)
            {
				form.AddField("update_login_bonus", updateLoginBonus);
			}
			if (clearBeginnerMission != string.Empty) {
				form.AddField ("clear_beginner_mission", clearBeginnerMission);
			}
			if (getBeginnerMissionReward != string.Empty) {
				form.AddField ("get_beginner_mission_reward", getBeginnerMissionReward);
			}
			if (beginnerMissionId != string.Empty) {
				form.AddField ("beginner_mission_id", beginnerMissionId);
			}
			if (addShareItem != string.Empty) {
				form.AddField ("add_share_item", addShareItem);
			}

			WWW www = new WWW("https://game-api.example/api/v2/user_status.php", form);
			Debug.Log ("UNITY API AddShereItem 04");
			yield return www;

			if (www.error == null) {
				Debug.Log (www.text);
				UserStatus us;
				// A reply that cannot be parsed reports false, and the stored status stays as it
				// was.
				if (!TryParse(www.text, out us)) {
					callback(false);
					yield break;
				}
				UserStatusManager.Instance.SetUserStatus (us);

				// GetFakePushData is read after the new status is stored; a null or empty result
				// leaves GaoTalkPushWrap unchanged.
				if (UserStatusManager.Instance.GetFakePushData () != null && UserStatusManager.Instance.GetFakePushData ().Length > 0) {
					GaoTalkPushWrap.push_story_talk_data = UserStatusManager.Instance.GetFakePushData ();
					GaoTalkPushWrap.isEmpty = false;
				}

				callback(true);
			} else {
				// Request errors report false with no log and no dialog.
				callback(false);
			}
		}

		private IEnumerator LoginBonusUpdateProgress(string uuId, 
			string updateLoginBonus,
			CallBackLoginBonus callback)
		{
			WWWForm form = new WWWForm();
			if (uuId != string.Empty)
			{
				form.AddField("uuid", uuId);
			}
			if (updateLoginBonus != string.Empty)
			{
				form.AddField("update_login_bonus", updateLoginBonus);
			}
			WWW www = new WWW("https://game-api.example/api/v2/user_status.php", form);
			yield return www;

			if (www.error == null) {
				Debug.Log (www.text);
				UserStatus us;
				if (!TryParse(www.text, out us)) {
					callback(false, null);
					yield break;
				}
				// The same parsed status is stored and also handed to the callback.
				UserStatusManager.Instance.SetUserStatus (us);
				callback(true, us);
			} else {
				callback(false, null);
			}
		}

		private IEnumerator UpdateGetBirthdayMessageProgress(string uuId, 
			CallBack callback)
		{
			WWWForm form = new WWWForm();
			if (uuId != string.Empty)
			{
				form.AddField("uuid", uuId);
			}

			// Unlike the other fields, this flag is always added.
			form.AddField("get_birthday_message", "1");

			WWW www = new WWW("https://game-api.example/api/v2/user_status.php", form);
			yield return www;

			if (www.error == null) {
				Debug.Log (www.text);
				UserStatus us;
				if (!TryParse(www.text, out us)) {
					callback(false);
					yield break;
				}
				UserStatusManager.Instance.SetUserStatus (us);
				callback(true);
			} else {
				callback(false);
			}
		}

		private IEnumerator BadgesUpdateProgress(string uuId, string episodeTalkId, CallBack callback)
		{
			WWWForm form = new WWWForm();
			if (uuId != string.Empty)
			{
				form.AddField("uuid", uuId);
			}
			if (episodeTalkId != string.Empty)
			{
				form.AddField("episode_talk_id", episodeTalkId);
			}
			if (episodeTalkId != string.Empty)
			{
				form.AddField("add_episode_talk", "1");
			}
			WWW www = new WWW("https://game-api.example/api/v2/user_status.php", form);
			yield return www;

			if (www.error == null) {
				Debug.Log (www.text);
				Badge badges;
				// This reply is parsed as a Badge and goes to SetBadges, not SetUserStatus.
				if (!TryParse(www.text, out badges)) {
					callback(false);
					yield break;
				}
				UserStatusManager.Instance.SetBadges (badges);
				callback(true);
			} else {
				callback(false);
			}
		}
		private IEnumerator BadgesUpdateToTutorialProgress(string uuId, string episodeTalkId, CallBack callback)
		{
			WWWForm form = new WWWForm();
			if (uuId != string.Empty)
			{
				form.AddField("uuid", uuId);
			}
			if (episodeTalkId != string.Empty)
			{
				form.AddField("episode_talk_id", episodeTalkId);
			}
			if (episodeTalkId != string.Empty)
			{
				form.AddField("add_episode_talk", "1");
			}
			if (episodeTalkId != string.Empty) {
				form.AddField ("isTutorial", "1");
			}
			// 最初のガオトーク受診のために isTutorial を真にした。
			WWW www = new WWW("https://game-api.example/api/v2/user_status.php", form);
			yield return www;

			// Only this coroutine checks the maintenance, update and custom replies; each one
			// shows a popup and skips the callback.
			if (www.error == null) {
				Debug.Log (www.text);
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
					// Parsed directly with JsonMapper rather than TryParse; only the badges and
					// push data are stored.
					FirstGaoTalk gaoTalk = JsonMapper.ToObject<FirstGaoTalk>(www.text);
					UserStatusManager.Instance.SetBadges (gaoTalk.badges);
					// A null or empty push list leaves GaoTalkPushWrap as it was.
					if (gaoTalk.push_story_talk_data != null && gaoTalk.push_story_talk_data.Length > 0) {
						GaoTalkPushWrap.push_story_talk_data = gaoTalk.push_story_talk_data;
						GaoTalkPushWrap.isEmpty = false;
					}
					callback (true);
				}
			} else {
				callback(false);
			}
		}

		/// <summary>
		/// A reply that is not the expected JSON (such as "mente" or "update") gives false, so the
		/// caller's callback is told of the failure.
		/// </summary>
		private static bool TryParse<T>(string text, out T value)
		{
			try {
				// Any exception from JsonMapper is caught, and value becomes default(T), which is
				// null for class types, so callers must check the result before using value.
				value = JsonMapper.ToObject<T>(text);
				return true;
			} catch (System.Exception) {
				value = default(T);
				return false;
			}
		}

		//ガオトーク押し出し用
		private class FirstGaoTalk
		{
			/// <summary>
			/// Field names match the JSON keys, since JsonMapper maps members by name.
			/// </summary>
			public Badge badges;
			public EpisodeTalkGroup[] push_story_talk_data;
		}

	}
}
