using Api;

#region For Charaakter Profile
/// <summary>
/// Adds a per-user read flag to the episode master row.
/// </summary>
public class CharaEpisodeSelect : TCharaEpisode
{
	public string is_readed;
}
#endregion
