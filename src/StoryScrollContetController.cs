/*
 * One entry in the story list, set up either for a main-story cell by StoryInit or for a character
 * episode by KareStoryInit, which sets selectstoryflg to 1. Setup chooses the lock, gray, read and
 * new markers, and sets grayflg to 1 when the entry may be opened. SelectStory is the tap handler.
 * It checks level, tutorial and can_read, then shows the matching popup or alert or hands off to
 * LoadStory or LoadKareStory. Those two pass the episode to the story scenes through static fields
 * before loading them.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryScrollContetController : MonoBehaviour {
	[SerializeField] private GameObject StoryTitle;
	[SerializeField] private GameObject StoryNo;
	[SerializeField] private GameObject SaroriIcon;
	[SerializeField] private GameObject StillIcon;
	[SerializeField] private GameObject VoiceIcon;
	[SerializeField] private GameObject Readed;
	[SerializeField] private GameObject Gray;
	[SerializeField] private GameObject LevelText;
	public GameObject New;
	public GameObject ReadButton;
	public GameObject Lock;
	private TCharaEpisode episodes;
	private MapCell celldata;
	private int grayflg;
	private string chapterpopupflg;
	private string chapter_no;
	private string chapter_title;
	private int selectstoryflg = 0;
	private string storywa;
	private bool laststory;


	public int storyId;

	public void TappedStill()
	{
		FindObjectOfType<MapSceneController>().ShowStillThumPopup(this.celldata.episode_id,this.celldata.outline);
	}

	public void StoryInit(MapCell mapcell,int storyno,bool lastchapterstory)
	{
		this.laststory = lastchapterstory;

		this.storyId = storyno;

		this.selectstoryflg = 0;
		this.celldata = mapcell;
		// The level test further down overrides this block. A cell whose lovers_level is within
		// the master level loses Lock and Gray, gets New if unread, and is openable (grayflg 1)
		// even when can_read is not "1".
		if(this.celldata.can_read.Equals("1")){
			this.gameObject.GetComponent<Button>().interactable = true;
			if(mapcell.is_read == "1"){
				this.Readed.SetActive(true);
			}else{
				if(int.Parse(mapcell.lovers_level) <= int.Parse(Me.Instance.masterLevel) ){
					this.ReadButton.SetActive(true);
				}
				this.Lock.SetActive(true);
				this.Gray.SetActive(true);
			}
		}else{
			this.Lock.SetActive(true);
			this.Gray.SetActive(true);
		}

		this.StoryTitle.GetComponent<Text>().text = mapcell.episode_title;
		// storyno is 1-based; StoryScrollViewController passes index + 1.
		this.StoryNo.GetComponent<Text>().text = "第" + storyno.ToString() + "話";
		this.storywa ="第" + storyno.ToString() + "話";

		this.chapterpopupflg = mapcell.chapter_list;
		//chapter_noだけ、int化する必要あり
		this.chapter_no = mapcell.chapter;
		this.chapter_title = mapcell.episode_name;

		if(mapcell.has_satori == "1"){
			this.SaroriIcon.SetActive(true);
		}
		if(mapcell.is_steel == 1){
			this.StillIcon.SetActive(true);
		}
		if(mapcell.is_voice == 1){
			this.VoiceIcon.SetActive(true);
		}

		if(int.Parse(mapcell.lovers_level) <= int.Parse(Me.Instance.masterLevel) ){
			this.Gray.SetActive(false);
			this.Lock.SetActive(false);
			if(mapcell.is_read != "1"){
				New.SetActive (true);
			}
			this.grayflg = 1;
		}

		LevelText.GetComponent<Text> ().text = mapcell.lovers_level;
	}

	public void LoadStory(MapCell mapCell, bool isSp = false)
	{

		//チャプタークリア画面なら章進める
		if (laststory && MapSceneController.requestChapter != 11) {
			MapSceneController.requestChapter++;
			PlayerPrefs.SetInt ("mainchapter", MapSceneController.requestChapter);
		}

		//最初の話の場合にフラグを渡す
		if(storyId-1 == 0)
		{
			StoryController.chapterflg = true;
			StoryController.chaptertitle = mapCell.episode_name;
		}

		if(isSp)
		{
			StoryController.isSpecial = int.Parse(mapCell.is_special);
		}else
		{
			StoryController.isSpecial = 0;
		}

		StoryController.episode = mapCell;
		StoryController.storywasuu = this.storywa;


		Debug.Log(chapterpopupflg);
		// When chapter_list is "1" the chapter popup is shown instead of loading the Story scene
		// here.
		if(chapterpopupflg.Equals("1")){
			Debug.Log("チャプターのポップアップフラグ");
			//章の初めの部分
			MapPopupController.Instance.PopupChapter(this.chapter_no,this.chapter_title);
		}else{
			//章の初めの部分
			StoryController.chappopupflg = false;
			LoadingManager.Instance.LoadLevelAnime("Story");
		}
	}

	public void LoadKareStory(TCharaEpisode episodes, bool isSp = false)
	{
		KareStoryController.isSpecial = 0;
		KareStoryController.episode = episodes;
		LoadingManager.Instance.LoadLevelAnime("KareStory");
	}

	//タグ厳選場面
	public void TutoSelectStory()
	{
		this.LoadStory(celldata);
	}

	public void SelectStory()
	{
		//ここで表示されているストーリが読めるか判断する。
		//チュートリアルが終わっていない場合は読めないはずなので、チュートリアルが終わっているかをまず確認する。
		if(selectstoryflg == 0 && Me.Instance.getIsTutoFinish().Equals("1"))
		{
			if(int.Parse(Me.Instance.getMasterLevel()) < int.Parse(celldata.lovers_level))
			{

				//第1章の、条件対象の最小ストーリーh着き
				//ストーリーを全部ぶん回す
				string str = string.Empty;
				// Finds the first cell, in chapter then story order, whose lovers_level exceeds
				// the player's level. Example: at level 5 with cell levels 1, 3, 6 and 8, the
				// level-6 cell gets the need-level popup and the level-8 cell gets the
				// read-previous alert.
				for(int chapterIndex = 0; chapterIndex < DataManeger.Instance.map.chapter.Length;chapterIndex++)
				{
					for(int storyIndex = 0; storyIndex < DataManeger.Instance.map.chapter[chapterIndex].map_cell.Length; storyIndex++)
					{
						if(int.Parse(DataManeger.Instance.map.chapter[chapterIndex].map_cell[storyIndex].lovers_level) > int.Parse(Me.Instance.getMasterLevel()))
						{
							str = DataManeger.Instance.map.chapter[chapterIndex].map_cell[storyIndex].episode_id;
							break;
						}
					}
					if(!str.Equals(string.Empty))
					{
						break;
					}
				}
				Debug.Log("######## :: first_lock_episode_id :: "+str);
				Debug.Log("######## :: celldata.episode_id :: "+celldata.episode_id);
				//ストーリーのidと、対象ストーリーのidがいっしょだったら
				if(str.Equals(celldata.episode_id))
				{
					FindObjectOfType<MapSceneController>().ShowNoLvGoMagicPopup(this.celldata);
				}else
				{
					PopupManager.Instance.ShowAlert("まだ読めないよ", "前のお話を読むと解放されるよ！","OK", (isSuccess) => {
					});
				}
				return;
			}
			if(!celldata.can_read.Equals("1"))
			{
				PopupManager.Instance.ShowAlert("まだ読めないよ", "前のお話を読むと解放されるよ！","OK", (isSuccess) => {
				});
				return;
			}
		}

		// A main entry opens only if setup marked it openable; with grayflg 0 the tap ends here.
		if(grayflg == 1 && selectstoryflg == 0)
		{
			this.LoadStory(celldata);
			return;
		}

		if(this.selectstoryflg == 1)
		{
			if(!episodes.can_read.Equals("1"))
			{
				PopupManager.Instance.ShowAlert("まだ読めないよ", "前のお話を読むと解放されるよ！","OK", (isSuccess) => {
				});
				return;
			}
		}

		// A character entry opens only if KareStoryInit saw can_read "1".
		if(this.grayflg == 1 && this.selectstoryflg == 1)
		{
			this.LoadKareStory(this.episodes);
			return;
		}
	}

	public void KareStoryInit(int index,TCharaEpisode episode)
	{
		UnityEngine.Debug.Log("彼ストーリーコンテンツきてる");

		this.selectstoryflg = 1;
		episodes = episode;
		this.chapter_title = this.episodes.episode_title;

		StoryTitle.GetComponent<Text>().text = this.episodes.episode_title;
		StoryNo.GetComponent<Text>().text = "第" + index + "話";
		if(this.episodes.is_read == "1"){
			this.Readed.SetActive(true);
			this.Lock.SetActive(false);
		}

		// can_read values other than "0" or "1" leave grayflg unchanged.
		if(this.episodes.can_read == "0"){
			this.Gray.SetActive(true);
			this.Lock.SetActive(true);
			this.grayflg = 0;
		}

		if(this.episodes.can_read == "1") {
			this.Gray.SetActive(false);
			this.Lock.SetActive(false);
			this.grayflg = 1;
		}
	}
}
