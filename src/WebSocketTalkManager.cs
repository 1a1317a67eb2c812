/*
 * A singleton that sends a group chat message. EmitGroupTalk builds the JSON through
 * WebSocketTalkUtil from the current group and question-wait state, passes it to both
 * GroupTalkEmitMe and GroupTalkGetReply, and keeps it as PastTalkingJson.
 */
using UnityEngine;

public class WebSocketTalkManager : SingletonMonoBehaviour<WebSocketTalkManager> {
	private TalkingData.QuestionWait myQuestionWait;
	private JSONObject PastTalkingJson;

	void Start () {
		PastTalkingJson = null;
		this.myQuestionWait = new TalkingData.QuestionWait ();
	}

	// group talk emit text data
	public void EmitGroupTalk(string text) {
		// The point flag is sent as the string "1" or "0", not as a bool.
		var isAddPoint = "0";
		if (GroupTalkSceneController.Instance.IsAddPoint ()) {
			isAddPoint = "1";
		}

		Debug.Log ("EmitGroupTalk :: " );
		var json = WebSocketTalkUtil.TextToGroupTalkJson (text, myQuestionWait, isAddPoint, GroupTalkSceneController.Instance.GroupData);
		Debug.Log ("EmitGroupTalk :: " + json );
		SocketIOManager.Instance.GroupTalkEmitMe (json);
		SocketIOManager.Instance.GroupTalkGetReply (json);
		PastTalkingJson = json;
	}
}
