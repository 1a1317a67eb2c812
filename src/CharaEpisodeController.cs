/*
 * Plays one character episode as a tap-driven sequence of story rows: it fetches the episode's
 * rows and waits for the asset downloader to fill the sprite and audio dictionaries, and Update
 * then starts StartStory once both are ready. Each tap goes through tappedScreen. If text is still
 * typing, the tap completes it. Otherwise GoToReading advances lineNumber, an index into
 * CurrentStorys.story, and the row's balloon, sound, log, background and characters are applied.
 * Rows marked for fading go through InactiveTouchScreen, and SELECT rows go through StartSelect
 * and, after a pick, SelectDecision. Progress and the last choice are kept in PlayerPrefs under
 * "story_cnt" and "selected".
 */
using Renvivia.Enum;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Api;

public class CharaEpisodeController : SingletonMonoBehaviour<CharaEpisodeController>
{
    /// <summary>
    /// Set by the episode list cell before this scene loads; episode_id goes to the finish popup
    /// and is_read decides whether a choice awards points.
    /// </summary>
    public static MapCell episode;
    /// <summary>
    /// Above zero, a story whose first row has method SP opens at that row's select_1_next target
    /// instead of its select_2_next target.
    /// </summary>
    public static int isSpecial;
    /// <summary>
    /// Cleared on the first ready frame in Update so that StartStory is started only once.
    /// </summary>
    private bool isLoading = true;

    public Animator ShakeAnim;
    public GameObject TouchScreen;
    public Image Background;

    [SerializeField]
    private GameObject MessageBalloon;

    public GameObject Select;

    public GameObject FadeIn;
    public GameObject FadeOut;

    public Text LogText;

    /// <summary>
    /// Filled through AddSpriteDict; SetBackGround looks up each row's background file name here,
    /// and GetSpriteDict returns null for a missing key.
    /// </summary>
    private Dictionary<string, Sprite> SpriteDict;
    /// <summary>
    /// Filled through AddAudioClipDict; a row's voice plays only if its name is a key here.
    /// </summary>
    private Dictionary<string, AudioClip> AudioClipDict;
    private bool _isAssetBundleDownloadFinish = false;

    private Text progress;
    /// <summary>
    /// Set by InactiveTouchScreen so the tap it makes after the fade skips the fade check and goes
    /// straight on to the next row.
    /// </summary>
    private bool Faded = false;
    /// <summary>
    /// Name of the last background containing 01_ to 05_, stripped of .jpg/.png, handed to the
    /// finish popup.
    /// </summary>
    private string still_file = string.Empty;
    /// <summary>
    /// False until the first GoToReading call; that first call leaves lineNumber in place, so the
    /// opening row is shown rather than skipped.
    /// </summary>
    private bool isFisrtTap;

    /// <summary>
    /// True while the balloon is still typing; a tap then completes the text instead of advancing.
    /// </summary>
    private bool _isReading = false;
    /// <summary>
    /// Set when the current row's next_chara_story_id matches no row's chara_story_id; the next tap
    /// then ends the story.
    /// </summary>
    private bool isFinish;
    private bool isFade;

    private bool isStoryDownLoad;

    /// <summary>
    /// While true, tappedScreen ignores taps so that only the choice buttons act.
    /// </summary>
    private bool isSelect;
    private bool is01Select;
    private bool is02Select;

    /// <summary>
    /// Array index into CurrentStorys.story, not a chara_story_id.
    /// </summary>
    private int lineNumber;
    /// <summary>
    /// Holds the chosen branch's chara_story_id as a number; rows are matched against its decimal
    /// text, so an id written as "07" never matches 7.
    /// </summary>
    private int selectNextlineNumber;

    private string StoryText;

    private const string SP_METHOD = "SP";

    private Api.TCharaStoryAPI tCharaStoryAPI;
    private CharaStory CurrentStorys;

