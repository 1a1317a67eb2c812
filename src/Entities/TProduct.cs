/// <summary>
/// One shop product for sale with coins (t_product.php); discription keeps the server's spelling.
/// </summary>
public class TProduct
{
	public string product_identity;
	public string product_id;
	public string product_name;
	public string second_span;
	public string buy_limit;
	public string price;
	public string amount;
	public string price_ios;
	public string visible;
	public string discription;
}
