/// <summary>
/// One line of a Gao Talk.
/// </summary>
public class TStoryTalk
{
	public string message;
	public string chara_id;
	public string time;
}
