/// <summary>
/// Reply of t_card_story.php: the script lines of one card episode.
/// </summary>
public class CardStory
{
	public TCardStory[] story;
}
