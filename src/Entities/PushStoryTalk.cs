/// <summary>
/// The story talk pushed to the player with the status.
/// </summary>
public class PushStoryTalk
{
	public string chara_name;
	public string episode_talk_id;
	public string title;
	public string chara_id;
}
