/// <summary>
/// One story still of the collection (t_still.php).
/// </summary>
public class TStill
{
	public string file_name;
	public string is_open;
	public string start_story_id;
	public string end_story_id;
	public string event_id;
}
