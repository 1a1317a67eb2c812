/// <summary>
/// The avatar part an item stands for, with its bundle version.
/// </summary>
public class TItemAvatar
{
	public string parts_file;
	public string file_name;
	public string version;
	public string type_name;
}
