/// <summary>
/// One day of the daily login bonus.
/// </summary>
public class TLoginBonus
{
	public string amount;
	public string has_get;
	public string can_get;
	public string need_days;
	public string elasped_days;
	public string item_kind;
}
