/// <summary>
/// One episode cell of the story map (Map.chapter[].map_cell[], CharaStatus.t_episode); the flags
/// are "0"/"1" strings except is_steel and is_voice, which are numbers.
/// </summary>
public class MapCell : TEpisode
{
	public string is_read;
	public string episode_id;
	public string chapter;
	public string is_special;
	public string ticket;
	public string chapter_list;
	public string can_read;
	public string select1_reward;
	public string select2_reward;
	public string chara_id;
	public string next_episode_id;
	public string sample_voice;
	public string has_episode;
	public string outline;
	public string still_id;
	public string sample_voice_text;
	public string has_satori;
	public int is_steel;
	public int is_voice;
}
