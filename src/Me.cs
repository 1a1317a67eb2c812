/*
 * Holds the player's own profile for the session in a singleton that survives scene loads, mostly
 * as strings. Awake gives the device a uuid on first run and reloads it later, makes sure an exit
 * time exists, and reads back the rest-life timer and game life. Other fields are filled from a
 * TUser through setByTable or TakeOverByJson, which call the per-field setters. Most setters also
 * write their value to PlayerPrefs and save at once, while master points, recovery counts, gacha
 * points and GachaTicket live only in memory. Times are stored as DateTime.ToBinary strings, both
 * globally and per area.
 */
using UnityEngine;
using System;

public class Me : SingletonMonoBehaviour<Me>
{
	public String userId;
	public String uuid;
	public String deviceToken;
	public String appVersion; 
	public String lastName;
	public String firstName;
	public String isTutoFinish;
	public String freeTicket;
	public String buyTicket;
	public String candy;
	public String coin;
	public String color;
	public String food;
	public String birth_m;
	public String birth_d;
	public String masterPoint;
	public String masterLevel;
	public String gameLife;
    public String needMasterPoint;
	public String currentLevelStartMasterPoint;
	/// <summary>
	/// /ガチャ情報
	/// </summary>
	public String gachepoint;
	public String satoriticket;
	public String HpRecoveryCount;
	public String TpRecoveryCount;
	public String NextTitle;
	public String GachaTicket;
	/// <summary>
	/// Set from NtpDate rather than the device clock, and saved under DateOfExit as a ToBinary
	/// string.
	/// </summary>
	public DateTime DateOfExit;
	/// <summary>
	/// Loaded in Awake from PlayerPrefs, 0 when never saved. Per-area timers use separate keys and
	/// never touch this field.
	/// </summary>
	public float  RestLifeTimer;
	public System.DateTime DateOfRestLife;
	public String LastAccess;
    //初端末の際にサーバーからユーザーデータを一回でも取得したか否か
	public bool isSetData = false;

    /// <summary>
    /// Read back through getPreCharaId, which returns it unchanged.
    /// </summary>
    public string preCharaId;
    public string preLastName;
	private Api.TUserAPI tUserAPI;


    protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(this.gameObject);

		//UUIDを取得し、端末を識別する
		if(!PlayerPrefs.HasKey("uuid"))
		{
			// A new GUID is made only when no uuid is stored, so the id stays fixed across
			// launches until setUuId replaces it.
			Guid guid = Guid.NewGuid();
			this.uuid = guid.ToString();
			PlayerPrefs.SetString("uuid",this.uuid);
			PlayerPrefs.Save();
		}else{
			this.uuid = PlayerPrefs.GetString("uuid");
		}

