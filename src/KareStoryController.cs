using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Api;

/// <summary>
/// Drives one character ("kare") episode of the KareStory scene: fetches its lines
/// (t_chara_story.php), loads what they name, then advances one line per tap, following next and
/// select ids, until no line follows; the finish is KareStoryFinishController. The CharaStory
/// scene's counterpart is CharaEpisodeController.
/// </summary>
public class KareStoryController : SingletonMonoBehaviour<KareStoryController> {

	const string SP_METHOD = "SP";
	const string SELECT_METHOD = "SELECT";

	/// <summary>
	/// Set by the map (StoryScrollContetController.LoadKareStory) before this scene loads;
	/// the finish panel clears it.
	/// </summary>
	public static TCharaEpisode	episode;
	/// <summary>Above 0 picks the special branch at an opening SP line.</summary>
	public static int			isSpecial;

	public Animator				ShakeAnim;
	public GameObject			TouchScreen;
	public Image				Background;
	[SerializeField]
	GameObject					MessageBalloon;
	public GameObject			Select;
	public GameObject			FadeIn;
	public GameObject			FadeOut;
	public Text					LogText;

	[SerializeField] StorySelectController			StorySelectController;
	[SerializeField] StoryUIController				UIController;
	[SerializeField] CharaStoryBaloonController		BalloonController;
	[SerializeField] CharaStoryCharaAreaController	CharaController;
	[SerializeField] StoryAssetsDownloader			AssetsDownloader;

	Dictionary<string, Sprite>		SpriteDict;
	Dictionary<string, AudioClip>	AudioClipDict;

	TCharaStoryAPI				tCharaStoryAPI;
	CharaStory					CurrentStorys;

	bool						_isReading = false;
	bool						isStoryDownLoad = false;
	bool						isAssetDownLoad = false;
	bool						isLoading = true;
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

	/// <summary>Set by the balloon while a line is typing.</summary>
	public bool IsReading {
		set { _isReading = value; }
	}

	protected override void Awake() {
		base.Awake();
		Debug.Log("<color=yellow>SPフラグ: " + isSpecial + "</color>");
		SpriteDict = new Dictionary<string, Sprite>();
		AudioClipDict = new Dictionary<string, AudioClip>();
		tCharaStoryAPI = gameObject.AddComponent<TCharaStoryAPI>();
	}

