/// <summary>
/// One story card the player owns.
/// </summary>
public class TUserCard
{
	public string file_name;
	public string user_card_id;
	public string title;
	public string card_skill_name;
	public string item_id;
	public string chara_id;
	public string is_unlimited;
	public string voice;
}
