/*
 * Holds the player's status as one UserStatus object from the server and offers getters and
 * targeted updates on its fields. Awake keeps the object across scene loads and attaches three API
 * components to the same GameObject. The request methods hand callbacks to those components; on
 * success they write results back into Status or into the shared DataManeger badge, and on failure
 * they open the network-error dialog. Status stays null until SetUserStatus or SetAvaterStatus
 * runs, so the getters and partial updaters need one of them to be called first.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UserStatusManager : SingletonMonoBehaviour<UserStatusManager> {

	//ゲームの状態をすべて持つの現在のプレイヤー情報
	private UserStatus Status;
	//すべてのデータをセットをしたか
	public bool isSetData = false;

	//APIアクセス用
	private Api.UserStatusAPI UserStatusAPI;
	private Api.MasterLevelAPI MasterLevelAPI;

	public string msgBadgeCount = "0";

	//EP09のビギナーズスタンプ取得条件の数。代入で条件変えられます
	private const int BEGINNER_MISSION_COUNT = 9;

	/// <summary>
	/// Read and reset to zero by AddPoint's success callback, and only when
	/// FreeTalkGainListController.Instance exists; each value is shown only if it is above zero.
	/// </summary>
	private int LoversPointStandard = 0;
	private int LoversPointAvatarBonus = 0;

	private Api.BeginnerMissionAPI beginnerMissionAPI;

	protected override void Awake() {
		base.Awake ();

		// Keeps this manager and its API components alive through scene changes, so Status
		// persists between scenes.
		DontDestroyOnLoad(this.gameObject);

		//APIアクセス用
		UserStatusAPI = (base.gameObject.AddComponent(typeof(Api.UserStatusAPI)) as Api.UserStatusAPI);
		// Each API component is added to this same GameObject, so it shares the manager's
		// lifetime.
		MasterLevelAPI = (base.gameObject.AddComponent(typeof(Api.MasterLevelAPI)) as Api.MasterLevelAPI);
		beginnerMissionAPI = (base.gameObject.AddComponent(typeof(Api.BeginnerMissionAPI)) as Api.BeginnerMissionAPI);
	}

	public void setBeginnerMission(TBeginnerMission[] missions){
		this.Status.t_beginner_mission = missions;
	}

	public TBeginnerMission[] getBeginnerMission() {
		return this.Status.t_beginner_mission;
	}
	public TLoginBonus[] getLoginBonus() {
		return this.Status.t_login_bonus;
	}
	public SharaItem getShareItem() {
		return this.Status.share_item;
	}
	
	public string GetCurrentEpisodeId () {
		return this.Status.current_episode_id;
	}

	public string GetCurrentChapter() {
		return this.Status.current_chapter;
	}

	public string GetIsLoginBeginner() {
		return this.Status.is_beginner;
	}

	public TLoginBonusBeginner[] getLoginBonusBeginner() {
		return this.Status.t_login_bonus_beginner;
	}
	public ComebackData[] getLoginBonusComeback() {
		return this.Status.comeback_data;
	}

	public EpisodeTalkGroup [] GetFakePushData() {
		return this.Status.push_story_talk_datas;
	}

	public string GetMasterLevel() {
		return this.Status.master_level;
	}

	/// <summary>
	/// Scans every user_key_data entry, and a later match overwrites an earlier one. If no entry
	/// matches, the result is "0"; for example, charaId "5" with no entry "5" returns "0".
	/// </summary>
	public string GetKeyCountByCharaId(string charaId){
		string keyCount = "0";

		for (int i = 0; i < Status.user_key_data.Length; i++) {
			if (Status.user_key_data [i].chara_id.Equals (charaId)) {
				keyCount = Status.user_key_data [i].count;
			}
		}
		return keyCount;
	}

	public string GetBirthdayFile() {
		return this.Status.is_bd_sakuya_2017;
	}

	public GachaResult GetGachaResults () {
		return this.Status.gacharesults;
	}

	public Avater GetAvaterStatus() {
		return this.Status.avatar;
	}

	/// <summary>
	/// Replaces the whole Status. Unlike SetUserStatus, it does not carry the beginner missions
	/// over.
	/// </summary>
	public void SetAvaterStatus(UserStatus _avater) {
		this.Status = _avater;
	}

	/// <summary>
	/// ユーザーステータスをセットする。
	/// </summary>
	/// <param name="_userStatus">ユーザーステータス</param>
	public void SetUserStatus(UserStatus _userStatus) {
		// When the new status has no beginner missions but the current one does, the old array is
		// kept and put back after the swap. For example, 9 cached missions plus a reply whose
		// t_beginner_mission is null still leaves 9 missions. A reply with any array, even an
		// empty one, replaces them.
		TBeginnerMission [] cacheTBeginnerMission = null;
		// null check and copy
		if (_userStatus.t_beginner_mission == null && Status != null && Status.t_beginner_mission != null) {
			cacheTBeginnerMission = Status.t_beginner_mission;
		}
		Status = _userStatus;
		if (cacheTBeginnerMission != null && _userStatus.t_beginner_mission == null) {
			SetBeginnerMission (cacheTBeginnerMission);
		}
		// Item badges are forwarded only when the reply has them, so a reply without them leaves
		// DataManeger's badges as they were.
		if (Status.itemBadges != null) {
			SingletonMonoBehaviour<DataManeger>.Instance.SetItemBadge ( Status.itemBadges);
		}
	}
	/// <summary>
	/// ビギナーズミッションだけを更新する
	/// </summary>
	/// <param name="t_beginner_mission_">ビギナーズミッションの配列</param>
	public void SetBeginnerMission(TBeginnerMission [] t_beginner_mission_) {
		Status.t_beginner_mission = t_beginner_mission_;
	}

	/// <summary>
	/// The badge counts a reply carries replace the shared ones that the footer reads.
	/// </summary>
	public void SetBadges(Badge _badges) {
		if (_badges != null) {
			SingletonMonoBehaviour<DataManeger>.Instance.badge = _badges;
		}
	}

	/// <summary>
	/// Overwrites every entry whose chara_id matches. If none matches, the key data is not added.
	/// </summary>
	public void SetUserKey(TUserCharaEpisodeKey _userKeyData) {

		for (int i = 0; i < Status.user_key_data.Length; i++) {
			if (Status.user_key_data [i].chara_id.Equals (_userKeyData.chara_id)) {
				Status.user_key_data [i] = _userKeyData;
			}
		}
	}

	public void SetGachaResult(GachaResult _gacharesults) {
		Status.gacharesults = _gacharesults;
	}

	/// <summary>
	/// ビギナーズミッションのクリア済み未報酬受け取りのカウントを調べる
	/// </summary>
	/// <returns>ビギナーズミッションのクリア済み未報酬受け取りのカウント</returns>
	public int CheckMissionClearCount () {
		// Counts missions that are cleared but not yet rewarded: has_get_reward "0" with is_clear
		// "1" counts, "0"/"0" and "1"/"1" do not. A null array gives 0.
		var missions = getBeginnerMission ();

		int clearCount = 0;

		if (missions != null) {
			for (int i = 0; i < missions.Length; i++) {
				// get_reward 0 = 未報酬受け取り
				// is_clear 1 = クリア
				if (missions [i].has_get_reward.Equals ("0") && missions [i].is_clear.Equals ("1")) {
					clearCount++;
				}
			}
		}
		return clearCount;
	}

	/// <summary>
	/// ビギナーズミッションを全クリしているか調べる
	/// </summary>
	/// <returns>クリアしていればtrueを返す</returns>
	public bool AllClearBeginnerMission() {
		// Compares only the array length with BEGINNER_MISSION_COUNT and ignores is_clear: 8
		// entries give false, 9 or more give true. A null array gives true.
		bool allClear = true;
		var missions = getBeginnerMission ();

		if (missions != null) {
			if (BEGINNER_MISSION_COUNT <= missions.Length) {
				allClear = true;
			} else {
				allClear = false;
			}

		}
		return allClear;
	}
		
	/// <summary>
	/// ビギナーズミッションの未クリアのもの調べる。-消えたエピソード用
	/// </summary>
	/// <returns>クリアしていなければtrueを返す</returns>
	public bool IsNotClearBeginnerMission(string beginnerMissionId) {
		// Returns false as soon as the id matches a cleared entry. It returns true when the id is
		// missing or its entry is not cleared.
		bool notClear = false;
		var missions = getBeginnerMission ();

		for (int i = 0; i < missions.Length; i++) {
			if (missions [i].beginner_mission_id.Equals (beginnerMissionId) && missions [i].is_clear.Equals ("1")) {
				notClear = false;
				return notClear;
			}
		}
		return  true;
	}

	/// <summary>
	/// ビギナーズミッションをすべてクリア済にします。
	/// </summary>
	public void ClearBeginnerMisson() {
		// On success, the server's list replaces the stored missions. On failure, Status is left
		// as it was and no dialog is shown.
		beginnerMissionAPI.RequestAll (new Api.BeginnerMissionAPI.CallBackObjects(
			(bool isSuccess, TBeginnerMission [] missions)=> {
			if (isSuccess) {
				setBeginnerMission(missions);
			}
		}));
	}

	/// <summary>
	/// 特定のビギナーズミッションをクリア済にします。
	/// </summary>
	public void ClearBeginnerMisson(string beginner_mission_id) {
		beginnerMissionAPI.Clear (beginner_mission_id, new Api.BeginnerMissionAPI.CallBackObjects(
			(bool isSuccess, TBeginnerMission [] missions)=> {
			if (isSuccess) {
				setBeginnerMission(missions);
			}
		}));
	}

	/// <summary>
	/// ビギナーズミッションの報酬を受取る
	/// </summary>
	public void GetBeginnerMissonReward (string beginnerMissonId) {
		UserStatusAPI.GetBeginnerMissionReward (beginnerMissonId, new Api.UserStatusAPI.CallBack (
			(bool isSuccess) => {
				if (isSuccess) {
					// Raises the shared gift badge by one locally after a successful reward claim,
					// without fetching the counts again.
					SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_gift ++;

					Debug.Log ("UserStatus Update Success!");
				} else {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
				}
		}));
	}

	public void RemoveLoginBonus () {
		Status.t_login_bonus = null;
	}

	/// <summary>
	/// ビギナーズログインボーナスの受取をまだしていないものがのこっているか調べる
	/// </summary>
	/// <returns>受け取っていないものがある場合はtrue、全部受け取っていたらfalse</returns>
	public bool CheckCanGetLoginBonus() {
		// Stops at the first entry whose can_get is "1". A null array, or no such entry, gives
		// false.
		TLoginBonus[] loginBonus = getLoginBonus ();
		bool can_get = false;

		if (loginBonus != null) {
			for (int i = 0; i < loginBonus.Length; i++) {
				//1がでたら、終了
				if (loginBonus [i].can_get.Equals ("1")) {
					can_get = true;
					break;
				}
			}
		}

		return can_get;
	}

	/// <summary>
	/// ビギナーズログインボーナスの更新
	/// </summary>
	public void UpdateLoginBonus() {
	}

	public void addShareItem(string shareMessage,string imageUri,Texture2D texture) {
		
		// The mini loading indicator is shown before the request, and both callback branches hide
		// it, so it never outlives the request.
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading ();
		Debug.Log ("UNITY addShareItem 00");
		UserStatusAPI.AddShereItem (new Api.UserStatusAPI.CallBack (
			(bool isSuccess) => {
				Debug.Log ("UNITY addShareItem 01");
				if ( isSuccess ) {
					Debug.Log ("UNITY addShareItem 02");

					// Only after the server accepts the share does this call postImage on the
					// Android Java object with the message and image URI.
					AndroidJavaObject test = new AndroidJavaObject ("com.dordazo.unity.twitter.TwitterUtll");
					if (test != null) {
						test.Call ("postImage", shareMessage, imageUri);
					}

					FabricUtil.OnShare ();

					SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
				} else {
					SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
				}
		}));
	}

	/// <summary>
	/// 全てのBadge数をUpdateする
	/// </summary>
	public void UpdateBadges() {
		// On success, refreshes the footer gift badge when a footer exists and sets isSetData to
		// true. Nothing in this class sets it back to false.
		UserStatusAPI.UserStatusUpdate (new Api.UserStatusAPI.CallBack (
			(bool isSuccess) => {
				if ( isSuccess ) {
					getMypageMsgBadge ();

					// footer giftboxbadgeの更新
					if( FooterController.instance != null ){
						FooterController.instance.InitGiftBoxBadge ();
					}

					Debug.Log ("UserStatus Update Success!");
					isSetData = true;
				} else {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
				}
		}));
	}

	public void getMypageMsgBadge(){
		int badge = 0;
	}

	public string getFooterGiftBadge(){
		return "";
	}

	/// <summary>
	/// マスターレベルを更新
	/// </summary>
	/// <param name="_userStatus">ユーザーステータス</param>
	public void UpdateMasterLevel(UserStatus _userStatus) {
		// Only non-null fields overwrite the stored ones, so a partial reply keeps the values
		// already held.
		if ( _userStatus.master_level != null ) {
			Status.master_level = _userStatus.master_level;
		}
		if ( _userStatus.next_master_level != null ) {
			Status.next_master_level = _userStatus.next_master_level;
		}
		if ( _userStatus.next_need_point != null ) {
			Status.next_need_point = _userStatus.next_need_point;
		}
	}

	/// <summary>
	/// 次に遊べるエピソードIDを更新
	/// </summary>
	/// <param name="_userStatus">ユーザーステータス</param>
	public void UpdateCurrentEpisode(UserStatus _userStatus) {
		// Same rule as UpdateMasterLevel: a null chapter or episode id in the reply leaves the
		// current value in place.
		if ( _userStatus.current_chapter != null ) {
			Status.current_chapter = _userStatus.current_chapter;
		}
		if ( _userStatus.current_episode_id != null ) {
			Status.current_episode_id = _userStatus.current_episode_id;
		}
	}

	/// <summary>
	/// 親密度ポイントを追加
	/// </summary>
	/// <param name="addPoint">追加するポイント</param>
	public void AddPoint(int addPoint) {
		// The level is read before the request so the callback can tell whether it rose.
		// master_level must be an integer string, or int.Parse throws.
		int preLv = int.Parse (GetMasterLevel ());

		// Saves the pre-request level in PlayerPrefs under before_levelup_lovers_point, so it is
		// still available after the callback.
		PlayerPrefs.SetString ("before_levelup_lovers_point",Status.master_level);

		MasterLevelAPI.AddMasterPoint (addPoint, new Api.MasterLevelAPI.CallBack (
			(bool isSuccess) => {
				
				if ( isSuccess ) {
					Debug.Log ("親密度を " + addPoint + " 追加");
					StartPointUpAnimationL (addPoint);
					// Compares preLv with Status.master_level as it stands when the callback runs.
					// For example, 3 before and "4" after in the Story scene sets
					// MapSceneController.LevelUpInStory.
					if(preLv < int.Parse(Status.master_level)){
							if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Story"){
							//マップ
							MapSceneController.LevelUpInStory = true;
						}
					}
					// A tutorial progress value below 4, for example "2", starts
					// HeaderController's FinishTutorial coroutine on the header's own instance.
					if(int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) < int.Parse("4")){
						HeaderController.instance.StartCoroutine(HeaderController.instance.FinishTutorial());
					}
					if( FreeTalkGainListController.Instance != null ){
						if(LoversPointStandard > 0){
							FreeTalkGainListController.Instance.ShowLoversPointStandard(LoversPointStandard);
						}
						if(LoversPointAvatarBonus > 0){
							FreeTalkGainListController.Instance.ShowLoversPointAvatarBonus(LoversPointAvatarBonus);
						}
						LoversPointStandard = 0;
						LoversPointAvatarBonus = 0;
					}
				} else {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
				}
		}));
	}

	public void StartPointUpAnimationL(int addLoversPoint) {
		SingletonMonoBehaviour<PopupManager>.Instance.ShowPointUpEffect(addLoversPoint);
	}
	public void StartPointUpAnimationHalf(int addLoversPoint) {
		SingletonMonoBehaviour<PopupManager>.Instance.ShowPointUpEffectHalf (addLoversPoint);
	}

}
