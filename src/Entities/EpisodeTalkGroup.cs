/// <summary>
/// One Gao Talk group with the talks pushed to the player.
/// </summary>
public class EpisodeTalkGroup
{
	public TUserEpisodeTalk[] t_user_episode_talk;
	public string group_icon;
	public string group_name;
	public string group_description;
	public string episode_talk_group_id;
}