    [SerializeField]
    private StorySelectController StorySelectController;
    [SerializeField]
    private StoryUIController UIController;
    [SerializeField]
    private CharaStoryAssetsDownloader AssetsDownloader;
    [SerializeField]
    private CharaStoryBaloonController BalloonController;
    [SerializeField]
    private StoryEmotionController StoryEmotionController;
    [SerializeField]
    private CharaStoryCharaAreaController CharaController;

    public bool IsAssetBundleDownloadFinish
    {
        get { return _isAssetBundleDownloadFinish; }
    }

    public bool IsReading
    {
        set { _isReading = value; }
    }

    protected override void Awake()
    {
        base.Awake();
        Debug.Log("<color=yellow>SPフラグ: " + isSpecial + "</color>");
        SpriteDict = new Dictionary<string, Sprite>();
        AudioClipDict = new Dictionary<string, AudioClip>();
        tCharaStoryAPI = gameObject.AddComponent<TCharaStoryAPI>();
    }

    // Use this for initialization
    void Start()
    {
        // Defaults are written only when the key is absent, so existing player settings are kept;
        // Vibration reads the vibration key.
        if (!PlayerPrefs.HasKey("speed"))
        {
            PlayerPrefs.SetFloat("speed", 0.05f);
        }

        if (!PlayerPrefs.HasKey("vibration"))
        {
            PlayerPrefs.SetInt("vibration", 1);
        }
        
        FabricUtil.OnContentView("Story");
        FabricUtil.OnOpenStory();

        GetStoryData();
    }

    private void GetStoryData()
    {
        LoadingManager.Instance.ShowProgress();
        // Playback needs this request and the asset download both to succeed, because Update waits
        // for isStoryDownLoad and _isAssetBundleDownloadFinish. On failure only the error dialog
        // is shown and playback never starts.
        tCharaStoryAPI.RequestAll(CharaEpisodeSelectSceneController.SelectedCharaEpisodeId, (isSuccess, _storys) =>
        {
            if (isSuccess)
            {
                Debug.Log("STORY DATA COMPLATED!");
                CurrentStorys = _storys;
                isStoryDownLoad = true;
                UIController.HiddenUI();
                AssetsDownloader.DownloadStart(CurrentStorys);
            }
            else
            {
                PopupManager.Instance.ShowNetWorkErrDialog();
            }
        });
    }

    public void AssetsDownloadFinished()
    {
        // Sets the second readiness flag that Update waits on.
        _isAssetBundleDownloadFinish = true;
    }

    public void AddSpriteDict(string key, Sprite value)
    {
        // Dictionary.Add throws on a duplicate key, so each sprite name can be added only once.
        SpriteDict.Add(key, value);
    }

    public Sprite GetSpriteDict(string key)
    {
        if (SpriteDict.ContainsKey(key))
        {
            return SpriteDict[key];
        }
        return null;
    }

    public void AddAudioClipDict(string key, AudioClip value)
    {
        // Dictionary.Add throws on a duplicate key, so each clip name can be added only once.
        AudioClipDict.Add(key, value);
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame. Once data and assets are both ready, it starts playback a single time,
        // and whenever no text is typing it keeps the end icon and balloon shown.
        if (isStoryDownLoad && _isAssetBundleDownloadFinish)
        {
            if (isLoading)
            {
                isLoading = false;
                StartCoroutine ("StartStory");
            }

            if (!_isReading)
            {

                BalloonController.SetAcviveRenderingEndIcon (true);
                MessageBalloon.SetActive(true);
            }
        }

    }

    private IEnumerator StartStory()
    {
        // lineNumber is still 0 here, so the first balloon style comes from the first row.
        // BranchSpStory runs as its yield expression is evaluated and moves lineNumber to the
        // opening row before the sprites are set.
        BalloonController.SettingBalloon (CurrentStorys.story [lineNumber].story_balloon_id);
        yield return BranchSpStory ();
        SetSprites ();
        SingletonMonoBehaviour<BgmPlayer>.Instance.StopBgm ();
        LoadingManager.Instance.HideProgress ();
        FadeIn.SetActive (true);
        yield return new WaitForSeconds (0.5f);
        // On this first tap GoToReading only sets isFisrtTap, so the row chosen by BranchSpStory
        // is the one displayed.
        tappedScreen ();
    }

