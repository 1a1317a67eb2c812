/// <summary>
/// One enemy kind of the mini game; reword_point keeps the server's spelling.
/// </summary>
public class TMiniGameEnemyMaster
{
	public string mini_game_enemy_master_id;
	public string reword_point;
}
