/// <summary>
/// One banner (t_banner.php).
/// </summary>
public class TBanner
{
	public string file_name;
}