    //SPストーリー分岐無いところは main.story[0].method = NEXT,for以下にいかせるため lineNumber = 0
    private int BranchSpStory()
    {
        // Example: with isSpecial 1 and story[0].select_1_next "105", if story[4].chara_story_id
        // is "105" then lineNumber becomes 4. With no matching id, or no SP method, it stays 0,
        // and if ids repeat the last match wins.
        int next = 0;
        if (CurrentStorys.story [0].method.Equals (SP_METHOD)) 
        {
            string nextLineNum = string.Empty;
            //パターン1: SPストーリー
            if (isSpecial > 0) 
            {
                nextLineNum = CurrentStorys.story [0].select_1_next;
                Debug.Log ("SPストーリーへ" + nextLineNum);
            } 
            else 
            {
                //パターン2: 通常ストーリー
                nextLineNum = CurrentStorys.story [0].select_2_next;
                Debug.Log ("通常ストーリーへ" + nextLineNum);
            }

            //次の再生分のIDを検索して格納
            for (int i = 0; i < CurrentStorys.story.Length; i++) 
            {
                if (nextLineNum.Equals (CurrentStorys.story [i].chara_story_id))
                {
                    next = i;
                }
            }
        }
        lineNumber = next;
        return lineNumber;
    }

    /// <summary>
    /// Handles player taps as well as the taps made by StartStory and InactiveTouchScreen. Nothing
    /// happens until data and assets are ready or while a choice is open.
    /// </summary>
    public void tappedScreen()
    {
        Debug.Log("タップしました");
        if (isStoryDownLoad && _isAssetBundleDownloadFinish && !isSelect)
        {
            if (!_isReading)
            {
                if (isFinish)
                {
                    BalloonController.SetAcviveRenderingEndIcon (false);
                    MessageBalloon.SetActive (false);
                    //再生中フラグを戻さないと再度ストーリー開始時
                    isStoryDownLoad = false;
                    Debug.Log ("still_file: " + still_file);
                    // The popup receives the episode id and the still background last recorded by
                    // SetBackGround; clearing isStoryDownLoad also makes later taps do nothing.
                    SingletonMonoBehaviour<StoryPopupController>.Instance.ShowStoryFinish (episode.episode_id, still_file);
                }
                else
                {
                    Debug.Log ("lineNumber: " + lineNumber);
                    //【タップ】
                    if (Faded) 
                    {
                        Faded = false;
                    }
                    else if (CurrentStorys.story [lineNumber].fade.Equals ("1") && isFisrtTap) 
                    {
                        // The fade check reads the row before GoToReading advances, so a row with
                        // fade "1" fades on the way out. The first tap never fades because
                        // isFisrtTap is still false.
                        StartCoroutine ("InactiveTouchScreen");
                        return;
                    }

                    //次の再生分のIDを検索して格納
                    GoToReading ();
                    //ぷきだしの種類設定
                    BalloonController.SettingBalloon (CurrentStorys.story [lineNumber].story_balloon_id);

                    //振動処理呼び出し
                    if (CurrentStorys.story [lineNumber].shake.Equals ("1")) 
                    {
                        Shake ();
                    }
                    if (CurrentStorys.story [lineNumber].vibration.Equals ("1")) 
                    {
                        Vibration ();
                    }

                    //BGM処理呼び出し
                    if (StringUtil.isNotNullOrNotEmpty(CurrentStorys.story [lineNumber].bgm)) 
                    {
                        // A non-empty bgm is trimmed before use; a row with an empty bgm stops the
                        // music instead.
                        SingletonMonoBehaviour<BgmPlayer> .Instance.SetBGMStory (CurrentStorys.story [lineNumber].bgm.Trim ());
                    } 
                    else 
                    {
                        Debug.Log("BGM Stop");
                        SingletonMonoBehaviour<BgmPlayer> .Instance.StopBgm ();
                    }

                    //ボイス処理呼び
                    if (StringUtil.isNotNullOrNotEmpty(CurrentStorys.story [lineNumber].voice)) 
                    {
                        // A voice name with no loaded clip plays nothing and leaves the voice icon
                        // as it was.
                        if (AudioClipDict.ContainsKey (CurrentStorys.story [lineNumber].voice)) 
                        {
                            BalloonController.SetAcviveVoiceSoundIcon (true);
                            VoicePlayer.instance.PlayVoice (AudioClipDict [CurrentStorys.story [lineNumber].voice]);
                        }
                    } 
                    else 
                    {
                        VoicePlayer.instance.StopVoice ();
                        BalloonController.SetAcviveVoiceSoundIcon (false);
                    }

                    //フルスクリーンモード処理
                    UIController.OnClickFullScreen ();

                    //描画処理
                    BalloonController.SetAcviveRenderingEndIcon (false);
                    // Names are substituted before hyphenation; the log below gets the substituted
                    // but unhyphenated message.
                    StoryText = StringUtil.changeForMyName (CurrentStorys.story [lineNumber].message);
                    StoryText = BalloonController.doHyphenationJpn (StoryText);
                    if (StringUtil.isNotNullOrNotEmpty(StoryText))
                    {
                        // The balloon is hidden for rows whose text is empty.
                        MessageBalloon.SetActive (true);
                    } 
                    else 
                    {
                        MessageBalloon.SetActive (false);

                    }
                    LogText.text = LogText.text + "\n\n";   //テキスト間の改行
                    if (StringUtil.isNotNullOrNotEmpty(CurrentStorys .story [lineNumber].name))
                    {
                        // In the speaker name, 私 is replaced by the player's first name.
                        LogText.text = LogText.text + CurrentStorys.story[lineNumber].name.Replace("私", SingletonMonoBehaviour<Me>.Instance.getFirstName()) + "\n";
                    }
                    LogText.text = LogText.text + StringUtil.changeForMyName (CurrentStorys.story [lineNumber].message);

                    // SELECT rows go to StartSelect, which either shows the choice panel or
                    // replays the stored choice.
                    if (CurrentStorys.story [lineNumber].method.Equals ("SELECT")) 
                    {
                        //選択肢処理呼び出し
                        StartSelect();
                    } 
                    else 
                    {
                        BalloonController.setNameLable (CurrentStorys.story [lineNumber].name);
                        SetSprites ();
                        BalloonController.MessageReading (StoryText);
                    }
                }
            }
            else
            {
                // This is a tap while text is typing: the full text is shown at once, and
                // story_cnt is raised to this row's id if higher. Int32.Parse throws if the id is
                // not numeric.
                BalloonController.SetAcviveRenderingEndIcon (true);
                BalloonController.MessageRenderingStop ();

                if (Int32.Parse(CurrentStorys.story[lineNumber].chara_story_id) > PlayerPrefs.GetInt("story_cnt"))
                {
                    PlayerPrefs.SetInt("story_cnt", Int32.Parse(CurrentStorys.story[lineNumber].chara_story_id));
                    Debug.Log("STORY_ID : " + PlayerPrefs.GetInt("story_cnt"));
                }
                BalloonController.MessageAllRendering(StoryText);

                _isReading = false;
            }

        }
    }


