using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives one main-story episode (and the prologue digest): fetches its lines, loads the
/// backgrounds, characters and voices they name, then advances one line per tap, with fades,
/// choices, the satori interlude and a running log, until no line follows. The card-story
/// counterpart is CardStoryController.
/// </summary>
public class StoryController : SingletonMonoBehaviour<StoryController> {

	const string SP_METHOD = "SP";
	const string SELECT_METHOD = "SELECT";
	const string SATORI_METHOD = "SATORI";

	/// <summary>
	/// Must be set before this scene loads (Map, My Page, DownLoad and Top set it); Start and the
	/// finish panel read it without checking for null.
	/// </summary>
	public static MapCell		episode;
	/// <summary>0 normal, 1 special, 2 the special's other side: picks the branch at an opening SP line.</summary>
	public static int			isSpecial;
	/// <summary>True for the first episode of a chapter: the title popup then shows chaptertitle too.</summary>
	public static bool			chapterflg = false;
	public static string		chaptertitle = string.Empty;
	/// <summary>The episode's number label, e.g. "第3話".</summary>
	public static string		storywasuu = string.Empty;
	/// <summary>False when the map did not show the chapter popup; set once the title popup closes.</summary>
	public static bool			chappopupflg = false;

	public Animator				ShakeAnim;
	public GameObject			TouchScreen;
	public Image				Background;
	[SerializeField]
	GameObject					MessageBalloon = null;
	public GameObject			Select;
	public GameObject			FadeIn;
	public GameObject			FadeOut;
	public GameObject			TobeContinued;
	public GameObject			ContImage;
	public Text					LogText;
	[SerializeField]
	GameObject					StoryNamePopup;
	[SerializeField]
	Text						Title;
	[SerializeField]
	GameObject					SatoriPopup;

	[SerializeField] StorySelectController		StorySelectController;
	[SerializeField] StoryUIController			UIController;
	[SerializeField] StoryBaloonController		BalloonController;
	[SerializeField] StoryEmotionController		StoryEmotionController;
	[SerializeField] StoryCharaAreaController	CharaController;
	[SerializeField] StoryAnimationController	AnimationManager;

	Dictionary<string, Sprite>		SpriteDict;
	Dictionary<string, AudioClip>	AudioClipDict;

	Api.TStoryAPI				tStoryAPI;
	[SerializeField] StoryAssetsDownloader		AssetsDownloader;
	Storys						CurrentStorys;

	/// <summary>Set by the balloon while a line is typing; a tap then shows the whole line.</summary>
	public bool					_isReading = false;
	/// <summary>While true, taps are ignored (the satori interlude is open).</summary>
	public bool					block;
	/// <summary>Set to 1 by SatoriController when the player declines the satori interlude.</summary>
	public int					satflg;
	/// <summary>Set to 1 by SatoriController when the satori interlude has been read to its end.</summary>
	public int					satoriflgs;

	bool						isStoryDownLoad = false;
	bool						isAssetDownLoad = false;
	bool						isLoading = true;
	bool						isTitle = false;
	bool						Faded = false;
	bool						isFisrtTap = false;
	bool						isFinish = false;
	bool						isSelect = false;
	bool						is01Select = false;
	bool						is02Select = false;
	int							lineNumber = 0;
	int							selectNextlineNumber = 0;
	string						StoryText = string.Empty;
	string						still_file = string.Empty;

	protected override void Awake() {
		base.Awake();
		Debug.Log("<color=yellow>SPフラグ: " + isSpecial + "</color>");
		SpriteDict = new Dictionary<string, Sprite>();
		AudioClipDict = new Dictionary<string, AudioClip>();
		tStoryAPI = gameObject.AddComponent<Api.TStoryAPI>();
	}

	void Start() {
		// StorySelectController, shared by the story scenes, reaches this player through Instance,
		// which also makes one where no episode is set: it then plays nothing.
		if (episode == null) {
			return;
		}
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();

		if (!PlayerPrefs.HasKey("speed")) {
			PlayerPrefs.SetFloat("speed", 0.05f);
		}
		if (!PlayerPrefs.HasKey("vibration")) {
			PlayerPrefs.SetInt("vibration", 1);
		}

		FabricUtil.OnContentView("Story");
		FabricUtil.OnOpenStory();
		GetStoryData();
	}

