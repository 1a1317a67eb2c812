/*
 * Holds one user row with nearly every value as a string, including counts such as coin, candy,
 * master_point and the level fields, so callers parse them before arithmetic. Only is_levelup
 * (bool) and reword_count (int) are typed. It also nests a UserStatus, GachaUser rows and items.
 */
using Api;

public class TUser
{
	public string user_id;
	public string uuid;
	public string device_token;
	public string device_name;
	public string app_version;
	public string is_ios;
	public string last_name;
	public string first_name;
	public string passwd;
	public string entry_date;
	public string lastaccess;
	public string is_push;
	public string is_tutofinish;
	public string candy;
	public string coin;
	public string birth_m;
	public string birth_d;
	public string color;
	public string food;
	public string master_point;
	public string master_level;
	public string game_life;
	public string next_master_level;
	public string need_master_point;
	public string free_ticket;
	public string buy_ticket;
	public string talk_life;
	public string gache_point;
	public string satori_ticket;
	public string current_level_start_master_point;
	public bool is_levelup;
	public int reword_count;
	public string group_talk1_date;
	public string group_talk2_date;
	public string group_talk3_date;
	public string hp_recovery_count;
	public string tp_recovery_count;
	public string gacha_ticket;
	public string next_title;
	public string flag_mau_access;
	public string is_beginner;
	public string chara_id;

	/// <summary>
	/// These nested objects let one TUser carry status, gacha user rows and items alongside its own
	/// columns.
	/// </summary>
	public UserStatus user_status;
	public GachaUser[] t_user;
	public items[] t_item;
}