    //次のストーリーに入る時の処理
    private void GoToReading()
    {
        // Moves lineNumber to the row whose chara_story_id equals the current row's
        // next_chara_story_id (last match, 0 if none), then sets isFinish when that new row's own
        // next id matches nothing. Example: with ids 1, 2, 3 and row 3's next matching none, row 2
        // moves to row 3 with isFinish set, so row 3 is shown and the following tap ends the
        // story.
        if (isFisrtTap)
        {
            //次の再生分のIDを検索して格納
            int next = 0;
            for (int i = 0; i < CurrentStorys.story.Length; i++)
            {
                if (CurrentStorys.story[lineNumber].next_chara_story_id.Equals(CurrentStorys.story[i].chara_story_id))
                {
                    next = i;
                }
            }
            lineNumber = next;

            isFinish = true;
            for (int i = 0; i < CurrentStorys.story.Length; i++)
            {
                if (CurrentStorys.story[lineNumber].next_chara_story_id.Equals(CurrentStorys.story[i].chara_story_id))
                {
                    isFinish = false;
                }
            }
            Debug.Log("GoToReading: isFinish" + isFinish);
            Debug.Log("GoToReading: lineNumber" + lineNumber);
            Debug.Log("GoToReading: storys.story [lineNumber].next_story_id" + CurrentStorys.story [lineNumber].next_chara_story_id);

            if (Faded)
            {
                // InactiveTouchScreen calls this with Faded set only to prepare sprites, and
                // tappedScreen repeats the step afterwards; forcing false here leaves the finish
                // decision to that repeat.
                isFinish = false;
            }
        }
        else
        {
            isFisrtTap = true;
        }
    }

