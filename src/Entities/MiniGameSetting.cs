/// <summary>
/// Settings of one mini game stage (MiniGame.setting); time is a number.
/// </summary>
public class MiniGameSetting
{
	public TStageMode stage;
	public TMiniGameEnemyMaster[] enemy_master;
	public int time;
}
