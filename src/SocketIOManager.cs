/*
 * Owns the Socket.IO connection for talk features. On Start it binds handlers on the sibling
 * SocketIOComponent and then connects. Outgoing text and stamps are built as TalkingData,
 * serialized with JsonUtility and emitted as publish. Incoming publish replies pass level, episode
 * and topic filters, may award lovers points through Chara, and are shown in FreeTalkController
 * one comma-separated part per second. Group talk events are converted and forwarded to
 * GroupTalkSceneController, while OpenCount and canConnect control re-emitting open and
 * reconnecting after an error or close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SocketIO;
using MiniJSON;
using System;

public class SocketIOManager : SingletonMonoBehaviour<SocketIOManager>
{

	SocketIOComponent SocketController;


	/// <summary>
	/// アプリHOMEに戻るたびに、Openされてしまうため、2回目以降のOpenをさせないために。（Openが2回されるとトークに二重に返信が返ってくる･･･)
	/// </summary>
	int OpenCount = 0;
	/// <summary>
	/// アプリHOMEに戻るたびに、Openされてしまうため、2回目以降のOpenをさせないために。
	/// </summary>
	bool canConnect = false;

	// 課金中かどうか
	private bool _isPurchasing = false;
	public bool Purchasing
	{
		get
		{
			return _isPurchasing;
		}

		set
		{
			_isPurchasing = value;
		}
	}

	// Use this for initialization
	void Start()
	{

		SocketController = GetComponent<SocketIOComponent>();

		// Handlers are bound before the first Connect call, so Open is already registered when the
		// connection opens.
		CustomEventSetting();
		StartConnect();

	}

	/// <summary>
	/// カスタムイベントの設定
	/// </summary>
	public void CustomEventSetting()
	{
		// The component is fetched again here, so this method does not depend on Start having run
		// first.
		SocketController = GetComponent<SocketIOComponent>();
		SocketController.On("open", Open);
		SocketController.On("error", Error);
		SocketController.On("close", Close);
		SocketController.On("groupTalkReplyGroup", groupTalkReplyGroup);
		SocketController.On("groupTalkReply", groupTalkReply);
		SocketController.On("groupTalkMe", groupTalkMe);
		SocketController.On("publishMe", PublishMe);
		SocketController.On("publish", receivedPublish);
	}

	public void groupTalkReplyGroup(SocketIOEvent e)
	{
		Debug.Log("[SocketIO] groupTalkReplyGroup received: " + e.name + " " + e.data);

		// Events with no payload are dropped before conversion; the same check guards
		// groupTalkReply and groupTalkMe.
		if (e.data == null)
		{
			return;
		}

		TalkingData talkData = WebSocketTalkUtil.ConvertToTalkData(e);
		// WebSocket returns data
		GroupTalkSceneController.Instance.ReceivedReplyGroup(talkData);

		Debug.Log("[SocketIO] groupTalkReplyGroup received: " + e.name + " " + e.data);

	}

	public void groupTalkReply(SocketIOEvent e)
	{
		Debug.Log("groupTalkReply  groupTalkReply " + e.data);
		if (e.data == null)
		{
			return;
		}

		TalkingData talkData = WebSocketTalkUtil.ConvertToTalkData(e);
		// WebSocket returns data
		GroupTalkSceneController.Instance.ReceivedReply(talkData);

		Debug.Log("[SocketIO] groupTalkReply received: " + e.name + " " + e.data);
	}

	public void groupTalkMe(SocketIOEvent e)
	{
		if (e.data == null)
		{
			return;
		}
		TalkingData talkData = WebSocketTalkUtil.ConvertToTalkData(e);
		// WebSocket returns data
		GroupTalkSceneController.Instance.ReceivedMe(talkData);

		Debug.Log("[SocketIO] groupTalkMe received: " + e.name + " " + e.data);
	}

	/// <summary>
	/// WebSocketの接続が完了した時のイベント
	/// </summary>
	/// <param name="e"></param>
	public void Open(SocketIOEvent e)
	{
		// The server receives open only on the first Open of this instance; later opens skip the
		// emit.
		if (OpenCount == 0)
		{
			SocketController.Emit("open");
			OpenCount++;
		}

		// canConnect is true only after Error or Close, so an open following a drop triggers one
		// more Connect, which clears the flag again.
		if (canConnect)
		{
			StartConnect();
		}
		Debug.Log("[SocketIO] Open received: " + e.name + " " + e.data);
	}

	/// <summary>
	/// 自分の送信した文字列が戻ってきた時のイベント
	/// </summary>
	/// <param name="e"></param>
	public void PublishMe(SocketIOEvent e)
	{

		Debug.Log("[SocketIO] PublishMe received: " + e.name + " " + e.data);

		if (e.data == null)
		{
			return;
		}

		receivedPublishMe(e);
	}

	/// <summary>
	/// エラー時のイベント
	/// </summary>
	/// <param name="e"></param>
	public void Error(SocketIOEvent e)
	{
		canConnect = true;
		Debug.Log("[SocketIO] Error received: " + e.name + " " + e.data);
	}


	/// <summary>
	/// 切断時のイベント
	/// </summary>
	/// <param name="e"></param>
	public void Close(SocketIOEvent e)
	{
		canConnect = true;
		Debug.Log("[SocketIO] Close received: " + e.name + " " + e.data);
	}

	/// <summary>
	/// 接続
	/// </summary>
	public void StartConnect()
	{
		// The flag is cleared before connecting, so further Open events do not reconnect until
		// Error or Close sets it again.
		canConnect = false;
		SocketController.Connect();
	}

	/// <summary>
	/// トークルームへの入室
	/// </summary>
	public void GroupTalkEmitMe(JSONObject json)
	{
		SocketController.Emit("groupTalkEmitMe", json);
	}

	/// <summary>
	/// グループトークにユーザーが最初に着いた時に行う
	/// </summary>
	/// <param name="json"></param>
	public void GroupTalkGetReply(JSONObject json)
	{
		Debug.Log("GroupTalkGetReply");
		SocketController.Emit("groupTalkGetReply", json);
	}

	/// <summary>
	/// 文字列送信
	/// </summary>
	public void Send(string str)
	{
		string isAdd = "0";
		// isAdd is "1" only while the user's add_count is below max_add_count, both parsed from
		// strings. For example, max 5 with count 5 gives "0", and a non-numeric string makes
		// int.Parse throw.
		if ((int.Parse(GroupTalkSceneController.Instance.TalkStatus.max_add_count)) > int.Parse(GroupTalkSceneController.Instance.TalkStatus.user_reply.add_count))
		{
			isAdd = "1";
		}

		TalkingData talkData = new TalkingData();
		talkData.user_id = SingletonMonoBehaviour<Me>.Instance.getUserId();
		talkData.value = StringUtil.escape(str);
		talkData.master_point.is_add = isAdd;
		string json = JsonUtility.ToJson(talkData);

		JSONObject jsonobject = new JSONObject(json);

		// Text and stamps share the publish event and differ only in whether value or item_id is
		// filled.
		SocketController.Emit("publish", jsonobject);

	}

	/// <summary>
	/// スタンプ送信
	/// </summary>
	public void EmitStamp(string itemId, string isAddPoint, string isEventAddPoint)
	{
		TalkingData talkData = new TalkingData();
		talkData.user_id = SingletonMonoBehaviour<Me>.Instance.getUserId();
		talkData.item_id = itemId;
		talkData.master_point.is_add = isAddPoint;

		string json = JsonUtility.ToJson(talkData);

		JSONObject jsonobject = new JSONObject(json);

		SocketController.Emit("publish", jsonobject);
	}

	/// <summary>
	/// 自分の送信した文字列が戻ってきた時のイベント
	/// </summary>
	/// <param name="e"></param>
	public void receivedPublishMe(SocketIOEvent e)
	{
		TalkingData talkData = JsonUtility.FromJson<TalkingData>(e.data.ToString());

		bool isMe = true;
		// Processing ends on a missing chara_id, and also when user_id is not the current
		// player's.
		if (talkData.chara_id == null)
		{
			Debug.Log("receivedPublishMe Error: chara_id is NULL");
			return;
		}

		// UserIDが一致しない場合
		if (!SingletonMonoBehaviour<Me>.Instance.getUserId().Equals(talkData.user_id))
		{
			return;
		}

		// FreeTalkControllerが起動している時のみ
		if (FreeTalkController.Instance != null)
		{
			bool isLog = false;
			// Display in scroll view
			FreeTalkController.Instance.SetScrollContents(isMe, talkData.value, talkData.reply_time, isLog);
		}
	}

	/// <summary>
	/// キャラクターからの返事を受け取った時に使用
	/// </summary>
	/// <param name="e"></param>
	public void receivedPublish(SocketIOEvent e)
	{
		// The filters run in order and each returns early: missing chara_id, lovers level,
		// episode, then the favorite-food topic. Only a reply that passes all of them can award
		// points and be shown.
		TalkingData talkData = JsonUtility.FromJson<TalkingData>(e.data.ToString());

		// 自分からの返事ではないので”false”
		bool isMe = false;

		// chara_id is empty case; means reply data is error case
		if (talkData.chara_id == null)
		{
			return;
		}

		// Talk Inasmuch As Flag  
		if (!talkData.master_level.Equals("0"))
		{
			// A master_level of "0" means no level gate; otherwise the character's lovers level
			// must be at least master_level. For example, master 3 with level 2 drops the reply.
			if (!isEnoughMyLoversLevel(talkData))
			{
				return;
			}
		}

		// Don't fire this Talk Event if TALK event flag, requrie episodeID, not fulfilled.
		if (!talkData.episode_id.Equals("0"))
		{
			if (!isEnoughMyEpisode(talkData))
			{
				return;
			}
		}

		// Skip the "favorite food" topic when no favorite food is set.
		if (0 <= talkData.value.IndexOf("【好きな食べ物】") && String.IsNullOrEmpty(Me.Instance.food))
		{
			return;
		}

		// Points are awarded only when is_add is not "0" and add_value is positive. Base points go
		// to SetStandardPoint, the excess from the effect multiplier goes to SetAvatarBonusPoint,
		// and the total goes to AddLoversPoint. For example, add_value 10 with a sum effect of 25
		// gives 13, so the bonus is 3.
		if (!talkData.master_point.is_add.Equals("0"))
		{
			if (int.Parse(talkData.master_point.add_value) > 0)
			{
				// Score calculation
				int autoAddPoint = CalculateAddLoversPoint(talkData);

				Chara.instance.SetStandardPoint(int.Parse(talkData.master_point.add_value));
				int bonusPoint = autoAddPoint - int.Parse(talkData.master_point.add_value);
				Chara.instance.SetAvatarBonusPoint(bonusPoint);

				Chara.instance.AddLoversPoint(autoAddPoint);
				// Addition frequency calculation
				GroupTalkSceneController.Instance.UpdateAddCount(talkData);
			}
		}

		// Generating an array of reply
		string[] values = talkData.value.Split(',');

		// Number of replies
		float count = 0;

		// Scroll display processing
		for (int i = 0; i < values.Length; i++)
		{
			// count starts at 1, so reply part i appears i+1 seconds after arrival: "a,b,c" shows
			// at 1, 2 and 3 seconds. All coroutines start together, and the delays alone set the
			// order.
			count++;

			StartCoroutine(sleepAndSetScrollContents(isMe, values[i], talkData.reply_time, count));
		}
	}

	/// <summary>
	/// Score calculation
	/// </summary>
	/// <param name="talkData"></param>
	/// <returns></returns>
	private int CalculateAddLoversPoint(TalkingData talkData)
	{
		int addValue = 0;
		addValue = int.Parse(talkData.master_point.add_value);

		float wariToBairitsu = 0f;
		// The effect amount acts as a percentage bonus: the result is the ceiling of add_value ×
		// (100 + effect) / 100. For example, 10 × 125 / 100 = 12.5 rounds up to 13, and a negative
		// effect lowers the result.
		wariToBairitsu = addValue * ((100f + Chara.instance.getSumEffectAmount()) / 100f);
		addValue = (int)System.Math.Ceiling(wariToBairitsu);
		return addValue;
	}


	/// <summary>
	/// Delay processing and SetScrollContents
	/// </summary>
	/// <param name="isMe"></param>
	/// <param name="value"></param>
	/// <param name="replyTime"></param>
	/// <param name="sleepTime"></param>
	/// <returns></returns>
	IEnumerator sleepAndSetScrollContents(bool isMe, string value, string replyTime, float sleepTime)
	{
		// FreeTalkController is checked after the wait, so a part whose delay outlasts the
		// controller is not shown.
		yield return new WaitForSeconds(sleepTime);
		bool isLog = false;

		// FreeTalkControllerが起動している時のみ
		if (FreeTalkController.Instance != null)
		{
			// Display in scroll view
			FreeTalkController.Instance.SetScrollContents(isMe, value, replyTime, isLog);
		}
	}

	/// <summary>
	///  Determine if Lovers Level is exceeded 
	/// </summary>
	/// <param name="talkingData"></param>
	public bool isEnoughMyLoversLevel(TalkingData talkingData)
	{
		int masterLevel = int.Parse(talkingData.master_level);
		int charaLoversLevel = int.Parse(Chara.instance.getCharaStatus(talkingData.chara_id).lovers_level);

		if (charaLoversLevel < masterLevel)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 所有エピソードの中に、エピソードIDが含まれているかどうか
	/// </summary>
	/// <param name="talkingData"></param>
	/// <returns></returns>
	public bool isEnoughMyEpisode(TalkingData talkingData)
	{
		bool isEnoughFlg = false;
		int tgtEpisodeId = int.Parse(talkingData.episode_id);
		MapCell[] readedEpisodeArray = Chara.instance.getCharaStatus(talkingData.chara_id).t_episode;

		if (readedEpisodeArray.Length > 0)
		{
			for (int j = 0; j < readedEpisodeArray.Length; j++)
			{
				// Returns true at the first read episode whose id is at or above the target. For
				// example, target 5 with read episode 7 passes, while unread entries or ids below
				// 5 do not count. An empty array gives false.
				if (readedEpisodeArray[j].is_read.Equals("1") && int.Parse(readedEpisodeArray[j].episode_id) >= tgtEpisodeId)
				{
					isEnoughFlg = true;
					break;
				}
			}
		}
		return isEnoughFlg;

	}
}