		//時刻の読み込み・出力
		if(!PlayerPrefs.HasKey("DateOfExit"))
		{
			// Seeds the key on first run, so getDateOfExit has a stored value to parse.
			setDateOfExit();
		}
		this.RestLifeTimer = PlayerPrefs.GetFloat("RestLifeTimer");
		// gameLife starts at "100" when nothing has been stored yet.
		this.gameLife = PlayerPrefs.GetString("gameLife","100");
	}



	public Me setByTable(TUser tUser)
	{
		// Fields are copied through their setters, so most of them are also written to
		// PlayerPrefs. Those behind a null check keep their previous value when the server omits
		// them; the rest are overwritten even with null.
		setUserId(tUser.user_id);
		setDeviceToken(tUser.device_token);
		setAppVersion(tUser.app_version);
		setLastName(tUser.last_name);
		setFirstName(tUser.first_name);
		setIsTutoFinish(tUser.is_tutofinish);
		setCandy(tUser.candy);
		setCoin(tUser.coin);
		setColor(tUser.color);
		setBirthM(tUser.birth_m);
		setBirthD(tUser.birth_d);
		setFood(tUser.food);
		setMasterPoint(tUser.master_point);
		setMasterLevel(tUser.master_level);
        if(null != tUser.need_master_point){
            setNeedMasterPoint(tUser.need_master_point);
        }
		if (tUser.current_level_start_master_point != null) {
			setCurrentLevelStartMasterPoint (tUser.current_level_start_master_point);
		}
		if(tUser.hp_recovery_count!=null){setHpRecoveryCount(tUser.hp_recovery_count);}
		if(tUser.tp_recovery_count!=null){setTpRecoveryCount(tUser.tp_recovery_count);}
		if(tUser.next_title!=null){setNextTitle(tUser.next_title);}
		if(tUser.gacha_ticket!=null){ setGachaTicket(tUser.gacha_ticket);}
		// The partner: the server's chara_id is Me's preCharaId.
		if(tUser.chara_id!=null){ setPreCharaId(tUser.chara_id);}
		if(tUser.free_ticket!=null){ setFreeTicket(tUser.free_ticket);}
		if(tUser.buy_ticket!=null){ setBuyTicket(tUser.buy_ticket);}
		setgachepoint(tUser.gache_point);
		setsatoriticket(tUser.satori_ticket);
		SetLastAccess(tUser.lastaccess);

		return this;
	}

	public Me TakeOverByJson(TUser tUser)
	{
		// Unlike setByTable, this also replaces the stored uuid. It skips appVersion, the
		// recovery, ticket, title and chara fields, and sets the master point pair without null
		// checks.
		setUuId(tUser.uuid);
		setUserId(tUser.user_id);
		setDeviceToken(tUser.device_token);
		setLastName(tUser.last_name);
		setFirstName(tUser.first_name);
		setIsTutoFinish(tUser.is_tutofinish);
		setCandy(tUser.candy);
		setCoin(tUser.coin);
		setColor(tUser.color);
		setBirthM(tUser.birth_m);
		setBirthD(tUser.birth_d);
		setFood(tUser.food);
		setMasterPoint(tUser.master_point);
		setMasterLevel(tUser.master_level);
		setNeedMasterPoint(tUser.need_master_point);
		setCurrentLevelStartMasterPoint(tUser.current_level_start_master_point);
		SetLastAccess(tUser.lastaccess);

		return this;
	}
	public void setNextTitle(string  _NextTitle)
	{
		this.NextTitle = _NextTitle;
	}
	public string getNextTitle()
	{
		return StringUtil.checkNullToEmpty(this.NextTitle);
	}
	public void setBirthD(String _birth_d)
	{
		// Each persisted setter calls PlayerPrefs.Save right away; Awake reads back only uuid,
		// RestLifeTimer and gameLife.
		this.birth_d = _birth_d;
		PlayerPrefs.SetString("birth_d",this.birth_d);
		PlayerPrefs.Save();
	}
	public String getBirthD()
	{
		return StringUtil.checkNullToEmpty(this.birth_d);
	}

	public void setBirthM(String _birth_m)
	{
		this.birth_m = _birth_m;
		PlayerPrefs.SetString("birth_m",this.birth_m);
		PlayerPrefs.Save();
	}
	public String getBirthM()
	{
		return StringUtil.checkNullToEmpty(this.birth_m);
	}

	public void setColor(String _color)
	{
		this.color = _color;
		PlayerPrefs.SetString("color",this.color);
		PlayerPrefs.Save();
	}
	public String getColor()
	{
		return StringUtil.checkNullToEmpty(this.color);
	}

	public void setFood(String _food)
	{
		this.food = _food;
		PlayerPrefs.SetString("food",this.food);
		PlayerPrefs.Save();
	}
	public void setDateOfExitArea(String AreaId)
	{
		// Stamps the area with the current NtpDate time as a ToBinary string, so FromBinary later
		// restores the same value and kind.
		System.DateTime DateOf = SingletonMonoBehaviour<NtpDate>.Instance.DateTime();
		PlayerPrefs.SetString("DateOfExitArea"+AreaId,DateOf.ToBinary().ToString());
		PlayerPrefs.Save();
	}
	public void setDateOfExitArea(String AreaId,System.DateTime DateOf)
	{
		// Same key as the overload above, but with a time supplied by the caller.
		PlayerPrefs.SetString("DateOfExitArea"+AreaId,DateOf.ToBinary().ToString());
		PlayerPrefs.Save();
	}
	public void setDateOfExit()
	{
		this.DateOfExit =SingletonMonoBehaviour<NtpDate>.Instance.DateTime();
		PlayerPrefs.SetString("DateOfExit",this.DateOfExit.ToBinary().ToString());
		PlayerPrefs.Save();
	}

	public System.DateTime getDateOfExit()
	{
		String datebin = PlayerPrefs.GetString("DateOfExit");
		// Convert.ToInt64 throws if the stored text is not a number; Awake seeds this key, so a
		// value exists after startup.
		return System.DateTime.FromBinary(System.Convert.ToInt64(datebin));
	}
	public System.DateTime getDateOfExitArea(String AreaId)
	{
		//エリアごとのライフ継続時間がなければ、全体の取得時刻を返す
		if(!PlayerPrefs.HasKey("DateOfExitArea"+AreaId)){
			// An area with no stored time is stamped first, so the first call for an area returns
			// the current NtpDate time.
			setDateOfExitArea(AreaId);
		}
		String datebin;
		datebin= PlayerPrefs.GetString("DateOfExitArea"+AreaId);
		return System.DateTime.FromBinary(System.Convert.ToInt64(datebin));
	}
	public void SetRestLifeTimerArea(String AreaId,float value)
	{
		// Stored under RestLifeTimerArea plus the area id and kept apart from the RestLifeTimer
		// field, which only the overload without an area changes.
		PlayerPrefs.SetFloat("RestLifeTimerArea"+AreaId,value);
		PlayerPrefs.Save();
	}
	public void SetRestLifeTimer(float value)
	{
		this.RestLifeTimer = value;
		PlayerPrefs.SetFloat("RestLifeTimer",value);
		PlayerPrefs.Save();
	}
	public float getRestLifeTimer()
	{
		return this.RestLifeTimer;
	}

	public float getRestLifeTimer(String AreaId)
	{
		// Gives 0 for an area whose timer was never set.
		return PlayerPrefs.GetFloat("RestLifeTimerArea"+AreaId);
	}

	public string getFood()
	{
		return StringUtil.checkNullToEmpty(this.food);
	}

	public void setMasterPoint(String _masterPoint)
	{
		// Kept in memory only, unlike masterLevel just below, which is also saved.
		this.masterPoint = _masterPoint;
	}

	public void setMasterLevel(String _masterLevel)
	{
		this.masterLevel = _masterLevel;
		PlayerPrefs.SetString("masterLevel",this.masterLevel);
		PlayerPrefs.Save();
	}
	public void setGroupTalkLifeArea(String AreaId,String value)
	{
		PlayerPrefs.SetString("groupTalkLifeArea"+AreaId,value);
		PlayerPrefs.Save();
	}

	public void setGameLife(String _gameLife)
	{
		this.gameLife = _gameLife;
		PlayerPrefs.SetString("gameLife",this.gameLife);
		PlayerPrefs.Save();
	}

	public void setNeedMasterPoint(String _needMasterPoint)
	{
        
        this.needMasterPoint = _needMasterPoint;
	}

	public void setHpRecoveryCount(String _HpRecoveryCount)
	{
		this.HpRecoveryCount = _HpRecoveryCount;
	}
	public void setTpRecoveryCount(String _TpRecoveryCount)
	{
		this.TpRecoveryCount = _TpRecoveryCount;
	}
	public void setGachaTicket(String _GachaTicket)
	{
		this.GachaTicket = _GachaTicket;
	}

	public string getHpRecoveryCount()
	{
		return StringUtil.checkNullToEmpty(this.HpRecoveryCount);
	}
	public string getTpRecoveryCount()
	{
		return StringUtil.checkNullToEmpty(this.TpRecoveryCount);
	}
	public string getGachaTicket()
	{
		return StringUtil.checkNullToEmpty(this.GachaTicket);
	}

	//最終プレイ時間
	public void SetLastAccess(string _LastAccess)
	{

		// Memory only, like the other values set near the end of setByTable.
		this.LastAccess = _LastAccess;
	}
		
		public string GetLastAccess()
		{
		return StringUtil.checkNullToEmpty(this.LastAccess);
		}

	public void setCurrentLevelStartMasterPoint(String _currentLevelStartMasterPoint)
	{
	
		this.currentLevelStartMasterPoint = _currentLevelStartMasterPoint;

	}

	public void setgachepoint(String _currentgachepoint)
	{

		this.gachepoint = _currentgachepoint;

	}

	public void setsatoriticket(String _currentsatoriticket)
	{

		this.satoriticket = _currentsatoriticket;

	}

	public String getCurrentLevelStartMasterPoint()
	{
		return StringUtil.checkNullToEmpty(this.currentLevelStartMasterPoint);
	}
    public String getNeedMasterPoint()
    {
        return StringUtil.checkNullToEmpty(this.needMasterPoint);
    }

	public String getGameLife()
	{
		return StringUtil.checkNullToEmpty(this.gameLife);
	}


	public String getGroupTalkLifeArea(String AreaId)
	{
		// An area never set reads as "1".
		return StringUtil.checkNullToEmpty(PlayerPrefs.GetString("groupTalkLifeArea"+AreaId,"1"));
	}

	public String getMasterPoint()
	{
		return StringUtil.checkNullToEmpty(this.masterPoint);
	}
	
	public String getMasterLevel()
	{
		return StringUtil.checkNullToEmpty(this.masterLevel);
	}

	public String getgachepoint()
	{
		return StringUtil.checkNullToEmpty(this.gachepoint);
	}

	public String getsatoriticket()
	{
		return StringUtil.checkNullToEmpty(this.satoriticket);
	}

	public void setUuId(String _uuid)
	{
		// Replaces the device id that Awake generated, both in memory and in PlayerPrefs.
		this.uuid = _uuid;
		PlayerPrefs.SetString("uuid",this.uuid);
		PlayerPrefs.Save();
	}

	public String getUuId()
	{
		return StringUtil.checkNullToEmpty(this.uuid);
	}
	
	public void setUserId(String _userId)
	{
		this.userId = _userId;
		PlayerPrefs.SetString("userId",this.userId);
		PlayerPrefs.Save();
	}

	public String getUserId()
	{
		return StringUtil.checkNullToEmpty(this.userId);
	}

	public void setDeviceToken(String _deviceToken)
	{
		this.deviceToken = _deviceToken;
		PlayerPrefs.SetString("deviceToken",this.deviceToken);
		PlayerPrefs.Save();
	}

	public String getDeviceToken()
	{
		return StringUtil.checkNullToEmpty(this.deviceToken);
	}
	
	public void setAppVersion(String _appVersion)
	{
		this.appVersion = _appVersion;
		PlayerPrefs.SetString("appVersion",this.appVersion);
		PlayerPrefs.Save();
	}

	public String getAppVersion()
	{
		return StringUtil.checkNullToEmpty(this.appVersion);
	}


	public void setLastName(String _lastName)
	{
		this.lastName = _lastName;
		PlayerPrefs.SetString("lastName",this.lastName);
		PlayerPrefs.Save();
	}

	public String getLastName()
	{
		return StringUtil.checkNullToEmpty(this.lastName);
	}

	public void setFirstName(String _firstName)
	{
		this.firstName = _firstName;
		PlayerPrefs.SetString("firstName",this.firstName);
		PlayerPrefs.Save();
	}

	public String getFirstName()
	{
		return StringUtil.checkNullToEmpty(this.firstName);
	}

	public void setIsTutoFinish(String _isTutoFinish)
	{
		this.isTutoFinish = _isTutoFinish;
		PlayerPrefs.SetString("isTutoFinish",this.isTutoFinish);
		PlayerPrefs.Save();
	}
	
	public String getIsTutoFinish()
	{
		// Returns the raw field, so this can be null, unlike the getters that go through
		// StringUtil.checkNullToEmpty.
		return this.isTutoFinish;
	}

	public void setFreeTicket(String _freeTicket)
	{
		this.freeTicket = _freeTicket;
		PlayerPrefs.SetString("freeTicket",this.freeTicket);
		PlayerPrefs.Save();
	}

	public String getFreeTicket()
	{
		return StringUtil.checkNullToEmpty(this.freeTicket);
	}
	
	public void setBuyTicket(String _buyTicket)
	{
		this.buyTicket = _buyTicket;
		PlayerPrefs.SetString("buyTicket",this.buyTicket);
		PlayerPrefs.Save();
	}

	public String getBuyTicket()
	{
		return StringUtil.checkNullToEmpty(this.buyTicket);
	}

	public void setCandy(String _candy)
	{
		this.candy = _candy;
		PlayerPrefs.SetString("candy",this.candy);
		PlayerPrefs.Save();
	}

	public String getCandy()
	{
		return StringUtil.checkNullToEmpty(this.candy);
	}

	public void setCoin(String _coin)
	{
		this.coin = _coin;
		PlayerPrefs.SetString("coin",this.coin);
		PlayerPrefs.Save();
		AdaptSetGachaBadge();
	}

	public String getCoin()
	{
		return StringUtil.checkNullToEmpty(this.coin);
	}

	public void setRequestLastName(String _preLastName)
	{
		this.preLastName = _preLastName;
	}

	public void setPreCharaId(string _preCharaId)
	{
		this.preCharaId = _preCharaId;
	}

	public String getPreCharaId()
	{
		// convertCharaId passes the id through unchanged.
		return StringUtil.checkNullToEmpty(convertCharaId(this.preCharaId));
	}
    [ObsoleteAttribute("UserStatusManager.Instance.GetMasterLevel()を使ってください")]
    public string GetMasterLevel()
    {
        // Reads the level from UserStatusManager, not from the masterLevel field that
        // setMasterLevel stores here; the two are kept separately.
        return SingletonMonoBehaviour<UserStatusManager>.Instance.GetMasterLevel();
    }

    private String convertCharaId(String _preCharaId){

		return _preCharaId;
	}

	private void getUserData()
	{
	}

	
	/// <summary>
	/// Fetches the player's record again; the reply is applied through setByTable.
	/// </summary>
	public void getUserDataActiveLoad()
	{
		// The API component is added once and reused on later calls. The callback passed here
		// ignores the success flag.
		if (tUserAPI == null) {
			tUserAPI = gameObject.AddComponent<Api.TUserAPI> ();
		}
		tUserAPI.UserGet (getUuId (), (isSuccess) => {});
	}

	public bool isFinishTutorial(){
		
		// The last tutorial step ("4", HeaderController.FinishTutorial) marks it finished, as the other checks read it.
		bool isFinish = int.Parse(getIsTutoFinish()) >= 4;
		
		// int.Parse throws while isTutoFinish is null or not a number; "3" gives false, and "4" or
		// higher gives true.
		return isFinish;
	}

    private void AdaptSetGachaBadge()
    {
    }
}
