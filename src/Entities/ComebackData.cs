/// <summary>
/// One day of the comeback login bonus.
/// </summary>
public class ComebackData
{
	public string amount;
	public string need_days;
	public string item_kind;
	public string gems;
	public string has_get;
	public string can_get;
}
