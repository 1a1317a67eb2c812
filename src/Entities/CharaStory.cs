/// <summary>
/// Reply of t_chara_story.php: the script lines of one character episode.
/// </summary>
public class CharaStory
{
	public TCharaStory[] story;
}
