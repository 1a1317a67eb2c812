/// <summary>
/// One character's state for the player, as the chara API returns it (Chara.instance.Status[chara_id - 1]).
/// </summary>
public class CharaStatus
{
	public string lovers_level;
	public MapCell[] t_episode;
	public TStill[] t_still;
	public CharaItem[] t_item;
}