    //選択肢処理メソッド
    private void StartSelect()
    {
        // A row whose id exceeds story_cnt counts as not yet passed, so the choice panel opens and
        // isSelect blocks taps. Otherwise the pick saved in "selected" is replayed without asking.
        Debug.Log("storys.story [lineNumber].story_id: " + CurrentStorys.story [lineNumber].chara_story_id);
        Debug.Log("PlayerPrefs.GetInt (Prefix.STORY_CNT): " + PlayerPrefs.GetInt("story_cnt"));
        Debug.Log("SELECTED: " + PlayerPrefs.GetInt("selected"));

        //選択地の配置
        if (Int32.Parse(CurrentStorys.story[lineNumber].chara_story_id) > PlayerPrefs.GetInt("story_cnt"))
        {
            isSelect = true;
            Select.SetActive(true);
            MessageBalloon.SetActive(false);
            StorySelectController.SetTextSelect01(CurrentStorys.story[lineNumber].select_1);
            StorySelectController.SetTextSelect02(CurrentStorys.story[lineNumber].select_2);
        }
        else
        {
            //プレイヤープレフスのセレクト番号を変える
            if (PlayerPrefs.GetInt("selected") == 1)
            {
                selectNextlineNumber = Int32.Parse(CurrentStorys.story[lineNumber].select_1_next);
            }
            else if (PlayerPrefs.GetInt("selected") == 2)
            {
                selectNextlineNumber = Int32.Parse(CurrentStorys.story[lineNumber].select_2_next);
            }
            // If "selected" holds neither 1 nor 2, selectNextlineNumber keeps whatever it held
            // before.
            Debug.Log("selectNextlineNumber: " + selectNextlineNumber);

            //次の選択肢に移る用の番号を決める
            int next = 0;
            // Turns the target row id into an array index; 0 if no row matches, the last one if
            // several do.
            for (int i = 0; i < CurrentStorys.story.Length; i++)
            {
                if (CurrentStorys.story[i].chara_story_id.CompareTo(string.Empty + selectNextlineNumber) == 0)
                {
                    next = i;
                    Debug.Log("next_story_id : " + CurrentStorys.story[lineNumber].next_chara_story_id);
                }
            }
            
            //次の再生分のIDを検索して格納
            isSelect = false;
            _isReading = false;
            lineNumber = next;
            isFinish = !Array.Exists(CurrentStorys.story, s => s.chara_story_id.Equals(CurrentStorys.story[lineNumber].next_chara_story_id));
            Debug.Log("lineNumber: " + lineNumber);

            // The SELECT row's own message was only logged; its balloon text is replaced here by
            // the target row's message.
            StoryText = BalloonController.doHyphenationJpn(StringUtil.changeForMyName(CurrentStorys.story[lineNumber].message));
            BalloonController.setNameLable(CurrentStorys.story[lineNumber].name);
            SetSprites();
            BalloonController.MessageReading(StoryText);
        }
    }

