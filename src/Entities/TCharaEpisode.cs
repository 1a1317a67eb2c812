/// <summary>
/// One episode of a character's own story map (base of CharaEpisodeSelect).
/// </summary>
public class TCharaEpisode
{
	public string chara_id;
	public string episode_title;
	public string is_read;
	public string key_count;
	public string can_read;
	public string episode_name;
	public string lovers_level;
	public string chara_episode_id;
}
