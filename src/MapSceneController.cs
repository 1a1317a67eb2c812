/*
 * Drives the story map scene. On Start it either fetches the main story map or shows a coming-soon
 * alert for character stories. A fetched map fills the map cells, the footer title and the chapter
 * scroll view. The Map is kept in keepmap and in DataManeger.Instance.map. The static
 * requestChapter, saved under the PlayerPrefs key "mainchapter", is the chapter index read and
 * changed by paging, Update and StoryScrollContetController. Character stories take a separate
 * path: LoadCharaChapter stores a CharaMap in episodes, and the parameterless SetCellData redraws
 * it for the chapter DataManeger holds per character.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MapSceneController : SingletonMonoBehaviour<MapSceneController> {

	[SerializeField] private MapCellController[] MapCells;
	[SerializeField] private MapTitleController FooterTitle;
	[SerializeField] private MapMaxController FotterProgressInfo;
	[SerializeField] private StoryScrollViewController Storys;
	[SerializeField] private StoryScrollViewController KareStorys;
	[SerializeField] private GameObject MasterLevels;
	[SerializeField] private CommonHeaderLevelImageController MasterLevel;
	[SerializeField] private GameObject MasterGauge;
	[SerializeField] private GameObject MasterPercent;
	[SerializeField] private GameObject MainButton;
	[SerializeField] private GameObject KareButton;
	[SerializeField] private GameObject MainWindow;
	[SerializeField] private GameObject KareWindow;
	[SerializeField] private GameObject KareList;
	[SerializeField] private CharaEpisodeSelectListController ListContoroller;
	[SerializeField] private MapPopupController ChapterPopup;
	[SerializeField] private GameObject ToBeContinuedPopup;

	/// <summary>
	/// Zero-based chapter index. Being static, it keeps its value across scene loads, and
	/// StoryScrollContetController.LoadStory also advances it.
	/// </summary>
	public static int requestChapter = 0;

	//ラストチャプターフラグ
	public static string lastChapter = "0";

	//ストーリーデータ用のAPI
	private Api.MapAPI MapAPI;
	//彼ストーリーデータ用のAPI
	private Api.CharaEpisodeSelectAPI CharaStorySelectAPI;
	//彼ストーリー更新用のAPI
	private Api.CharaMapAPI CharaMapAPI;

	//リザルトから遷移したフラグ
	public static bool LevelUpInStory = false;

	/// <summary>
	/// Set by SetCellData to true when some cell follows the user's current episode.
	/// </summary>
	public static bool IsReadMap;

	/// <summary>
	/// Last map fetched by LoadChapter. Chapter paging redraws from it without a new request, and
	/// its chapter count bounds NextChapter.
	/// </summary>
	public Map keepmap;

	public CharaMap episodes;

	public GameObject NoLvGoMagicPopup;
	public NeedLevel NeedLevel;
	public GameObject MiniLoadnig;

	public GameObject NoKiraGoTalkPopup;
	public NeedLevel KiraNeedLevel;

	public GameObject PrevArrow;

	/// <summary>
	/// Written by StoryScrollViewController.SetStoryView with the next_episode_id of the last
	/// readable cell in the shown chapter.
	/// </summary>
	public string nextstoryno;

	public GameObject StillThumPopup;

	/// <summary>
	/// The API components are attached here, before Start runs, because Start sends its first
	/// request through MapAPI.
	/// </summary>
	void Awake () {
		this.MapAPI = this.gameObject.AddComponent<Api.MapAPI>();
		this.CharaStorySelectAPI = this.gameObject.AddComponent<Api.CharaEpisodeSelectAPI>();
		this.CharaMapAPI = this.gameObject.AddComponent<Api.CharaMapAPI>();
	}

	void Start () {

		if(DataManeger.Instance.isMainStory == true)
		{
			this.MainStory();
		}else
		{
			this.ToChangeKare();
		}
	}

	public void CloseStillThumPopup(string episodeId) {
		CommonPopupManager.Instance.CloseLerpAlphaScale(this.StillThumPopup, () => {
			this.StillThumPopup.SetActive(false);
		});
	}

	/// <summary>
	/// The StillThumPopup component is looked up inside the open callback. FindObjectOfType returns
	/// only active objects, and the component's OnEnable clears its outline and image.
	/// </summary>
	public void ShowStillThumPopup(string episodeId,string outline){

		CommonPopupManager.Instance.OpenLerpAlphaScale(this.StillThumPopup, () => {
			FindObjectOfType<StillThumPopup>().SetData(episodeId,outline);
		});
	}

	public void ShowNoKiraGoTalkPopup(TCharaEpisode episode)
	{
		// lovers_level arrives as a string. NeedLevel draws only 0 to 99, so other values leave
		// the digit images unchanged.
		KiraNeedLevel.SetLevel(int.Parse(episode.lovers_level));
		CommonPopupManager.Instance.OpenLerpAlphaScale(NoKiraGoTalkPopup,() =>
			{

			});
	}

	public void CloseNoKiraGoTalkPopup()
	{
		CommonPopupManager.Instance.CloseLerpAlphaScale(NoKiraGoTalkPopup,() => {
			NoKiraGoTalkPopup.SetActive(false);
		});
	}

	//魔法演習へ行ってねポップアップ
	public void ShowNoLvGoMagicPopup(MapCell cell)
	{
		this.NeedLevel.SetLevel(int.Parse(cell.lovers_level));
		CommonPopupManager.Instance.OpenLerpAlphaScale(NoLvGoMagicPopup,() =>
			{

			});
	}

	public void CloseNoLvGoMagicPopup()
	{
		CommonPopupManager.Instance.CloseLerpAlphaScale(NoLvGoMagicPopup,() => {
			NoLvGoMagicPopup.SetActive(false);
		});
	}

	public void TappedGame()
	{
		LoadingManager.Instance.LoadLevelAnime("Game");
	}

	public void TappedMainStoryDetail()
	{
		PopupManager.Instance.ShowSelect("ストーリー解放について", "魔法演習で獲得できる\n<color=#FF3597>マスターpt</color>を集めてLVを上げると\nお話が解放されます。","キャンセル","魔法演習へ",(isSuccess) => {
			if(isSuccess == true)
			{
				LoadingManager.Instance.LoadLevelAnime("Game");
			}
		});
	}

	public void TappedKareStoryDetail()
	{
		PopupManager.Instance.ShowSelect("カレストーリー解放について", "トークで獲得できる\n<color=#FF3597>キラキラpt</color>を集めてLVを上げると\nお話が解放されます。","キャンセル","トークルームへ",(isSuccess) => {
			if(isSuccess == true)
			{
				LoadingManager.Instance.LoadLevelAnime("GroupTalk");
			}
		});
	}

	public void CloseContinuedPopup()
	{
		CommonPopupManager.Instance.CloseLerpAlphaScale(ToBeContinuedPopup,() => {
			ToBeContinuedPopup.SetActive(false);
		});
	}

	/// <summary>
	/// Checked every frame because requestChapter is static and is changed outside this class. The
	/// back arrow is hidden only at chapter index 0.
	/// </summary>
	private void Update()
	{
		if(requestChapter == 0){
			PrevArrow.SetActive(false);
		}
		else{
			PrevArrow.SetActive(true);
		}
	}

	//ストーリー全体のデータをセットする
	private void SetCellData(Map _map){
		//セルの用途はないけど、とりあえず入れとくよ
		MapCell[] _mapCell = _map.chapter[1].map_cell;

		// On a cell-count mismatch with the scene's MapCells, nothing is touched, including
		// lastChapter and IsReadMap.
		if(MapCells.Length != _mapCell.Length) {return;}

		//ラストチャプターフラグ
		if (_map.is_lastEpisode == "1") {
			Debug.Log ("ラストチャプターフラグ");
			lastChapter = "1";
		} else if (_map.is_lastEpisode == "0") {
			Debug.Log ("ラストチャプターじゃないフラグ");
			lastChapter = "0";
		}


		// NextId stays "0" until the loop reaches the cell of the user's current episode. From
		// then on, a cell whose id equals that cell's next_episode_id is released and sets
		// IsReadMap. Example: current episode 12 at index 2, with next 13 at index 3, releases
		// index 3; a 13 placed earlier in the array would not match.
		string NextId = "0";

		//進んでいるストーリーの数をカウント
		int cellcount = 0;
		IsReadMap = false;
		//現在のエピソードから次のエピソードを取得する
		for(int i = 0; i < _mapCell.Length; i++){

			MapCells[i].CellData = _mapCell[i];

            Debug.Log("セットセルデータしてる");

			// A cell is released by any of three conditions: it is episode "1", has_episode is
			// "1", or it follows the current episode. Nothing here resets IsRelease to false.
			if(_mapCell [i].episode_id.Equals ("1")) {
				MapCells [i].IsRelease = true;
			}

			if(_mapCell[i].is_read.Equals("1")){
				cellcount++;
			}

			if(_mapCell[i].has_episode.Equals("1")){
				MapCells[i].IsRelease = true;
			}

			if(_mapCell[i].episode_id.Equals(UserStatusManager.Instance.GetCurrentEpisodeId())){
				NextId = _mapCell[i].next_episode_id;
			}

			if(NextId.Equals(_mapCell[i].episode_id)){
				MapCells[i].IsRelease = true;
				IsReadMap = true;
			}

			// Called for every cell, so the footer ends up with the last cell's name and title.
			FooterTitle.Init(_mapCell [i].episode_name + " " + _mapCell [i].episode_title);
			MapCells[i].Init();
		}
	}

	//ストーリーの移動
	public void LoadChapter(int requestChapter)
	{
		MiniLoadnig.SetActive(true);
		LoadingManager.Instance.ShowNetWorkLoading();
		// On failure the callback hides both loading indicators and shows the network error dialog.
		this.MapAPI.RequestInit((isSuccess,_map) => {
			// On success the map is stored globally and in keepmap before drawing, because paging
			// and the story list's locked-story search read those copies. The saved index lets
			// MainStory reopen this chapter.
			if(isSuccess == true) {
				Debug.Log (_map.ToString());
				DataManeger.Instance.map = _map;
				keepmap = _map;
				this.SetCellData(_map);
				this.Storys.SetStoryView(_map,requestChapter);
				PlayerPrefs.SetInt("mainchapter",requestChapter);
				MiniLoadnig.SetActive(false);
				LoadingManager.Instance.HideNetWorkLoading();

				SetMain();
				return;
			}
			MiniLoadnig.SetActive(false);
			LoadingManager.Instance.HideNetWorkLoading();
			PopupManager.Instance.ShowNetWorkErrDialog();
		});
	}

	//彼ストーリーのキャラチェンジ
	public void LoadCharaChapter()
	{
		MiniLoadnig.SetActive(true);
		LoadingManager.Instance.ShowNetWorkLoading();
		// Fetches the character DataManeger currently holds, which ChangeKare sets before calling
		// here.
		this.CharaMapAPI.RequestInit(DataManeger.Instance.GetStoryChara(),(isSuccess, _episode) => {
			if(isSuccess == true) {
				episodes = _episode;

				Debug.Log(episodes.ToString());

				//彼ストーリーを取得する
				this.SetCellData();
				SetKare();
				MiniLoadnig.SetActive(false);
				LoadingManager.Instance.HideNetWorkLoading();
				return;
			}
			MiniLoadnig.SetActive(false);
			LoadingManager.Instance.HideNetWorkLoading();
			PopupManager.Instance.ShowNetWorkErrDialog();
		});
	}

	private void SetCellData()
	{
		// Unlike SetCellData(Map), this overload only redraws the character list. The chapter is
		// the 1-based string DataManeger stores per character.
		KareStorys.SetKareStoryView(episodes,DataManeger.Instance.GetCharaCapter(DataManeger.Instance.GetStoryChara()));
	}

	//カレストーリー切替用メソッド
	public void ChangeKare(int chara_id)
	{
		DataManeger.Instance.SetCStoryChara(chara_id.ToString());
		this.LoadCharaChapter();
	}

	//章をスクロールする
	public void NextChapter()
	{
		// At the last index nothing moves and the to-be-continued popup fades in instead. Example:
		// with 3 chapters, requestChapter 2 shows the popup.
		if(requestChapter == keepmap.chapter.Length-1){

			UnityEngine.Debug.Log("最大チャプター");

			StartCoroutine (
				CommonPopupManager.Instance.DoLerpAlphaScale(ToBeContinuedPopup.GetComponent<CanvasGroup>(),0.0f,1.0f,1.0f,1.0f,0.2f,() => {
				})
			);

			return;
		}
		requestChapter++;
		// Persisted so MainStory restores this chapter on the next scene start.
		PlayerPrefs.SetInt("mainchapter",requestChapter);
		this.Storys.SetStoryView(keepmap,requestChapter);
	}

	public void PrevChapter()
	{
		if(requestChapter==0){
			return;
		}
		requestChapter--;
		PlayerPrefs.SetInt("mainchapter",requestChapter);

		this.Storys.SetStoryView(keepmap,requestChapter);
	}
	
	public void NextKareChapter()
	{
		// The per-character chapter is a 1-based string, so a value equal to the chara_chapter
		// count is the last chapter. Example: with 3 chapters, "2" becomes "3", and a further call
		// returns here.
		if(DataManeger.Instance.GetCharaCapter(DataManeger.Instance.GetStoryChara()).Equals(episodes.chara_chapter.Length.ToString())){
			return;
		}

		DataManeger.Instance.SetCharaCapter(DataManeger.Instance.GetStoryChara(),(int.Parse(DataManeger.Instance.GetCharaCapter(DataManeger.Instance.GetStoryChara()))+1).ToString());
		
		this.SetCellData();
	}

	public void PrevKareChapter()
	{
		// "1" is the first chapter in this 1-based numbering, so paging back stops there.
		if(DataManeger.Instance.GetCharaCapter(DataManeger.Instance.GetStoryChara()).Equals("1")){
			return;
		}

		DataManeger.Instance.SetCharaCapter(DataManeger.Instance.GetStoryChara(),(int.Parse(DataManeger.Instance.GetCharaCapter(DataManeger.Instance.GetStoryChara()))-1).ToString());

		this.SetCellData();
	}

	public void RevScene(){
		LoadingManager.Instance.LoadLevelAnime("Mypage");
	}

	public void SetMain()
	{
		MainButton.SetActive(true);
		KareButton.SetActive(false);
		MainWindow.SetActive(true);
		KareWindow.SetActive(false);
		KareList.SetActive(false);
	}

	public void ToChangeMain()
	{
		DataManeger.Instance.isMainStory = true;
		LoadingManager.Instance.PopUpStarRotateInOut((isFedeOuted) => {
			SetMain();
		});
	}

	public void SetKare()
	{
		MainButton.SetActive(false);
		KareButton.SetActive(true);
		MainWindow.SetActive(false);
		KareWindow.SetActive(true);
		KareList.SetActive(true);
	}

	public void ToChangeKare()
	{
		// The character-story branch shows only this alert; no character data is fetched here.
		PopupManager.Instance.ShowAlert("COMINGSOON…", "カレストーリーは準備中です","OK", (isSuccess) => {
		});
	}
	
	private void MainStory()
	{

		// GetInt returns 0 for a missing key, so a first visit opens chapter 0.
		requestChapter = PlayerPrefs.GetInt("mainchapter");
		this.LoadChapter(requestChapter);
		
		MasterLevel.SetLevelNumber (Me.Instance.getMasterLevel ());
		// The gauge shows progress within the current level. Example: level start 100, need 200
		// and current 150 give (150-100)/(200-100) = 0.5, so the gauge is half full and shows
		// "50%" after flooring.
		float max = float.Parse (Me.Instance.getNeedMasterPoint ()) - float.Parse(Me.Instance.getCurrentLevelStartMasterPoint ());
		float now = float.Parse (Me.Instance.getMasterPoint ()) - float.Parse (Me.Instance.getCurrentLevelStartMasterPoint ());
		float hogehoge = now / max;

		MasterGauge.GetComponent<Image> ().fillAmount = hogehoge;

		double ko = Math.Floor (hogehoge * 100f);

		MasterPercent.GetComponent<Text> ().text = ko.ToString() + "%";
	}
}
