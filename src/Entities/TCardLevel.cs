/// <summary>
/// Level state of a story card and the food it needs next.
/// </summary>
public class TCardLevel
{
	public string file_name;
	public string count;
	public string next_need_count;
	public TItem t_item;
}