	/// <summary>
	/// The prologue is the digest story: it plays until the finish panel writes DIGEST (the same
	/// test StoryFinishController makes to send the player to Top rather than Map).
	/// </summary>
	bool IsDigest() {
		return !PlayerPrefs.HasKey("DIGEST");
	}

	void GetStoryData() {
		Debug.Log("StoryController.GetStoryData episode_id: " + episode.episode_id + " digest: " + IsDigest());
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowProgress();
		Api.TStoryAPI.CallBack callback = (bool isSuccess, Storys _storys) => {
			if (isSuccess) {
				Debug.Log("STORY DATA COMPLATED!");
				CurrentStorys = _storys;
				isStoryDownLoad = true;
				UIController.HiddenUI();
				AssetsDownloader.DownloadStart(CurrentStorys);
			} else {
				// isStoryDownLoad stays false, so the story never starts behind the dialog.
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		};
		if (IsDigest()) {
			tStoryAPI.RequestDigest(episode.episode_id, callback);
		} else {
			tStoryAPI.RequestAll(episode.episode_id, callback);
		}
	}

	public void AddSpriteDict(string key, Sprite value) {
		SpriteDict[key] = value;
	}

	public void AddAudioClipDict(string key, AudioClip value) {
		AudioClipDict[key] = value;
	}

	/// <summary>Called by the downloader once every asset of the lines is in.</summary>
	public void AssetsDownloadFinished() {
		isAssetDownLoad = true;
	}

	/// <summary>
	/// Called by the finish panel: frees the sprites and clips of the episode.
	/// </summary>
	public void ClearAllDict() {
		SpriteDict.Clear();
		AudioClipDict.Clear();
	}

	/// <summary>
	/// The character area asks for each portrait by its file name; the three "empty" markers come
	/// from the marker sprites.
	/// </summary>
	public Sprite GetCharaDict(string key) {
		if (SpriteDict.ContainsKey(key)) return SpriteDict[key];
		return null;
	}

	void Update() {
		if (isStoryDownLoad && isAssetDownLoad) {
			if (isLoading) {
				isLoading = false;
				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
				StartCoroutine("StartStory");
			}

			// While no text is typing, the balloon and the end icon are reasserted every frame.
			if (!_isReading && !isTitle && !isSelect && !block) {
				BalloonController.SetAcviveRenderingEndIcon(true);
				MessageBalloon.SetActive(true);
			}
		}

		// The satori interlude ends either way: read to its end (satoriflgs) or declined (satflg,
		// whose handler already lifts the block); the satori line itself then plays.
		if (satoriflgs == 1 || satflg == 1) {
			block = false;
			satoriflgs = 0;
			satflg = 0;
			MessageBalloon.SetActive(StringUtil.isNotNullOrNotEmpty(StoryText));
			PlayLine();
		}
	}

	/// <summary>
	/// Places the first line, then shows the title popup; the next tap closes it and shows the
	/// first message.
	/// </summary>
	IEnumerator StartStory() {
		BranchSpStory();
		SetSprites();
		SingletonMonoBehaviour<BgmPlayer>.Instance.StopBgm();
		SingletonMonoBehaviour<LoadingManager>.Instance.HideProgress();
		FadeIn.SetActive(true);

		yield return new WaitForSeconds(0.5f);

		PopupStoryTitle();
	}

	void PopupStoryTitle() {
		isTitle = true;
		StoryNamePopup.SetActive(true);
		string title = storywasuu + " " + episode.episode_title + "\n" + episode.episode_name;
		if (chapterflg) {
			title = chaptertitle + "\n" + title;
		}
		Title.text = title.Trim();
		Debug.Log("ストーリータイトル " + Title.text);
	}

	void CloseStoryTitle() {
		isTitle = false;
		StoryNamePopup.SetActive(false);
		chapterflg = false;
		chappopupflg = true;
		Debug.Log("ストーリータイトルクローズ");
	}

	/// <summary>
	/// A first line with method "SP" is a switch: isSpecial &gt; 0 takes select_1_next, otherwise
	/// select_2_next. If the id is not found, line 0 is used.
	/// </summary>
	void BranchSpStory() {
		int branchNo = 0;
		if (CurrentStorys.story[0].method.Equals(SP_METHOD)) {
			string branchNumText = isSpecial > 0 ? CurrentStorys.story[0].select_1_next : CurrentStorys.story[0].select_2_next;
			Debug.Log((isSpecial > 0 ? "SPストーリーへ" : "通常ストーリーへ") + branchNumText);
			branchNo = FindLine(branchNumText, 0);
		}
		lineNumber = branchNo;
	}

	/// <summary>Index of the line whose story_id is id; the last match wins, as in the siblings.</summary>
	int FindLine(string id, int notFound) {
		int found = notFound;
		for (int i = 0; i < CurrentStorys.story.Length; i++) {
			if (CurrentStorys.story[i].story_id.Equals(id)) {
				found = i;
			}
		}
		return found;
	}

	/// <summary>
	/// The player's tap (the TouchScreen button): closes the title popup, finishes the episode,
	/// shows the next line, or, while a line is typing, shows all of it at once.
	/// </summary>
	public void tappedScreen() {
		if (block) {
			return;
		}
		Debug.Log("タップしました _isReading :: " + _isReading);
		if (!isStoryDownLoad || !isAssetDownLoad || isSelect) {
			return;
		}
		if (isTitle) {
			CloseStoryTitle();
			ShowNextLine();
			return;
		}
		if (!_isReading) {
			if (isFinish) {
				BalloonController.SetAcviveRenderingEndIcon(false);
				MessageBalloon.SetActive(false);
				isStoryDownLoad = false;
				Debug.Log("still_file: " + still_file);
				SingletonMonoBehaviour<StoryPopupController>.Instance.ShowStoryFinish(episode.episode_id, still_file);
			} else {
				// Every other fade line hands over to the coroutine, which advances and re-enters.
				if (Faded) {
					Faded = false;
				} else if (CurrentStorys.story[lineNumber].fade.Equals("1") && isFisrtTap) {
					StartCoroutine("InactiveTouchScreen");
					return;
				}
				ShowNextLine();
			}
		} else {
			Debug.Log("テキスト表示中");
			BalloonController.SetAcviveRenderingEndIcon(true);
			BalloonController.MessageRenderingStop();
			SaveStoryCount();
			BalloonController.MessageAllRendering(StoryText);
			_isReading = false;
		}
	}

	/// <summary>
	/// Moves to the next line and plays it: balloon, emotion, shake, vibration, BGM, voice, log,
	/// then either the choice, the satori interlude or the typed message.
	/// </summary>
	void ShowNextLine() {
		GoToReading();
		TStory line = CurrentStorys.story[lineNumber];

		BalloonController.SettingBalloon(line.story_balloon_id);
		StoryEmotionController.SettingEmotion(line);

		if (line.shake.Equals("1")) {
			ShakeAnim.SetTrigger("Shake");
		}
		if (line.vibration.Equals("1")) {
			Vibration();
		}
		if (StringUtil.isNotNullOrNotEmpty(line.bgm)) {
			SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMStory(line.bgm.Trim());
		} else {
			SingletonMonoBehaviour<BgmPlayer>.Instance.StopBgm();
		}
		if (StringUtil.isNotNullOrNotEmpty(line.voice)) {
			// A voice with no loaded clip is skipped, and the voice already playing keeps going.
			if (AudioClipDict.ContainsKey(line.voice)) {
				BalloonController.SetAcviveVoiceSoundIcon(true);
				VoicePlayer.instance.PlayVoice(AudioClipDict[line.voice]);
			}
		} else {
			VoicePlayer.instance.StopVoice();
			BalloonController.SetAcviveVoiceSoundIcon(false);
		}

		UIController.OnClickFullScreen();

		BalloonController.SetAcviveRenderingEndIcon(false);
		StoryText = BalloonController.doHyphenationJpn(StringUtil.changeForMyName(line.message));
		MessageBalloon.SetActive(StringUtil.isNotNullOrNotEmpty(StoryText));

		AddLog(line);

		if (line.method.Equals(SELECT_METHOD)) {
			StartSelect();
		} else if (line.method.Equals(SATORI_METHOD) && episode.has_satori == "1") {
			StartSatori();
		} else {
			PlayLine();
		}
	}

	void PlayLine() {
		BalloonController.setNameLable(CurrentStorys.story[lineNumber].name);
		SetSprites();
		BalloonController.MessageReading(StoryText);
	}

	void AddLog(TStory line) {
		LogText.text = LogText.text + "\n\n";
		if (StringUtil.isNotNullOrNotEmpty(line.name)) {
			LogText.text = LogText.text + line.name.Replace("【私】", SingletonMonoBehaviour<Me>.Instance.getFirstName()) + "\n";
		}
		LogText.text = LogText.text + StringUtil.changeForMyName(line.message);
	}

	/// <summary>
	/// story_cnt keeps the highest line id read so far; StartSelect compares against it to tell a
	/// new choice from one already made.
	/// </summary>
	void SaveStoryCount() {
		int storyId = int.Parse(CurrentStorys.story[lineNumber].story_id);
		if (storyId > PlayerPrefs.GetInt("story_cnt")) {
			PlayerPrefs.SetInt("story_cnt", storyId);
			Debug.Log("STORY_ID : " + storyId);
		}
	}

	/// <summary>
	/// The first call only sets isFisrtTap, so the opening line is shown before any move. The
	/// episode ends when the new line's own next id matches no line.
	/// </summary>
	void GoToReading() {
		if (isFisrtTap) {
			lineNumber = FindLine(CurrentStorys.story[lineNumber].next_story_id, 0);
			isFinish = FindLine(CurrentStorys.story[lineNumber].next_story_id, -1) < 0;
			if (Faded) {
				isFinish = false;
			}
		} else {
			isFisrtTap = true;
		}
	}

	/// <summary>
	/// A choice past story_cnt is new and shows the two buttons; one already passed replays the
	/// saved "selected" branch without asking.
	/// </summary>
	void StartSelect() {
		TStory line = CurrentStorys.story[lineNumber];
		if (int.Parse(line.story_id) > PlayerPrefs.GetInt("story_cnt")) {
			isSelect = true;
			Select.SetActive(true);
			MessageBalloon.SetActive(false);
			StorySelectController.SetTextSelect01(line.select_1);
			StorySelectController.SetTextSelect02(line.select_2);
		} else {
			if (PlayerPrefs.GetInt("selected") == 1) {
				selectNextlineNumber = int.Parse(line.select_1_next);
			} else if (PlayerPrefs.GetInt("selected") == 2) {
				selectNextlineNumber = int.Parse(line.select_2_next);
			}
			isSelect = false;
			JumpToBranch();
		}
	}

	/// <summary>
	/// Opens the satori offer; SatoriController lifts the block when it is declined or read.
	/// </summary>
	void StartSatori() {
		block = true;
		satflg = 0;
		satoriflgs = 0;
		MessageBalloon.SetActive(false);
		SatoriPopup.SetActive(true);
	}

	void SetSprites() {
		TStory line = CurrentStorys.story[lineNumber];
		SetBackGround(line.background);
		CharaController.SetCharaSprites(line);
		AnimationManager.PlayAnimation(line);
	}

	/// <summary>
	/// A name holding "01_" to "05_" is a still: it is passed to the finish panel without its
	/// extension (the last such background wins).
	/// </summary>
	void SetBackGround(string fileName) {
		if (!StringUtil.isNotNullOrNotEmpty(fileName)) {
			return;
		}
		if (fileName.IndexOf("01_") >= 0 || fileName.IndexOf("02_") >= 0 || fileName.IndexOf("03_") >= 0
			|| fileName.IndexOf("04_") >= 0 || fileName.IndexOf("05_") >= 0) {
			still_file = fileName.Replace(".jpg", string.Empty).Replace(".png", string.Empty);
		}
		if (SpriteDict.ContainsKey(fileName)) {
			Background.name = fileName;
			Background.sprite = SpriteDict[fileName];
		}
	}

	/// <summary>
	/// Touch stays off while the screen fades out, the next line's sprites are placed, and it fades
	/// back in; then the tap is replayed.
	/// </summary>
	IEnumerator InactiveTouchScreen() {
		TouchScreen.SetActive(false);
		FadeOut.SetActive(true);
		Faded = true;
		UIController.HiddenUI();

		GoToReading();
		yield return new WaitForSeconds(0.8f);
		SetSprites();
		yield return new WaitForSeconds(0.7f);
		FadeOut.SetActive(false);
		FadeIn.SetActive(true);
		yield return new WaitForSeconds(0.75f);
		FadeIn.SetActive(false);
		// Steps back to the line before, so the replayed tap's GoToReading lands on this one again.
		lineNumber = PreviousLine(lineNumber);
		tappedScreen();
		yield return new WaitForSeconds(0.25f);
		TouchScreen.SetActive(true);
	}

	/// <summary>Index of a line whose next id is the given line's id (the given line if none).</summary>
	int PreviousLine(int index) {
		for (int i = 0; i < CurrentStorys.story.Length; i++) {
			if (CurrentStorys.story[i].next_story_id.Equals(CurrentStorys.story[index].story_id)) {
				return i;
			}
		}
		return index;
	}

	/// <summary>
	/// Points are added only on the first read; a reread only records the choice for the replay.
	/// </summary>
	void SelectDecision() {
		if (episode.is_read.Equals("0")) {
			if (is01Select) {
				SingletonMonoBehaviour<UserStatusManager>.Instance.AddPoint(int.Parse(episode.select1_reward));
			} else if (is02Select) {
				SingletonMonoBehaviour<UserStatusManager>.Instance.AddPoint(int.Parse(episode.select2_reward));
			}
		}
		PlayerPrefs.SetInt("selected", is01Select ? 1 : 2);

		is01Select = false;
		is02Select = false;
		Select.SetActive(false);
		MessageBalloon.SetActive(true);
		BalloonController.MessageReset();

		isSelect = false;
		JumpToBranch();
	}

	/// <summary>
	/// Plays the first line of the chosen branch (selectNextlineNumber); the episode ends after it
	/// when its next id matches no line.
	/// </summary>
	void JumpToBranch() {
		_isReading = false;
		lineNumber = FindLine(string.Empty + selectNextlineNumber, 0);

		TStory line = CurrentStorys.story[lineNumber];
		StoryText = BalloonController.doHyphenationJpn(StringUtil.changeForMyName(line.message));
		MessageBalloon.SetActive(StringUtil.isNotNullOrNotEmpty(StoryText));
		AddLog(line);
		SaveStoryCount();
		isFinish = FindLine(line.next_story_id, -1) < 0;
		PlayLine();
	}

	/// <summary>Picks option 1 (StorySelectController's first button); a second tap leaves it as is.</summary>
	public void SelectStory01() {
		if (is02Select || (!is01Select && !is02Select)) {
			selectNextlineNumber = int.Parse(CurrentStorys.story[lineNumber].select_1_next);
			is01Select = true;
			is02Select = false;
		}
	}

	public void SelectStory02() {
		if (is01Select || (!is01Select && !is02Select)) {
			selectNextlineNumber = int.Parse(CurrentStorys.story[lineNumber].select_2_next);
			is01Select = false;
			is02Select = true;
		}
	}

	/// <summary>The decision button: takes the chosen branch once one option has been picked.</summary>
	public void SelectDecisionCheck() {
		if (is01Select || is02Select) {
			SelectDecision();
		}
	}

	void Vibration() {
		// A missing key counts as on (1), matching the default written in Start.
		if (PlayerPrefs.GetInt("vibration", 1) == 1) {
			Debug.Log("VIBRATION!!!");
			Handheld.Vibrate();
		}
	}
}
