/// <summary>
/// One item of the item shop (t_shop.php).
/// </summary>
public class TShop
{
	public string title;
	public string amount;
	public string coin;
	public string item_kind;
	public string shop_id;
	public string description;
	public string having;
}
