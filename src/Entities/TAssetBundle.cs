/// <summary>
/// One asset bundle the client must hold, with its version.
/// </summary>
public class TAssetBundle
{
	public string file_name;
	public string version;
	public string path;
}
