/// <summary>
/// One chat message on the talk socket, written and read with JsonUtility; master_point is made
/// here because the senders fill it right after new.
/// </summary>
[System.Serializable]
public class TalkingData
{
	public MasterPoint master_point = new MasterPoint();
	public string value;
	public string chara_id;
	public string user_id;
	public string master_level;
	public string episode_id;
	public string item_id;
	public string reply_time;
	public TReplyGroup[] group_replys;
	public string group_id;
	public QuestionWait question_wait;

	/// <summary>
	/// Question wait state sent with a group talk message; the client keeps one and sends it as it is.
	/// </summary>
	[System.Serializable]
	public class QuestionWait
	{
	}
}
