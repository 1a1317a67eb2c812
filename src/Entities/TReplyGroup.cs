/// <summary>
/// One character's reply in a group talk (TalkingData.group_replys).
/// </summary>
[System.Serializable]
public class TReplyGroup
{
	public string chara_id;
	public string reply_text;
}
