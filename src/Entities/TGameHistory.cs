/// <summary>
/// Result of one card battle, sent to game.php; a plain record.
/// </summary>
public class TGameHistory
{
	public string stage_mode_id;
	public string score;
	public string rank;
}
