/// <summary>
/// One line of a main story script (t_story.php, t_digest_story.php).
/// </summary>
public class TStory
{
	/// <summary>
	/// Holds one script line as plain string fields, flags and ids included, with no logic of its
	/// own; TUserAlbum carries these lines in its story array.
	/// </summary>
	public string story_animation_id;
	public string method;
	public string chara;
	public string name;
	public string zoom;
	public string chara2;
	public string message;
	public string story_chara1_emotion_id;
	public string story_chara2_emotion_id;
	public string story_id;
	public string next_story_id;
	public string voice;
	public string bgm;
	public string background;
	public string story_balloon_id;
	public string fade;
	public string shake;
	public string vibration;
	public string select_1;
	public string select_1_next;
	public string select_2;
	public string select_2_next;
}