	void Start() {
		// Made with no kare episode set (e.g. through Instance), it plays nothing.
		if (episode == null) {
			return;
		}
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

	void GetStoryData() {
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowProgress();
		tCharaStoryAPI.RequestAll(episode.chara_episode_id, (isSuccess, _storys) => {
			if (isSuccess) {
				Debug.Log("KARE STORY DATA COMPLATED!");
				CurrentStorys = _storys;
				isStoryDownLoad = true;
				UIController.HiddenUI();
				AssetsDownloader.DownloadStart(CurrentStorys);
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		});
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

	/// <summary>Called by the finish panel: frees the sprites and clips of the episode.</summary>
	public void ClearAllDict() {
		SpriteDict.Clear();
		AudioClipDict.Clear();
	}

	/// <summary>Backgrounds, portraits and the "empty" markers, by file name.</summary>
	public Sprite GetSpriteDict(string key) {
		if (SpriteDict.ContainsKey(key)) {
			return SpriteDict[key];
		}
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
			if (!_isReading && !isSelect) {
				BalloonController.SetAcviveRenderingEndIcon(true);
				MessageBalloon.SetActive(true);
			}
		}
	}

	/// <summary>Places the opening line and shows it.</summary>
	IEnumerator StartStory() {
		BalloonController.SettingBalloon(CurrentStorys.story[lineNumber].story_balloon_id);
		BranchSpStory();
		SetSprites();
		SingletonMonoBehaviour<BgmPlayer>.Instance.StopBgm();
		SingletonMonoBehaviour<LoadingManager>.Instance.HideProgress();
		FadeIn.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		// The first tap only sets isFisrtTap, so the opening line itself is shown.
		tappedScreen();
	}

	void BranchSpStory() {
		int next = 0;
		if (CurrentStorys.story[0].method.Equals(SP_METHOD)) {
			string nextLineNum = isSpecial > 0 ? CurrentStorys.story[0].select_1_next : CurrentStorys.story[0].select_2_next;
			next = FindLine(nextLineNum, 0);
		}
		lineNumber = next;
	}

	/// <summary>Index of the line whose chara_story_id is id; the last match wins.</summary>
	int FindLine(string id, int notFound) {
		int found = notFound;
		for (int i = 0; i < CurrentStorys.story.Length; i++) {
			if (CurrentStorys.story[i].chara_story_id.Equals(id)) {
				found = i;
			}
		}
		return found;
	}

	/// <summary>
	/// The player's tap (the TouchScreen button): finishes the episode, shows the next line, or,
	/// while a line is typing, shows all of it at once.
	/// </summary>
	public void tappedScreen() {
		if (!isStoryDownLoad || !isAssetDownLoad || isSelect) {
			return;
		}
		if (!_isReading) {
			if (isFinish) {
				BalloonController.SetAcviveRenderingEndIcon(false);
				MessageBalloon.SetActive(false);
				isStoryDownLoad = false;
				SingletonMonoBehaviour<KareStoryPopupController>.Instance.ShowStoryFinish(episode.chara_episode_id, still_file);
				return;
			}
			if (Faded) {
				Faded = false;
			} else if (CurrentStorys.story[lineNumber].fade.Equals("1") && isFisrtTap) {
				StartCoroutine("InactiveTouchScreen");
				return;
			}
			ShowNextLine();
		} else {
			BalloonController.SetAcviveRenderingEndIcon(true);
			BalloonController.MessageRenderingStop();
			SaveStoryCount();
			BalloonController.MessageAllRendering(StoryText);
			_isReading = false;
		}
	}

	void ShowNextLine() {
		GoToReading();
		TCharaStory line = CurrentStorys.story[lineNumber];
		BalloonController.SettingBalloon(line.story_balloon_id);

		if (line.shake.Equals("1")) {
			ShakeAnim.SetTrigger("Shake");
		}
		if (line.vibration.Equals("1") && PlayerPrefs.GetInt("vibration", 1) == 1) {
			Handheld.Vibrate();
		}
		if (StringUtil.isNotNullOrNotEmpty(line.bgm)) {
			SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMStory(line.bgm.Trim());
		} else {
			SingletonMonoBehaviour<BgmPlayer>.Instance.StopBgm();
		}
		if (StringUtil.isNotNullOrNotEmpty(line.voice)) {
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
		} else {
			PlayLine();
		}
	}

	void PlayLine() {
		BalloonController.setNameLable(CurrentStorys.story[lineNumber].name);
		SetSprites();
		BalloonController.MessageReading(StoryText);
	}

	void AddLog(TCharaStory line) {
		LogText.text = LogText.text + "\n\n";
		if (StringUtil.isNotNullOrNotEmpty(line.name)) {
			LogText.text = LogText.text + line.name.Replace("【私】", SingletonMonoBehaviour<Me>.Instance.getFirstName()) + "\n";
		}
		LogText.text = LogText.text + StringUtil.changeForMyName(line.message);
	}

	void SaveStoryCount() {
		int storyId = int.Parse(CurrentStorys.story[lineNumber].chara_story_id);
		if (storyId > PlayerPrefs.GetInt("story_cnt")) {
			PlayerPrefs.SetInt("story_cnt", storyId);
		}
	}

	void GoToReading() {
		if (isFisrtTap) {
			lineNumber = FindLine(CurrentStorys.story[lineNumber].next_chara_story_id, 0);
			isFinish = FindLine(CurrentStorys.story[lineNumber].next_chara_story_id, -1) < 0;
			if (Faded) {
				isFinish = false;
			}
		} else {
			isFisrtTap = true;
		}
	}

	/// <summary>
	/// A choice past story_cnt is new and shows the two buttons; one already passed replays the
	/// saved "selected" branch.
	/// </summary>
	void StartSelect() {
		TCharaStory line = CurrentStorys.story[lineNumber];
		if (int.Parse(line.chara_story_id) > PlayerPrefs.GetInt("story_cnt")) {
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
			JumpToBranch();
		}
	}

	void JumpToBranch() {
		isSelect = false;
		_isReading = false;
		lineNumber = FindLine(string.Empty + selectNextlineNumber, 0);
		TCharaStory line = CurrentStorys.story[lineNumber];
		StoryText = BalloonController.doHyphenationJpn(StringUtil.changeForMyName(line.message));
		MessageBalloon.SetActive(StringUtil.isNotNullOrNotEmpty(StoryText));
		AddLog(line);
		SaveStoryCount();
		isFinish = FindLine(line.next_chara_story_id, -1) < 0;
		PlayLine();
	}

	void SetSprites() {
		TCharaStory line = CurrentStorys.story[lineNumber];
		if (StringUtil.isNotNullOrNotEmpty(line.background)) {
			string fileName = line.background;
			if (fileName.IndexOf("01_") >= 0 || fileName.IndexOf("02_") >= 0 || fileName.IndexOf("03_") >= 0
				|| fileName.IndexOf("04_") >= 0 || fileName.IndexOf("05_") >= 0) {
				still_file = fileName.Replace(".jpg", string.Empty).Replace(".png", string.Empty);
			}
			if (SpriteDict.ContainsKey(fileName)) {
				Background.name = fileName;
				Background.sprite = SpriteDict[fileName];
			}
		}
		CharaController.SetCharaSprites(line);
	}

	IEnumerator InactiveTouchScreen() {
		TouchScreen.SetActive(false);
		FadeOut.SetActive(true);
		Faded = true;
		UIController.HiddenUI();
		GoToReading();
		yield return new WaitForSeconds(0.75f);
		SetSprites();
		FadeOut.SetActive(false);
		FadeIn.SetActive(true);
		yield return new WaitForSeconds(0.75f);
		// Steps back to the line before, so the replayed tap's GoToReading lands on this one again.
		lineNumber = PreviousLine(lineNumber);
		tappedScreen();
		yield return new WaitForSeconds(0.25f);
		TouchScreen.SetActive(true);
	}

	int PreviousLine(int index) {
		for (int i = 0; i < CurrentStorys.story.Length; i++) {
			if (CurrentStorys.story[i].next_chara_story_id.Equals(CurrentStorys.story[index].chara_story_id)) {
				return i;
			}
		}
		return index;
	}

	/// <summary>
	/// A kare episode carries no choice rewards: the choice is recorded for the replay and the
	/// finish panel.
	/// </summary>
	void SelectDecision() {
		PlayerPrefs.SetInt("selected", is01Select ? 1 : 2);
		is01Select = false;
		is02Select = false;
		Select.SetActive(false);
		MessageBalloon.SetActive(true);
		BalloonController.MessageReset();
		JumpToBranch();
	}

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

	public void SelectDecisionCheck() {
		if (is01Select || is02Select) {
			SelectDecision();
		}
	}
}
