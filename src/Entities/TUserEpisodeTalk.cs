/// <summary>
/// One Gao Talk conversation of the player, with its lines in t_story_talk.
/// </summary>
public class TUserEpisodeTalk
{
	public TStoryTalk[] t_story_talk;
	public string file_name;
	public string episode_talk_id;
	public string is_read;
	public string title;
	public string item_id;
	public string is_set;
	public string voice_text;
}
