/// <summary>
/// A character's item as CharaStatus.t_item holds it: a TItem with its set and show flags.
/// </summary>
public class CharaItem : TItem
{
	public string is_set;
	public TItemAvatar t_item_avatar;
	public string is_show;
	public string effect_kind;
}
