/// <summary>
/// One stamp the player owns.
/// </summary>
public class TUserItem
{
	public string item_id;
	public string file_name;
	public string chara_id;
}
