/// <summary>
/// One line of a card story script (t_card_story.php).
/// </summary>
public class TCardStory
{
	/// <summary>
	/// Every field is kept as a string, ids and flags included, so code that needs a number must
	/// parse it.
	/// </summary>
	public string method;
	public string story_animation_id;
	public string card_story_id;
	public string name;
	public string chara;
	public string zoom;
	public string select_1_next;
	public string select_2_next;
	public string next_card_story_id;
	/// <summary>
	/// The field names match TCharaStory, whose chara, chara2, background and voice
	/// CharaStoryAssetsDownloader fetches.
	/// </summary>
	public string chara2;
	public string voice;
	public string message;
	public string story_balloon_id;
	public string bgm;
	public string fade;
	public string story_chara1_emotion_id;
	public string story_chara2_emotion_id;
	public string shake;
	public string vibration;
	public string select_1;
	public string select_2;
	public string background;
}
