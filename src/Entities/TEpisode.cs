/// <summary>
/// Base of MapCell: the episode fields that the popups read from any episode.
/// </summary>
public class TEpisode
{
	public string episode_name;
	public string lovers_level;
	public string episode_title;
}
