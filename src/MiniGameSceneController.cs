/*
 * Coordinates the mini game scene. Start requests the stage setup from the server and hands it to
 * EnemyGenerator; enemies report hits through DamageEnemy, which raises the key gauge and MP held
 * in MiniGamePlayerStatus. The gauge controllers poll this class and call back into GetItem,
 * CompleteMPMax and FeverEnd, while FeverStart zeroes MP and doubles key points until fever ends.
 * The last spawn time and enemy ids persist in PlayerPrefs for the next init request.
 */
using UnityEngine;
using Api;

public class MiniGameSceneController : SingletonMonoBehaviour<MiniGameSceneController> {

	[SerializeField]
	private EnemyGenerator EnemyGenerator;
	[SerializeField]
	private KeyGageController KeyGageController;
	[SerializeField]
	private MPInfoController MPInfoController;
	[SerializeField]
	private MagicalEffectController MagicalEffectController;

	[SerializeField]
	private MiniGamePlayerStatus Status;

	public int KeyGage
	{
		get
		{
			return Status.KeyGage;
		}
	}
	public int MP
	{
		get
		{
			return Status.MP;
		}
	}
	private bool _isFever;
	public bool IsFever
	{
		get
		{
			return _isFever;
		}
	}

	private MiniGameAPI MiniGameAPI;

	private int _time;
	public int UnixTimeStamp
	{
		get
		{
			return _time;
		}
	}

	public int LastEnemyGenerateTime
	{
		get
		{
			return PlayerPrefs.GetInt("last_enemy_generate_time", 0);
		}
		set
		{
			PlayerPrefs.SetInt("last_enemy_generate_time", value);
			PlayerPrefs.Save();
		}
	}

	public string LastEnemyIds
	{
		get
		{
			return PlayerPrefs.GetString("last_enemy_ids", string.Empty);
		}
		set
		{
			PlayerPrefs.SetString("last_enemy_ids", value);
			PlayerPrefs.Save();
		}
	}

	protected override void Awake()
	{
		base.Awake();

		MiniGameAPI = gameObject.AddComponent<MiniGameAPI>();
		// When Me.HasInstance is false the Splash scene is loaded instead of continuing.
		if(!Me.HasInstance)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
		}else{
			return;
		}
	}
	
	// Use this for initialization
	void Start () {
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
		
		string stageId = "1";//ミニゲームで固定
		// The loading indicator is hidden on both success and failure.
		MiniGameAPI.RequestInit(stageId, LastEnemyGenerateTime, LastEnemyIds, (isSuccess, _gameData) => {
			if(isSuccess)
			{
				InitGame(_gameData);
			}
			else
			{
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
		});
	}

	private void InitGame(MiniGame gameData)
	{
		_time = gameData.setting.time;

		EnemyGenerator.Init(gameData);
	}

	// 敵へダメージを与えた時＝＞Enemyクラスから呼ぶ
	public void DamageEnemy(TMiniGameEnemyMaster enemyData)
	{
	
		AddValueToItemGage(int.Parse(enemyData.reword_point));
		// Key points are added even during fever; only the MP gain stops.
		if (IsFever)
		{
			return;
		}

		// MP climbs 1000 per hit from 0, so the tenth hit reaches exactly 10000, the value the MP
		// gauge waits for.
		if (Status.MP >= 10000)
		{
			Status.MP = 10000;
		}
		else{
			Status.MP += 1000;
		}
	}
	
	private void AddValueToItemGage(int addValue)
	{
		if (IsFever)
		{
			// A 30-point reward adds 60 during fever.
			addValue *= 2;
		}

		Status.KeyGage += addValue;
	}

	public void GetItem()
	{
		// The meter resets only when the key is granted, so a failed request keeps the points.
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
		MiniGameAPI.RequestKeyGet((isSuccess, _keyGet) => {
			if(isSuccess)
			{
				Status.KeyGage = 0;
				ResultKeyGet(_keyGet);
			}
			else
			{
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
		});
	}

	private void ResultKeyGet(KeyGet keyGet)
	{
		SingletonMonoBehaviour<UserStatusManager>.Instance.SetUserKey(keyGet.t_user_chara_episode_key);

		SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert(
			"鍵をGET!!",
			keyGet.t_chara.chara_name + "の鍵をゲットしたよ！",
			"閉じる",
			(isSuccess) => {
		});
	}

	public void CompleteMPMax()
	{
		MPInfoController.ActiveFeverButton();
	}

	public void FeverStart()
	{
		// MP is zeroed, but the gauge keeps draining its own copy to time the fever.
		Status.MP = 0;
		_isFever = true;
		MagicalEffectController.FeverStart();

	}

	public void FeverEnd()
	{
		_isFever = false;

		MagicalEffectController.FeverEnd();

	}

	public void SaveEnemyGenerateLastTime(int time)
	{
		// Accumulates: each call adds the given interval to the stored total.
		LastEnemyGenerateTime += time;
	}

	public void SaveLastEnemyIds(string lastEnemyIds)
	{
		LastEnemyIds = lastEnemyIds;
	}
}
