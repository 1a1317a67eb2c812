/// <summary>
/// One item of the limited-time shop (t_shop_special.php).
/// </summary>
public class TShopSpecial
{
	public string shop_special_id;
	public string item_kind;
	public string title;
	public string coin;
	public string has_get;
	public string item_id;
	public string now_date;
	public string publish_end;
	public string effect_amount;
}
