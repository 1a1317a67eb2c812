/// <summary>
/// One episode of a story card.
/// </summary>
public class TCardEpisode
{
	public string episode_title;
	public string card_episode_id;
	public string is_read;
	public string can_read;
	public string episode_name;
	public string select1_reward;
	public string select2_reward;
}
