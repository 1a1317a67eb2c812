/// <summary>
/// One news entry (t_news.php).
/// </summary>
public class TNews
{
	public string title;
	public string entry_date;
	public string body;
	public string news_id;
}
