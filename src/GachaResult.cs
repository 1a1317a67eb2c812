/*
 * Gacha lists each GachaItem with its single and ten-draw coin prices, publish window and items
 * array, plus sample entries. GachaResult pairs user status and user rows with an items array.
 */
using Api;

public class Gacha
{
	public GachaItem[] t_gacha;
	public SampleGachaItem[] t_gacha_sample;
}
#region For Rest
public class GachaItem
{
	public string gacha_id;
	public string event_id;
	public string gacha_title;
	public string one_coin;
	public string one_description;
	public string ten_coin;
	public string ten_description;
	public string file_name;
	public string publish_date;
	public string publish_end;
	public string is_draw_my_chara;
	public items[] item;
}

/// <summary>
/// items is lowercase and shared by GachaItem, GachaResult and TUser.
/// </summary>
public class items
{
	public string gacha_item_id;
	public string gacha_id;
	public string item_id;
	public string event_id;
	public string item_kind;
	public string chara_id;
	public string is_gacha;
	public string file_name;
	public string title;
	public string description;
	public string voice_text;
	public string effect_kind;
	public string effect_amount;
	public string episode_talk_id;
	public string rare;
	/// <summary>
	/// has_get is the only int in items; every other field is a string.
	/// </summary>
	public int has_get;
	public string is_overlap;
	public string is_unlimited;
	public string overlap_item_id;
	public string overlap_item_kind;
	public string probability;
	public string skill;
	public string overlap_item_amount;
}
#endregion
#region For Gacha Result
/// <summary>
/// Carries the status, user rows and item list together in one object.
/// </summary>
public class GachaResult
{
	public UserStatus user_status;
	public TUser[] t_user;
	public items[] t_item;

}
#endregion
