/// <summary>
/// The player's level and experience with one character; the numbers come as strings.
/// </summary>
public class TUserChara
{
	public string current_level_need_exp;
	public string exp;
	public string level;
	public string next_level_need_exp;
	public string before_exp;
	public string chara_id;
	public string before_level;
}
