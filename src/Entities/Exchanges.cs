/// <summary>
/// One item of the point exchange (t_exchanges.php); has_get is "true" or "false".
/// </summary>
public class Exchanges
{
	public string title;
	public string point;
	public string file_name;
	public string description;
	public string item_id;
	public string skill;
	public string rare;
	public string has_get;
}
