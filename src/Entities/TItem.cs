/// <summary>
/// One item (stamp, voice, avatar part, story card...) as t_item.php and the gacha replies send it.
/// </summary>
public class TItem
{
	public string file_name;
	public string item_kind;
	public string title;
	public string event_master_id;
	public string item_id;
	public string description;
	public string has_get;
	public string chara_id;
	public string voice_text;
	public string episode_talk_id;
}
