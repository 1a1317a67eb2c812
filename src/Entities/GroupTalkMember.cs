/// <summary>
/// One character taking part in a group talk.
/// </summary>
public class GroupTalkMember
{
	public string chara_id;
	public string chara_name;
}