    //背景画像設置まとめたよ
    private void SetSprites()
    {
        // Background first, then character sprites, both taken from the current row; called after
        // lineNumber changes.
        SetBackGround (CurrentStorys.story [lineNumber].background);
        this.CharaController.SetCharaSprites (CurrentStorys.story [lineNumber]);
    }

    //背景画像のsprite設置処理
    private void SetBackGround(string fileName)
    {
        // The still name is recorded even when no sprite is loaded for it; for example
        // "ev01_a.png" becomes "ev01_a".
        if (fileName.IndexOf("01_") >= 0 || fileName.IndexOf("02_") >= 0 || fileName.IndexOf("03_") >= 0 || fileName.IndexOf("04_") >= 0 || fileName.IndexOf("05_") >= 0)
        {
            still_file = fileName.Replace (".jpg", string.Empty).Replace (".png", string.Empty);
        }

        // A background missing from SpriteDict leaves the previous image in place.
        if (SpriteDict.ContainsKey(fileName))
        {
            Background.name = fileName;
            Background.GetComponent<Image>().sprite = SpriteDict[fileName];
        }
    }

    //オフライン用背景画像取得
    public Sprite GetSprite(string fileName, string spriteName)
    {
        // Loads every sprite at the Resources path fileName and returns the first one named
        // spriteName, or null if none matches.
        Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
        return Array.Find(sprites, (sprite) => sprite.name.Equals(spriteName));
    }

    //flg管理する感じの、フェードアウト→次の画像フェードインみたいな
    private IEnumerator InactiveTouchScreen()
    {
        // Touch is turned off and the screen fades out. lineNumber is advanced so the next row's
        // sprites can be set while hidden after 0.75 s, then the screen fades in. After another
        // 0.75 s the fade row is restored and tapped, and touch returns 0.25 s later.
        isFade = true;
        TouchScreen.SetActive (false);
        FadeOut.SetActive (true);
        Faded = true;
        UIController.HiddenUI ();
        int fadeLineNumber = lineNumber;
        GoToReading ();

        yield return new WaitForSeconds (0.75f); 
        SetSprites ();
        FadeOut.SetActive (false);
        FadeIn.SetActive (true);
        yield return new WaitForSeconds (0.25f); 
        yield return new WaitForSeconds (0.5f);
        // tappedScreen calls GoToReading again, so the index is restored to the fade row first.
        lineNumber = fadeLineNumber;
        tappedScreen ();
        yield return new WaitForSeconds (0.25f);
        TouchScreen.SetActive (true);
        isFade = false;
    }

