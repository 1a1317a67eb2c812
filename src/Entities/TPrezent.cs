/// <summary>
/// One present in the player's gift box.
/// </summary>
public class TPrezent
{
	public string item_kind;
	public string file_name;
	public string title;
	public string amount;
	public string description;
	public string prz_date;
	public string from_official;
	public string present_id;
	public string item_id;
}
