/*
 * Spawns enemies once Init supplies the stage settings. Init places the initial enemies and draws
 * the first spawn interval; Update then accumulates time and, each time the interval passes, draws
 * a new interval and spawns one random enemy if EnemyManager counts fewer than the stage maximum.
 * Each spawn lands at a random point within the FieldSetting bounds under EnemyArea.
 */
using UnityEngine;

public class EnemyGenerator : MonoBehaviour {

	[SerializeField]
	private GameObject EnemyArea;

	[SerializeField]
	private GameObject EnemyPrefab;

	private int Span = 1;
	private float Delta;
	private int MinSpan = 40;
	private int MaxSpan = 60;

	private int MaxCount = 20;

	private TMiniGameEnemyMaster[] EnemyMasters;
	private string[] RandomGenerater;

	private bool IsInit;


	// Update is called once per frame
	void Update () {
		
		if (IsInit)
		{

			
			
			Delta += Time.deltaTime;
			if (Delta > Span)
			{
				// Integer Random.Range excludes its upper end, so a 40 to 60 setting yields 40 to
				// 59 seconds; the interval restarts even when the cap blocks spawning.
				Span = Random.Range(MinSpan, MaxSpan);
				Delta = 0.0f;

				if (MaxCount > SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemyCount())
				{
					
					// Adds the newly drawn interval to the saved generate time.
					SingletonMonoBehaviour<MiniGameSceneController>.Instance.SaveEnemyGenerateLastTime(Span);
					
					TMiniGameEnemyMaster enemy = GetRandomEnemy();
					Generate(enemy);
				}

				
			}

		}
	}

	private TMiniGameEnemyMaster GetRandomEnemy()
	{
		// Ids repeated in enemy_generate_ids are picked more often: "1,1,2" yields id 1 two times
		// in three.
		int index = Random.Range(0, RandomGenerater.Length);
		string ejectEnemyId = RandomGenerater[index];

		return GetEnemyById(ejectEnemyId);
	}

	private TMiniGameEnemyMaster GetEnemyById(string enemyId)
	{
		TMiniGameEnemyMaster enemy = null;
		for (int i = 0; i < EnemyMasters.Length; i++)
		{
			if (EnemyMasters[i].mini_game_enemy_master_id.Equals(enemyId))
			{
				enemy = EnemyMasters[i];
				break;
			}
		}
		// Null when no master matches the id.
		return enemy;
	}

	public void Init(MiniGame gameData)
	{
		MinSpan = int.Parse(gameData.setting.stage.enemy_generate_span_min);
		MaxSpan = int.Parse(gameData.setting.stage.enemy_generate_span_max);
		MaxCount = int.Parse(gameData.setting.stage.enemy_max_count);

		Span = Random.Range(MinSpan, MaxSpan);

		EnemyMasters = gameData.setting.enemy_master;
		RandomGenerater = gameData.setting.stage.enemy_generate_ids.Split(',');
		DefaultGenerate(gameData.enemies);
		IsInit = true;
	}

	public void DefaultGenerate(TMiniGameEnemyMaster[] enemies)
	{
		for (int i = 0; i < enemies.Length; i++)
		{
			Generate(enemies[i]);
		}
	}

	public void Generate(TMiniGameEnemyMaster enemy)
	{
		GameObject go = Instantiate(EnemyPrefab) as GameObject;
		go.GetComponent<EnemyController>().EnemyData = enemy;

		float randX = Random.Range(SingletonMonoBehaviour<FieldSetting>.Instance.MinX, SingletonMonoBehaviour<FieldSetting>.Instance.MaxX);
		float randY = Random.Range(SingletonMonoBehaviour<FieldSetting>.Instance.MinY, SingletonMonoBehaviour<FieldSetting>.Instance.MaxY);

		go.transform.position = new Vector3(randX , randY, 0.0f);
		go.transform.SetParent(EnemyArea.transform, false);
	}
}
