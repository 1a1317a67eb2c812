/// <summary>
/// One file to download (bgm or profile).
/// </summary>
public class DownloadFile
{
	public string file_name;
}
