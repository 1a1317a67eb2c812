/// <summary>
/// One line of a character story script (t_chara_story.php).
/// </summary>
public class TCharaStory
{
	public string method;
	public string story_animation_id;
	public string chara_story_id;
	public string name;
	public string next_chara_story_id;
	/// <summary>
	/// CharaStoryAssetsDownloader loads each line's chara, chara2 and background as sprites and its
	/// voice as an audio clip, all before the story starts.
	/// </summary>
	public string chara;
	public string select_1_next;
	public string select_2_next;
	public string voice;
	public string message;
	public string zoom;
	public string story_balloon_id;
	public string bgm;
	public string chara2;
	public string fade;
	public string shake;
	public string vibration;
	public string select_1;
	public string select_2;
	public string background;
}