    public void SelectDecision()
    {
        // Points are awarded only while is_read is "0"; in both cases the pick is stored in
        // "selected" for later replays. With neither flag set, nothing is stored.
        if (episode.is_read.Equals ("0")) 
        {
            if (is01Select) 
            {
                SingletonMonoBehaviour<UserStatusManager> .Instance.AddPoint(Int32.Parse (episode.select1_reward));
                PlayerPrefs.SetInt ("selected", 1);
            } 
            else if (is02Select) 
            {
                SingletonMonoBehaviour<UserStatusManager> .Instance.AddPoint(Int32.Parse (episode.select2_reward));
                PlayerPrefs.SetInt ("selected", 2);
            }
        } 
        else 
        {
            if (is01Select)
            {
                PlayerPrefs.SetInt("selected", 1);
            }
            else if (is02Select)
            {
                PlayerPrefs.SetInt("selected", 2);
            }
        }
        is01Select = false;
        is02Select = false;
        //次の再生分のIDを検索して格納
        Select.SetActive(false);
        MessageBalloon.SetActive(true);
        BalloonController.MessageReset();
        int next = 0;
        for (int i = 0; i < CurrentStorys.story.Length; i++)
        {
            // selectNextlineNumber, set by SelectStory01/02 or tappedSelect01/02, is a row id;
            // this search turns it into an array index.
            if (CurrentStorys.story[i].chara_story_id.CompareTo(string.Empty + selectNextlineNumber) == 0)
            {
                next = i;
                Debug.Log("next_story_id : " + CurrentStorys.story[lineNumber].next_chara_story_id);
            }
        }
        isSelect = false;
        _isReading = false;
        lineNumber = next;
        // A branch whose line leads nowhere ends the story at the next tap.
        isFinish = !Array.Exists(CurrentStorys.story, s => s.chara_story_id.Equals(CurrentStorys.story[lineNumber].next_chara_story_id));

        // This path replaces only the two bracketed placeholders with the player's first and last
        // name and applies no hyphenation.
        StoryText = CurrentStorys.story[lineNumber].message.Replace("【やよい】", SingletonMonoBehaviour<Me>.Instance.getFirstName()).Replace("【緒方】", SingletonMonoBehaviour<Me>.Instance.getLastName());

        // CompareTo(string.Empty) > 0 holds for any non-empty text.
        if (StoryText.CompareTo(string.Empty) > 0)
        {
            MessageBalloon.SetActive(true);
        }

        // A later SELECT row whose id is at or below story_cnt replays "selected" in StartSelect
        // instead of asking.
        if (Int32.Parse(CurrentStorys.story[lineNumber].chara_story_id) > PlayerPrefs.GetInt("story_cnt"))
        {
            PlayerPrefs.SetInt("story_cnt", Int32.Parse(CurrentStorys.story[lineNumber].chara_story_id));
            Debug.Log("STORY_ID : " + PlayerPrefs.GetInt("story_cnt"));
        }
        BalloonController.setNameLable (CurrentStorys.story [lineNumber].name);
        SetSprites ();
        BalloonController.MessageReading (StoryText);
    }
    
    
    public void SelectStory01()
    {
        // Makes option 1 the pick and keeps its target id; nothing happens if option 1 is already
        // picked. Confirming is left to SelectDecisionCheck.
        if (is02Select || !is01Select && !is02Select)
        {
            selectNextlineNumber = Int32.Parse(CurrentStorys.story[lineNumber].select_1_next);
            is01Select = true;
            is02Select = false;
        }
    }

    public void SelectStory02()
    {
        // Makes option 2 the pick; nothing happens if option 2 is already picked.
        if (is01Select || !is01Select && !is02Select)
        {
            selectNextlineNumber = Int32.Parse(CurrentStorys.story[lineNumber].select_2_next);
            is01Select = false;
            is02Select = true;
        }
    }

    public void SelectDecisionCheck()
    {
       // Confirms only once one of the two options has been picked.
       if (is01Select || is02Select)
       {
            SelectDecision();
       }
    }

    public void tappedSelect01()
    {
        // Picks and confirms in one step; the reward and stored choice in SelectDecision depend on
        // is01Select/is02Select, which this method leaves as they are.
        selectNextlineNumber = Int32.Parse(CurrentStorys.story[lineNumber].select_1_next);
        SelectDecision();
    }

    public void tappedSelect02()
    {
        selectNextlineNumber = Int32.Parse(CurrentStorys.story[lineNumber].select_2_next);
        SelectDecision();
    }
    

    private void Shake()
    {
        ShakeAnim.SetTrigger("Shake");
    }

    private void Vibration()
    {
        // Vibrates only when the vibration setting is 1, which is also the default read here.
        if (PlayerPrefs.GetInt("vibration", 1) == 1)
        {
            Debug.Log("VIBRATION!!!");
            Handheld.Vibrate();
        }
    }

    private void StopBgm()
    {
        SingletonMonoBehaviour<BgmPlayer> .Instance.SetBGMNUll ();
    }
}
