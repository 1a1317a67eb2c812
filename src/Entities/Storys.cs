/// <summary>
/// Reply of t_story.php and t_digest_story.php: the script lines and the voices they play.
/// </summary>
public class Storys
{
	public VoiceEntry[] voice;
	public TStory[] story;
}
