/// <summary>
/// One help page (t_help_content.php).
/// </summary>
public class THelpContent
{
	public string content_title;
	public string content_body;
}
