/*
 * Provides static helpers that turn a chat message into a JSONObject for the socket layer and
 * parse incoming events back. The group and one-to-one builders fill their own fields first.
 * TextToJson then adds the user id, the escaped text, the point flag, the question-wait state, the
 * master level and the episode id, serializes with JsonUtility and wraps the string in a
 * JSONObject. ConvertToTalkData deserializes an event's data back into TalkingData.
 */
using UnityEngine;

public class WebSocketTalkUtil {
	
	/// <summary>
	/// Json 作成
	/// </summary>
	/// <param name="text">メッセージ</param>
	public static JSONObject TextToGroupTalkJson(string text, TalkingData.QuestionWait questionWait, string isAddPoint, GroupTalk groupData) {
		TalkingData talkingData = new TalkingData ();
		talkingData.group_id = groupData.t_group.group_id;
		GroupTalkMember[] group_member = groupData.group_member;
		// ランダムに返事するキャラを選択
		int range = Random.Range(0, group_member.Length);
		talkingData.chara_id = groupData.group_member [range].chara_id;

		return TextToJson (talkingData, text, questionWait, isAddPoint);
	}

	/// <summary>
	/// Only the shared fields are set here; group_id and chara_id keep their defaults.
	/// </summary>
	public static JSONObject TextToOneTalkJson(string text, TalkingData.QuestionWait questionWait, string isAddPoint) {
		TalkingData talkingData = new TalkingData ();
		return TextToJson (talkingData, text, questionWait, isAddPoint);
	}

	/// <summary>
	/// Json 作成 (共通部分)
	/// </summary>
	/// <param name="text">メッセージ</param>
	public static JSONObject TextToJson(TalkingData talkingData, string text, TalkingData.QuestionWait questionWait, string isAddPoint) {
		talkingData.user_id = Me.Instance.getUserId();
		// サーバー側のvalidation通るようにUTF-8でencodeする
		talkingData.value = StringUtil.escape(text);
		talkingData.master_point.is_add = isAddPoint;
		talkingData.question_wait = questionWait;
		talkingData.master_level = UserStatusManager.Instance.GetMasterLevel ();
		talkingData.episode_id = UserStatusManager.Instance.GetCurrentEpisodeId ();
		string json = JsonUtility.ToJson(talkingData);
		JSONObject jsonObject = new JSONObject (json);
		return jsonObject;
	}

	public static TalkingData ConvertToTalkData(SocketIO.SocketIOEvent e){
		// The event data is turned back into a string and parsed with JsonUtility, so only fields
		// that TalkingData declares are filled.
		TalkingData talkData = JsonUtility.FromJson<TalkingData>(e.data.ToString());
		return talkData;
	}
}
