/*
 * Tracks live enemies without duplicates and, after every add or remove, persists their master ids
 * joined by commas through MiniGameSceneController; enemies with ids 1, 3, 1 save as "1,3,1".
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : SingletonMonoBehaviour<EnemyManager> {

	private List<EnemyController> _enemy = new List<EnemyController>();

	public void AddEnemy(EnemyController enemy)
	{
		if (!_enemy.Contains(enemy))
		{
			_enemy.Add(enemy);
		}

		SingletonMonoBehaviour<MiniGameSceneController>.Instance.SaveLastEnemyIds(GetEnemyIds());
	}

	public void RemoveEnemy(EnemyController p)
	{
		_enemy.Remove(p);
		SingletonMonoBehaviour<MiniGameSceneController>.Instance.SaveLastEnemyIds(GetEnemyIds());
	}

	private string GetEnemyIds()
	{
		string[] ids = new string[_enemy.Count];

		for (int i = 0; i < _enemy.Count; i++)
		{
			ids[i] = _enemy[i].EnemyData.mini_game_enemy_master_id;
		}

		return string.Join(",", ids);
	}

	public int GetEnemyCount()
	{
		// EnemyGenerator compares this count with the stage maximum.
		return _enemy.Count;
	}
}
