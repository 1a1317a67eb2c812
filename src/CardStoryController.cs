/*
 * Runs a card story episode scene. Start requests the story lines for the static episode and
 * passes them to the asset downloader, and Update starts StartStory once the story data and the
 * assets are both ready. Each tap goes through tappedScreen, which either shows the whole line
 * being typed or advances lineNumber through GoToReading and applies that line's balloon,
 * emotions, shake, vibration, BGM, voice, sprites and log text. SELECT lines hand over to a choice
 * panel, and SelectDecision jumps to the chosen card_story_id. Lines marked fade run
 * InactiveTouchScreen, and a line whose next id matches nothing ends the story on the next tap.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class CardStoryController : SingletonMonoBehaviour<CardStoryController> {
	public delegate void CallBackSatori(bool finish);

	/// <summary>
	/// Value of story[0].method that marks an episode with two possible start lines; BranchSpStory
	/// picks one by isSpecial.
	/// </summary>
	const string SP_METHOD = "SP";
	const string SATORI = "SATORI"; 

	public Animator				ShakeAnim;
	public GameObject			TouchScreen;
	public Image				Background;
	[SerializeField]
	GameObject					MessageBalloon = null;
	public GameObject			Select;
	public GameObject			FadeIn;
	public GameObject			FadeOut;
	public Text					LogText;
	/// <summary>
	/// Must be set before this scene starts, because Start calls GetStoryData, which reads
	/// episode.card_episode_id.
	/// </summary>
	public static TCardEpisode	episode;
	public static string		user_card_id;
	public static bool			chappopupflg = false; 
	public static bool			storynamepopupflg = false;
	[SerializeField]
	GameObject					StoryNamePopup;
	[SerializeField]
	GameObject					Title;
	/// <summary>
	/// Above zero, BranchSpStory starts at story[0].select_1_next; zero or below, it starts at
	/// select_2_next.
	/// </summary>
	public static int			isSpecial;

	/// <summary>
	/// Bundles keyed by the name of the sprite inside them; GetCharaDict and GetSpriteDict load a
	/// sprite with the same name as the key.
	/// </summary>
	public Dictionary<string, AssetBundle> CharaAssetes;
	Dictionary<string, Sprite>	SpriteDict;
	Dictionary<string, AudioClip>	AudioClipDict;

	Api.TCardStoryAPI			tCardStoryAPI;
	bool						_isAssetBundleDownloadFinish = false;
	public bool 					IsAssetBundleDownloadFinish {
		get{ return _isAssetBundleDownloadFinish;}
	}
	Text						progress;

	/// <summary>
	/// Set by InactiveTouchScreen. The next tappedScreen clears it instead of checking for a fade,
	/// and while it is set GoToReading keeps isFinish false.
	/// </summary>
	bool						Faded = false;
	/// <summary>
	/// Stays false until the first GoToReading, which only sets it; so the line chosen by
	/// BranchSpStory is shown before any advance.
	/// </summary>
	bool 						isFisrtTap = false;
	/// <summary>
	/// While true, a tap shows the whole current text at once instead of advancing; this class only
	/// ever clears it.
	/// </summary>
	public bool 				_isReading = false; 
	bool						isFinish = false;
	bool						isFade = false;
	bool 						isStoryDownLoad = false;
	bool						isSelect = false;
	bool 						is01Select = false;
	bool 						is02Select = false;
	/// <summary>
	/// Index into CurrentStorys.story, not a card_story_id; every jump converts an id to an index
	/// by a linear search.
	/// </summary>
	int 						lineNumber = 0;
	/// <summary>
	/// The card_story_id of the chosen branch as an int; it is matched against the ids as a decimal
	/// string.
	/// </summary>
	int 						selectNextlineNumber = 0;
	string						StoryText = "";

	[SerializeField] StorySelectController 		StorySelectController;
	[SerializeField] StoryUIController 			UIController;
	[SerializeField] CardStoryAssetsDownloader 	AssetsDownloader;
	[SerializeField] CardStoryBaloonController 	BalloonController;
	[SerializeField] StoryEmotionController		StoryEmotionController;
	[SerializeField] CardStoryCharaAreaController	CharaController; 
	[SerializeField] StoryAnimationController 	AnimationManager; 

	CardStory CurrentStorys;

	public int satflg;
	public int satoriflgs;
	public int keeolinenum;
	public bool block;
	/// <summary>
	/// Set to 1 by Update on any key or touch down; the title wait sets it back to 0.
	/// </summary>
	int touchno;

	/// <summary>
	/// The dictionaries are created here, before the downloader can call the Add methods.
	/// </summary>
	protected override void Awake () {
		base.Awake();
		Debug.Log("<color=yellow>SPフラグ: " + isSpecial + "</color>");
		SpriteDict = new Dictionary<string, Sprite>();
		CharaAssetes = new Dictionary<string, AssetBundle>();
		AudioClipDict = new Dictionary<string, AudioClip>();
		tCardStoryAPI = gameObject.AddComponent<Api.TCardStoryAPI>();
	}

	void Start() {
		
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading ();

		// Defaults are written only when a key is missing; Vibration reads the "vibration" key.
		if(!PlayerPrefs.HasKey("speed")) {
			PlayerPrefs.SetFloat("speed", 0.05f);
		}
		if(!PlayerPrefs.HasKey("vibration")) {
			PlayerPrefs.SetInt("vibration", 1);
		}

		FabricUtil.OnContentView("Story");
		FabricUtil.OnOpenStory ();
		GetStoryData(); 
	}

	public void PopupStoryTitle(){
		StoryNamePopup.SetActive (true);
		Title.GetComponent<Text> ().text = episode.episode_title + "\n" + episode.episode_name;
		Debug.Log ("ストーリータイトル" + episode.episode_title);
	}
	IEnumerator CloseStoryTitle(){
		while(touchno != 1){
			yield return 0;
		}
		touchno = 0;
		Debug.Log ("ストーリータイトルクローズ");
		StoryNamePopup.SetActive (false);
		chappopupflg = true;
	}


	/// <summary>
	/// On success, stores the lines, sets isStoryDownLoad and starts the asset download; Update
	/// still waits for AssetsDownloadFinished. On failure, only the error dialog is shown and the
	/// flags stay false, so the story does not start.
	/// </summary>
	void GetStoryData(){ 
		Debug.Log (episode);
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowProgress ();
		tCardStoryAPI.RequestAll (episode.card_episode_id, (bool isSuccess, CardStory _storys) => {
			if(isSuccess){
				Debug.Log ("CARD STORY DATA COMPLATED!");
				CurrentStorys = _storys;
				isStoryDownLoad = true; 
				UIController.HiddenUI(); 
				AssetsDownloader.DownloadStart(CurrentStorys);
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		}); 
	}




	public void ClearAllDict() {
		AudioClipDict.Clear ();
		SpriteDict.Clear ();

		// Unload(false) releases each bundle but keeps the assets already loaded from it.
		foreach(var dict in CharaAssetes) {
			CharaAssetes[dict.Key].Unload(false);
		}
		CharaAssetes.Clear ();
	}

	public void AssetsDownloadFinished() {
		_isAssetBundleDownloadFinish = true;
	}

	public Sprite  GetCharaDict(string key) {

		// These three placeholder keys go through GetSpriteDict, so the loose sprites are checked
		// before any bundle.
		if(key.Equals("empty") || key.Equals("empty_left") || key.Equals("empty_right")) return GetSpriteDict(key);

		if (CharaAssetes.ContainsKey (key))	return  CharaAssetes [key].LoadAsset<Sprite> (key);
		return null;
	}

	public void AddCharaDict(string key, AssetBundle value) {

		Debug.Log ("key :: " + key);
		if (value == null) {
			Debug.Log ("value :: ");
		}

		// Dictionary.Add throws on a duplicate key; a null bundle is logged but still added.
		CharaAssetes.Add (key, value);
	}

	public void AddSpriteDict(string key, Sprite	value) {
		SpriteDict.Add (key, value);
	}

	public Sprite GetSpriteDict(string key) {
		if (SpriteDict.ContainsKey (key))	return  SpriteDict [key];
		if (CharaAssetes.ContainsKey (key))	return  CharaAssetes [key].LoadAsset<Sprite> (key);
		return null;
	}

	public void AddAudioClipDict(string key, AudioClip value) {
		AudioClipDict.Add (key, value);
	}

	/// <summary>
	/// One-shot guard: Update sees the ready flags every frame, but StartStory must start only
	/// once.
	/// </summary>
	bool isLoading = true;

	void Update() {
		if(isStoryDownLoad && _isAssetBundleDownloadFinish) {
			if(isLoading) {
				isLoading = false;
				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
				StartCoroutine ("StartStory");
			}

			// While no text is being typed, the end icon and the balloon are switched on every
			// frame.
			if(!_isReading) {
				BalloonController.SetAcviveRenderingEndIcon (true);
				MessageBalloon.SetActive (true);
			}
		}

		if( Input.anyKeyDown ){
			touchno = 1;
		}
	}



	IEnumerator StartStory () {
		
		BalloonController.SettingBalloon (CurrentStorys.story [lineNumber].story_balloon_id, CurrentStorys.story [lineNumber].name);
		yield return BranchSpStory ();
		SetSprites ();
		SingletonMonoBehaviour<BgmPlayer> .Instance.StopBgm ();
		SingletonMonoBehaviour<LoadingManager>.Instance.HideProgress ();
		FadeIn.SetActive (true);

		yield return new WaitForSeconds (0.5f);

		PopupStoryTitle ();

		while(touchno != 1){
			yield return 0;
		}
		touchno = 0;
		Debug.Log ("ストーリータイトルクローズ");
		StoryNamePopup.SetActive (false);
		chappopupflg = true;
		tappedScreen ();


	}

	/// <summary>
	/// This applies only when story[0].method is "SP". Otherwise, or when no line matches,
	/// lineNumber becomes 0. If several lines match, the last one wins. Example: isSpecial 1,
	/// select_1_next "12", story[3].card_story_id "12" gives lineNumber 3.
	/// </summary>
	int BranchSpStory() {		
		int branchNo = 0;
		if( CurrentStorys.story[0].method.Equals(SP_METHOD)) {
      
			string branchNumText = string.Empty;
			if( isSpecial > 0 ) {
				branchNumText = CurrentStorys.story[0].select_1_next;
				Debug.Log("SPストーリーへ" + branchNumText);
			} else {
				branchNumText = CurrentStorys.story[0].select_2_next;
				Debug.Log("通常ストーリーへ" + branchNumText);
			}
      
			for(var i = 0; i < CurrentStorys.story.Length; i++) {
				if (branchNumText.Equals(CurrentStorys.story[i].card_story_id)) {
					branchNo = i;
				}
			} 
		}
	
		lineNumber = branchNo;
		return lineNumber;
	}


	/// <summary>
	/// Taps are ignored while block is set, while the choice panel is open, and until both the
	/// story data and the assets are ready.
	/// </summary>
	public void tappedScreen(){
		if (block) {
			return;
		}
		Debug.Log ("タップしました\u300000 _isReading :: " + _isReading);
		if (isStoryDownLoad && _isAssetBundleDownloadFinish && !isSelect) {
			if (!_isReading) {
				// isFinish was set by GoToReading on the previous advance.
				if (isFinish) { 
					BalloonController.SetAcviveRenderingEndIcon (false);
					MessageBalloon.SetActive (false); 
					isStoryDownLoad = false; 
					SingletonMonoBehaviour<CardStoryPopupController>.Instance.ShowStoryFinish (episode.card_episode_id, still_file); 
				} else {
					Debug.Log ("ストーリー中・・・");
	 

					//2回に1回フェードするのをやめる
					if (Faded) {
						//この判定が交互に発火する
						Faded = false;
					} else if (CurrentStorys.story [lineNumber].fade.Equals ("1") && isFisrtTap) {
						// A fade line after the first tap is not advanced here. The coroutine
						// advances, swaps sprites under the fade and calls back in. Faded is then
						// true, so this check is skipped once and Faded is cleared.
						StartCoroutine ("InactiveTouchScreen");
						return;
					}
 
    
					// Must run before the settings below, which all read the line that lineNumber
					// points to after the move.
					GoToReading ();
					BalloonController.SettingBalloon (CurrentStorys.story [lineNumber].story_balloon_id, CurrentStorys.story [lineNumber].name);
					StoryEmotionController.SettingEmotion (CurrentStorys.story [lineNumber].story_chara1_emotion_id, CurrentStorys.story [lineNumber].story_chara2_emotion_id, 
						CurrentStorys.story [lineNumber].chara, CurrentStorys.story [lineNumber].chara2, CurrentStorys.story [lineNumber].zoom); 

					if( CurrentStorys.story[lineNumber].shake.Equals("1") ) {
						Shake(); 
					}
					if( CurrentStorys.story[lineNumber].vibration.Equals("1") ) {
						Vibration();
					}
					// An empty bgm field stops the music; a name that is present is trimmed before
					// use.
					if (StringUtil.isNotNullOrNotEmpty(CurrentStorys.story [lineNumber].bgm)) { 
						SingletonMonoBehaviour<BgmPlayer> .Instance.SetBGMStory(CurrentStorys.story [lineNumber].bgm.Trim()); 
					} else {
						SingletonMonoBehaviour<BgmPlayer> .Instance.StopBgm();  
					}
					if (StringUtil.isNotNullOrNotEmpty(CurrentStorys.story [lineNumber].voice)) { 
						// A voice is played only if its clip was downloaded into AudioClipDict.
						if (AudioClipDict.ContainsKey(CurrentStorys.story [lineNumber].voice)) {
							BalloonController.SetAcviveVoiceSoundIcon (true); 
							VoicePlayer.instance.PlayVoice (AudioClipDict [CurrentStorys.story [lineNumber].voice]);
						} 
					} else { 
						VoicePlayer.instance.StopVoice ();
						BalloonController.SetAcviveVoiceSoundIcon (false);
					}


					UIController.OnClickFullScreen();

					BalloonController.SetAcviveRenderingEndIcon (false);
					// The player's name is substituted first, and then hyphenation is applied to
					// the result.
					StoryText = StringUtil.changeForMyName (CurrentStorys.story [lineNumber].message);

            StoryText = BalloonController.doHyphenationJpn(StoryText);

					if(StringUtil.isNotNullOrNotEmpty(StoryText)) {
						MessageBalloon.SetActive (true);
					} else {
						MessageBalloon.SetActive (false);
					}

					//ログの追加
					LogText.text = LogText.text + "\n\n";
					// The log gets a blank line, then the speaker with 【私】 replaced by the
					// player's first name, then the message.
					if(StringUtil.isNotNullOrNotEmpty(CurrentStorys.story [lineNumber].name))
						LogText.text = LogText.text + CurrentStorys.story [lineNumber].name.Replace ("【私】", SingletonMonoBehaviour<Me>.Instance.getFirstName ()) + "\n";
					LogText.text = LogText.text + StringUtil.changeForMyName (CurrentStorys.story [lineNumber].message);

					// SELECT lines do not type text here; StartSelect either opens the panel or
					// replays the stored choice.
					if (CurrentStorys.story [lineNumber].method.Equals ("SELECT")) {
						StartSelect ();
					} else {
						BalloonController.setNameLable (CurrentStorys.story [lineNumber].name);
						SetSprites ();
						BalloonController.MessageReading (StoryText);
					}
				}
			} else { 
				// A tap during typing stops it, shows the full text and raises PlayerPrefs
				// story_cnt to the highest card_story_id reached. Example: id "15" with story_cnt
				// 12 stores 15; id "9" leaves it at 12.
				Debug.Log ("テキスト表示中"); 
				BalloonController.SetAcviveRenderingEndIcon (true);
				BalloonController.MessageRenderingStop ();
				if (int.Parse (CurrentStorys.story [lineNumber].card_story_id) > PlayerPrefs.GetInt ("story_cnt")) {
					PlayerPrefs.SetInt ("story_cnt", int.Parse (CurrentStorys.story [lineNumber].card_story_id));
					Debug.Log ("STORY_ID : " + PlayerPrefs.GetInt ("story_cnt"));
				}
				BalloonController.MessageAllRendering (StoryText);
				_isReading = false;
			}
		}
	}

	void GoToReading() {

		if (isFisrtTap) {
               
			int branchNo = 0;
			for (int i = 0; i < CurrentStorys.story.Length; i++) {
				if (CurrentStorys.story [lineNumber].next_card_story_id.Equals (CurrentStorys.story [i].card_story_id)) {
					branchNo = i;
				}
			}
			lineNumber = branchNo;
            
			isFinish = true;
			for (var i = 0; i < CurrentStorys.story.Length; i++) {
				if (CurrentStorys.story [lineNumber].next_card_story_id.Equals (CurrentStorys.story [i].card_story_id)) {
					isFinish = false;
				}
			}
         
			//ブレ防止
			//2回に1回フェードするのをやめる
			if (Faded) {
				isFinish = false;
			}
		} else {
			isFisrtTap = true;
		} 

	}

	/// <summary>
	/// If this choice line's id is above story_cnt, it has not been passed yet, so the panel opens
	/// and isSelect blocks taps. Otherwise the stored "selected" (1 or 2) picks the branch without
	/// asking. Any other value keeps the previous selectNextlineNumber.
	/// </summary>
	void StartSelect() {

		Debug.Log ("storys.story [lineNumber].story_id: " + CurrentStorys.story [lineNumber].card_story_id);
		Debug.Log ("PlayerPrefs.GetInt (Prefix.STORY_CNT): " + PlayerPrefs.GetInt ("story_cnt"));
		Debug.Log ("SELECTED: " + PlayerPrefs.GetInt ("selected"));
		if (int.Parse(CurrentStorys.story [lineNumber].card_story_id) > PlayerPrefs.GetInt ("story_cnt")) {
			isSelect = true;
			Select.SetActive (true);
			MessageBalloon.SetActive (false);
			StorySelectController.SetTextSelect01 (CurrentStorys.story [lineNumber].select_1);
			StorySelectController.SetTextSelect02 (CurrentStorys.story [lineNumber].select_2);
		} else {
			if (PlayerPrefs.GetInt ("selected") == 1) {
				selectNextlineNumber = int.Parse (CurrentStorys.story [lineNumber].select_1_next);
			} else if (PlayerPrefs.GetInt ("selected") == 2) {
				selectNextlineNumber = int.Parse (CurrentStorys.story [lineNumber].select_2_next);
			}
			Debug.Log ("selectNextlineNumber: " + selectNextlineNumber);

			int branchNo = 0;
			for (int i = 0; i < CurrentStorys.story.Length; i++) {
				// The int is turned back into a string, so an id only matches when written as a
				// plain decimal, e.g. "12".
				if (CurrentStorys.story [i].card_story_id.CompareTo (string.Empty + selectNextlineNumber) == 0) {
					branchNo = i;
					Debug.Log ("next_story_id : " + CurrentStorys.story [lineNumber].next_card_story_id);
				}
			}
			isSelect = false;
			_isReading = false;

			lineNumber = branchNo;
			Debug.Log ("lineNumber: " + lineNumber);
			StoryText = BalloonController.doHyphenationJpn(StringUtil.changeForMyName (CurrentStorys.story [lineNumber].message));

			BalloonController.setNameLable (CurrentStorys.story [lineNumber].name);
			SetSprites ();
			BalloonController.MessageReading (StoryText);
		}
	}

	/// <summary>
	/// Background, characters and animation all come from the current line, so this must follow any
	/// change to lineNumber.
	/// </summary>
	void SetSprites() {
		SetBackGround (CurrentStorys.story [lineNumber].background);
		CharaController.SetCharaSprites (CurrentStorys.story [lineNumber]);
		AnimationManager.PlayAnimation (CurrentStorys.story [lineNumber]);
	}

	/// <summary>
	/// The last background containing 01_ to 05_, with .jpg or .png removed, e.g. "bg_03_room.png"
	/// becomes "bg_03_room"; it is passed to the finish popup.
	/// </summary>
	string still_file = string.Empty;
	void SetBackGround(string fileName) {

		if ( fileName.IndexOf("01_") >= 0
			|| fileName.IndexOf("02_") >= 0
			|| fileName.IndexOf("03_") >= 0
			|| fileName.IndexOf("04_") >= 0
			|| fileName.IndexOf("05_") >= 0
		) {
			still_file = fileName.Replace(".jpg", string.Empty).Replace(".png", string.Empty);
		}

		Debug.Log ("SetBackGround :: " + fileName);
		// A background name missing from SpriteDict leaves the current image unchanged.
		if (SpriteDict.ContainsKey (fileName)) {
			Background.name = fileName;
			if (SpriteDict [fileName] == null) {
				Debug.Log ("SpriteDict [fileName] IS NULL");
			}
			Background.GetComponent<Image> ().sprite = SpriteDict [fileName];
		}
	}

	/// <summary>
	/// Returns the first sprite in the Resources file with that name, or null if none has it.
	/// </summary>
	public Sprite GetSprite(string fileName, string spriteName) {
		Sprite[] sprites = Resources.LoadAll<Sprite> (fileName);
		return System.Array.Find (sprites, delegate(Sprite sprite) {
			return sprite.name.Equals (spriteName);
		});
	}

	/// <summary>
	/// Touch is disabled, the screen fades out and GoToReading advances at once. The sprites are
	/// swapped 0.8 s later, the fade-in starts 0.7 s after that and ends 0.75 s later. Then
	/// tappedScreen runs, and touch returns after 0.25 s more, about 2.25 s in all.
	/// </summary>
	IEnumerator InactiveTouchScreen(){

		Debug.Log ("<color=yellow>InactiveTouchScreen</color>");

		isFade = true;
		TouchScreen.SetActive (false);
		FadeOut.SetActive (true);
		Faded = true;
		UIController.HiddenUI(); 

		int fadeLine = lineNumber;
		GoToReading ();
		yield return new WaitForSeconds (0.8f);
		SetSprites (); 
		yield return new WaitForSeconds (0.7f);
		FadeOut.SetActive (false);
		FadeIn.SetActive (true);

		yield return new WaitForSeconds (0.5f);
		yield return new WaitForSeconds (0.25f);
		FadeIn.SetActive (false);
		// Returns to the fade line, since the re-entered tappedScreen goes through GoToReading
		// again.
		lineNumber = fadeLine;
		tappedScreen ();
		yield return new WaitForSeconds (0.25f);
		TouchScreen.SetActive (true);
		isFade = false;
	}


	/// <summary>
	/// On a first read (is_read "0") the chosen option's reward points are added; in both cases
	/// "selected" is stored for the finish screen and later replays. The panel then closes and the
	/// story jumps to selectNextlineNumber. Two name tokens are replaced with the player's first
	/// and last names, without doHyphenationJpn.
	/// </summary>
	public void SelectDecision() {

		if(episode.is_read.Equals("0")) {
			if (is01Select) {
				SingletonMonoBehaviour<UserStatusManager> .Instance.AddPoint (int.Parse (episode.select1_reward));
				PlayerPrefs.SetInt ("selected", 1);
			} else if (is02Select) {
				SingletonMonoBehaviour<UserStatusManager> .Instance.AddPoint (int.Parse (episode.select2_reward));
				PlayerPrefs.SetInt ("selected", 2);
			}
		} else {
			if (is01Select) {
				PlayerPrefs.SetInt ("selected", 1);
			} else if (is02Select) {
				PlayerPrefs.SetInt ("selected", 2);
			} 
		}

		is01Select = false;
		is02Select = false;
		Select.SetActive (false);
		MessageBalloon.SetActive (true);
		BalloonController.MessageReset ();

		
		int branchNo = 0;
		for (int i = 0; i < CurrentStorys.story.Length; i++) {
			if (CurrentStorys.story [i].card_story_id.CompareTo (string.Empty + selectNextlineNumber) == 0) {
				branchNo = i;
				Debug.Log ("next_story_id : " + CurrentStorys.story [lineNumber].next_card_story_id);
			}
		}
		isSelect = false;
		_isReading = false;

		lineNumber = branchNo;

		StoryText = CurrentStorys.story [lineNumber].message.Replace ("【やよい】", SingletonMonoBehaviour<Me> .Instance.getFirstName ()).Replace ("【緒方】", SingletonMonoBehaviour<Me> .Instance.getLastName ());

		// CompareTo(string.Empty) is above zero for any non-empty string.
		if (StoryText.CompareTo (string.Empty) > 0) {
			MessageBalloon.SetActive (true);
		}

		// Raises story_cnt so this branch counts as passed, the same way a tap during typing does.
		if (int.Parse (CurrentStorys.story [lineNumber].card_story_id) > PlayerPrefs.GetInt ("story_cnt")) {
			PlayerPrefs.SetInt ("story_cnt", int.Parse (CurrentStorys.story [lineNumber].card_story_id));
			Debug.Log ("STORY_ID : " + PlayerPrefs.GetInt("story_cnt"));
		}

		BalloonController.setNameLable (CurrentStorys.story [lineNumber].name);
		SetSprites ();
		BalloonController.MessageReading (StoryText);
		
	}

	/// <summary>
	/// Marks option 1 as pending and loads its target; pressing it again while it is already
	/// pending does nothing. SelectDecisionCheck commits the choice.
	/// </summary>
	public void SelectStory01() {
		if (is02Select || (!is01Select && !is02Select)) {
			selectNextlineNumber = int.Parse (CurrentStorys.story [lineNumber].select_1_next);
			is01Select = true;
			is02Select = false;
		}

	}

	public void SelectStory02() {
		if (is01Select  || (!is01Select && !is02Select)) {
			selectNextlineNumber = int.Parse (CurrentStorys.story [lineNumber].select_2_next);
			is01Select = false;
			is02Select = true;
		}
	}

	/// <summary>
	/// Commits only when one option is pending.
	/// </summary>
	public void SelectDecisionCheck() {
		if (is01Select || is02Select) {
			SelectDecision ();
		}
	}


	/// <summary>
	/// Chooses and commits option 1 in one step, with no pending state.
	/// </summary>
	public void tappedSelect01() {
		selectNextlineNumber = int.Parse (CurrentStorys.story[lineNumber].select_1_next);
		SelectDecision ();
	}

	public void tappedSelect02() {
		selectNextlineNumber = int.Parse (CurrentStorys.story[lineNumber].select_2_next);
		SelectDecision ();
	}

	void Shake() {
		ShakeAnim.SetTrigger ("Shake");
	}

	void Vibration() {
		// The default of 1 covers a missing key.
		if(PlayerPrefs.GetInt("vibration", 1) == 1){
			Debug.Log("VIBRATION!!!");
			Handheld.Vibrate ();
		}
	}

	void StopBgm() {
		SingletonMonoBehaviour<BgmPlayer> .Instance.SetBGMNUll ();  
	}
}
