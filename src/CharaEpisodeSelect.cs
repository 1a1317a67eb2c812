using Api;

#region For Charaakter Profile
/// <summary>
/// Adds a per-user read flag, and the points of each choice that the story gives, to the episode master row.
/// </summary>
public class CharaEpisodeSelect : TCharaEpisode
{
	public string is_readed;
	public string select1_reward;
	public string select2_reward;
}
#endregion
