/*
 * Pairs a mini-game setting object with its enemy master rows.
 */
using Api;

public class MiniGame
{

	public MiniGameSetting setting;
	public TMiniGameEnemyMaster[] enemies;
}
