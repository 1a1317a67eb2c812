/// <summary>
/// Reply of t_exchanges.php: the items that points can buy.
/// </summary>
public class TExchange
{
	public Exchanges[] t_exchanges;
}
