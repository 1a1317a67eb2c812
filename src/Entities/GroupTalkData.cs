/// <summary>
/// One opening line of a group talk.
/// </summary>
public class GroupTalkData
{
	public string chara_name;
	public string message;
}
