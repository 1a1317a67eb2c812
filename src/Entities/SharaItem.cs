/// <summary>
/// The reward for sharing, when one can be had.
/// </summary>
public class SharaItem
{
	public string amount;
	public string can_add;
	public string item_kind;
}
