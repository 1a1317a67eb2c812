/// <summary>
/// One day of the beginner login bonus; elasped_days keeps the server's spelling.
/// </summary>
public class TLoginBonusBeginner
{
	public string amount;
	public string item_kind;
	public string elasped_days;
	public string has_get;
	public string can_get;
	public string max_elasped_days;
}
