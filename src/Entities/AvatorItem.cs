/// <summary>
/// One worn avatar part of a set; file_name is empty when the slot is bare.
/// </summary>
public class AvatorItem
{
	public string file_name;
	public string is_set;
	public string user_item_id;
}
