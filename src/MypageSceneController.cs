/*
 * Runs the my-page scene: it lays out the player's chosen characters, plays voiced greetings with
 * typed captions, and chains the opening popups. Start reads DataManeger.Instance.t_user_mypage to
 * show either one center avatar or a left/right pair, and dresses each through SetAvator,
 * SetImage, GetItemImage and LoadImageProgress, ending in SetingToParts. Taps and StartVoice pick
 * a clip name, load it through the CachingLoadAssetBundle made in Awake, play it on VoicePlayer,
 * and run MessageRendering to type the caption and flag the speech bubble as finished. Popups hand
 * off in a chain: the login bonus leads to beginner missions or the information popup, and closing
 * that leads to the push-talk banner or the greeting. Awake must run before any voice method,
 * since they all use the loader it creates.
 */
using Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MypageSceneController : MonoBehaviour
{
	/// <summary>
	/// Callback type for GetItemImageCallBack; that method only ever calls it with true, after the
	/// image has been applied.
	/// </summary>
	public delegate void CallBack(bool isSuccess);

	/// <summary>
	/// Assigned in Awake only while it is still null. Start's birthday callback reaches the popup
	/// through it.
	/// </summary>
	public static MypageSceneController Instance;

    /// <summary>
    /// Outfit target for the single center layout; it is used when number_of_people is "1".
    /// </summary>
    public LockerRoomAvaterSetManager AvaterSet;
	/// <summary>
	/// Outfit targets for the two-character layout, used when number_of_people is anything other
	/// than "1".
	/// </summary>
	public LockerRoomAvaterSetManager AvaterSetLeft;
	public LockerRoomAvaterSetManager AvaterSetRight;

	/// <summary>
	/// Screen chrome that the full-screen toggles hide and restore together; ViewFullScreen uses
	/// BigButtons' active state to decide the direction.
	/// </summary>
	public GameObject BigButtons;
	public GameObject CommonHeader;
	public GameObject CommonFooter;

    public static bool FinishPrologue = true;
    public Text NextTitle;

    //再生したか判定
    public static bool PlayedAvatarVoice;
    /// <summary>
    /// Static, so it keeps its value across scene loads. SetUpMypage uses it to open the automatic
    /// information popup only once per run.
    /// </summary>
    public static bool ShowNews;

    /// <summary>
    /// Becomes true at the end of SetUpMypage, whichever tutorial branch ran.
    /// </summary>
    public bool isInit = false;

    public GameObject EventMapBtn;

    /// <summary>
    /// Greeting captions and voice bundle names for each time slot. All six arrays are indexed by
    /// character id minus one, so their entries must line up; for example, id "2" reads element 1
    /// of both Morning and MorningText.
    /// </summary>
    public string[] MorningText;
    public string[] NoonText;
    public string[] NightText;
    //Voice
    public string[] Morning;
    public string[] Noon;
    public string[] Night;

	/// <summary>
	/// Created only on the tutorial-state "2" path of SetUpMypage.
	/// </summary>
	TUserAPI tUser;

	/// <summary>
	/// Added in Awake; every voice load in this class goes through this one loader.
	/// </summary>
	private CachingLoadAssetBundle cachingLoadAssetBundle;

	public string chara_id;
	public string left_chara_id;
	public string right_chara_id;

    /// <summary>
    /// Roots for the center and left/right layouts; Start switches between them based on
    /// number_of_people.
    /// </summary>
    [SerializeField]
    GameObject Center;
    [SerializeField]
    GameObject Left;
    [SerializeField]
    GameObject Right;

    /// <summary>
    /// Faded in by Start when a bonus can be claimed, and faded out by CloseLoginBouns.
    /// </summary>
    public GameObject LoginBouns;

    /// <summary>
    /// Panel whose BeginerMissionNode children, including inactive ones, are filled by
    /// SetBeginnerMissionNodes.
    /// </summary>
    public GameObject BeginnerMission;

    /// <summary>
    /// Added as a component in Start.
    /// </summary>
    LockerRoomAPI lockerRoomApi;

    // The news shown flag lives in DataManeger, so it outlasts this scene and the next arrival's check reads it.
    public bool isShowNews { get { return DataManeger.Instance.isShowNews; } set { DataManeger.Instance.isShowNews = value; } }

    /// <summary>
    /// Push-talk banner, filled from push_story_talk_data and opened by CloseInfomationPopup.
    /// </summary>
    public GameObject PushBg;

    /// <summary>
    /// The center animator gets a Pressed flag on tap; the side animators have their current state
    /// restarted from the beginning.
    /// </summary>
    public Animator CharaAnime;
    public Animator CharaAnimeLeft;
    public Animator CharaAnimeRight;

    /// <summary>
    /// Speech bubbles. A tap sets their Animator speed to 1 and clears iSTalkFinish;
    /// MessageRendering sets iSTalkFinish once the voice ends; HideFullScreen freezes them with
    /// speed 0.
    /// </summary>
    public GameObject CenterVoce;
    public GameObject LeftVoce;
    public GameObject RightVoce;

    /// <summary>
    /// Caption targets that MessageRendering types into.
    /// </summary>
    public Text CenterVoceText;
    public Text LeftVoceText;
    public Text RightVoceText;

    /// <summary>
    /// Eye overlays indexed by the raw character id, not id minus one. Ids 3, 4 and 7 wearing a
    /// head item whose name contains "all" use id plus 7, so indices 10, 11 and 14 must exist.
    /// </summary>
    public Sprite[] Eyes;
    public Image CenterEye;
    public Image LeftEye;
    public Image RightEye;

    /// <summary>
    /// Shown with the next master level by NextLevelStory when a next title exists.
    /// </summary>
    public GameObject NextStory;
    public Text NextLv;

    /// <summary>
    /// Toggled every frame by Update.
    /// </summary>
    public GameObject StoreUpdate;

	/// <summary>
	/// Shown by Start's birthday image request and closed by CloseBirthdayPopup.
	/// </summary>
	public GameObject BirthPopup;
    public Image BirthImage;
    /// <summary>
    /// Put on the eye overlay in place of an Eyes entry for one specific head file, which clears
    /// the overlay.
    /// </summary>
    public Sprite transparent;

    /// <summary>
    /// Hidden on entering full screen; only HideFullScreen shows it again.
    /// </summary>
    public GameObject TalkDetail;

    public GameObject NonFull;

    public GameObject UpdateMenu;

   /// <summary>
   /// Polls NativeReciver on every frame and mirrors its beginner-item result onto the StoreUpdate
   /// badge.
   /// </summary>
   void Update()
    {
        if (NativeReciver.Instance.CheckBeginnerItem()){

            StoreUpdate.SetActive(true);
        }else{

            StoreUpdate.SetActive(false);
        }

    }

    /// <summary>
    /// Hides the next-story marker when there is no next title; otherwise it shows the level the
    /// player is working toward.
    /// </summary>
    void NextLevelStory(){

        Debug.Log("NextLevelStory");
        Debug.Log(Me.Instance.getNextTitle());

        if (Me.Instance.getNextTitle().Equals(string.Empty))
        {
            Debug.Log("NextLevelStory0000");
            NextStory.SetActive(false);

        }else{
            
            // Shows the master level plus one; for example, a master level of "24" displays "25".
            // int.Parse throws if the level is not numeric.
            NextLv.text = (int.Parse(Me.Instance.getMasterLevel()) + 1).ToString();
            NextStory.SetActive(true);

        }
    }




    //
    //ボイスを再生
    //
    public void TappedCenter()
    {
        // Set before any early return, so the press animation plays even when no voice follows.
        CharaAnime.SetBool("Pressed", true);

        if (!GameObject.Find("Avator").activeInHierarchy) { return;}


        // Taps are ignored while a clip is still playing, so a tap never starts a second clip over
        // the first.
        if(VoicePlayer.instance.As.isPlaying) { return; }

        // isTalk selects the time-of-day greeting over a server-supplied voice line. A null or
        // empty voice list always falls back to the greeting.
        bool isTalk = false;

        if (DataManeger.Instance.t_user_mypage.center_user_chara_voice == null)
        {
            isTalk = true;

        }else{

            if (DataManeger.Instance.t_user_mypage.center_user_chara_voice.Length == 0)
            {
                isTalk = true;

            }else{

                // Range with int arguments excludes the upper bound. With 3 server voices it draws
                // 0 to 3, so the greeting has a 1 in 4 chance and each of the three lines also
                // ends up at 1 in 4.
                if (UnityEngine.Random.Range(0, DataManeger.Instance.t_user_mypage.center_user_chara_voice.Length + 1) == 0)
                {
                    isTalk = true;

                }
            }
        }

        if (isTalk)
        {
            string filename = string.Empty;
            string voice_text = string.Empty;

            // Character ids start at 1 and the voice arrays start at 0, so id "1" maps to element
            // 0.
            int id = int.Parse(DataManeger.Instance.t_user_mypage.center_user_chara_id) - 1;



            // The hour comes from the device clock. Hours 5 to 10 are morning, 11 to 16 are noon,
            // and every other hour, 17 to 23 and 0 to 4, falls through to night.
            if (System.DateTime.Now.Hour >= 5 && System.DateTime.Now.Hour <= 10)
            {
                filename = Morning[id];
                voice_text = MorningText[id];

            }
            else if (System.DateTime.Now.Hour >= 11 && System.DateTime.Now.Hour <= 16)
            {
                filename = Noon[id];
                voice_text = NoonText[id];
            }
            else
            {
                filename = Night[id];
                voice_text = NightText[id];
            }


            // The load is asynchronous. On failure the callback does nothing, so no clip plays and
            // no bubble appears.
            cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/voice/", filename, 1, (isSuccess, bundle) =>
            {
                if (isSuccess && bundle != null)
                {
                    string filepath = string.Empty;
                    // Only the last asset name survives this loop, so each voice bundle is
                    // expected to hold a single clip.
                    foreach (string name in bundle.GetAllAssetNames())
                    {
                        filepath = name;
                    }
                    AudioClip clip = bundle.LoadAsset<AudioClip>(filepath);
                    VoicePlayer.instance.PlayVoice(clip);

                    // Typing runs beside playback; MessageRendering waits for the clip to stop
                    // before it marks the bubble finished.
                    StartCoroutine(MessageRendering(voice_text, CenterVoceText));

                    // Restores speed in case HideFullScreen froze the bubble, and resets
                    // iSTalkFinish so the talking state shows until MessageRendering sets it
                    // again.
                    CenterVoce.GetComponent<Animator>().speed = 1f;
                    CenterVoce.GetComponent<Animator>().SetBool("iSTalkFinish", false);
                    CenterVoce.SetActive(true);



                }
            });
        }
        else
        {
            // Reached only when the list is non-null and non-empty, since any other list would
            // have set isTalk.
            if (DataManeger.Instance.t_user_mypage.center_user_chara_voice.Length > 0)
            {
                // Picks any entry with equal chance; with 3 voices the index is 0, 1 or 2.
                int index = UnityEngine.Random.Range(0, DataManeger.Instance.t_user_mypage.center_user_chara_voice.Length);

                string filename = DataManeger.Instance.t_user_mypage.center_user_chara_voice[index].file_name;
                string voice_text = DataManeger.Instance.t_user_mypage.center_user_chara_voice[index].text;

                cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/voice/", filename, 1, (isSuccess, bundle) =>
                {

                    if (isSuccess && bundle != null)
                    {
                        string filepath = string.Empty;
                        foreach (string name in bundle.GetAllAssetNames())
                        {
                            filepath = name;
                        }

                        // Only the server-voice branch hides the other two bubbles; the greeting
                        // branch above leaves them as they are.
                        LeftVoce.SetActive(false);
                        RightVoce.SetActive(false);
                        AudioClip clip = bundle.LoadAsset<AudioClip>(filepath);
                        VoicePlayer.instance.PlayVoice(clip);

                        StartCoroutine(MessageRendering(voice_text, CenterVoceText));

                        CenterVoce.GetComponent<Animator>().speed = 1f;
                        CenterVoce.GetComponent<Animator>().SetBool("iSTalkFinish", false);
                        CenterVoce.SetActive(true);


                    }
                });
            }

        }
    }

    /// <summary>
    /// Uses the same greeting-or-voice selection as TappedCenter, but over the left character's id,
    /// voice list and bubble.
    /// </summary>
    public void TappedLeft()
    {
        Debug.Log("TappedLeft");
        // Replays the current state from normalized time 0, which restarts the reaction animation
        // on every tap. The touch sound also plays before the checks below.
        CharaAnimeLeft.Play(CharaAnimeLeft.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0f);
            SoundEffectPlayer.Instance.PlayTouch();
        if (!GameObject.Find("LeftAvator").activeInHierarchy) { return; }


        if (VoicePlayer.instance.As.isPlaying) { return; }

        bool isTalk = false;

        if (DataManeger.Instance.t_user_mypage.left_user_chara_voice == null)
        {
            isTalk = true;

        }
        else
        {

            if (DataManeger.Instance.t_user_mypage.left_user_chara_voice.Length == 0)
            {
                isTalk = true;

            }
            else
            {

                if (UnityEngine.Random.Range(0, DataManeger.Instance.t_user_mypage.left_user_chara_voice.Length + 1) == 0)
                {
                    isTalk = true;

                }
            }
        }

        if (isTalk)
        {
            string filename = string.Empty;
            string voice_text = string.Empty;

            // Left character id "5", for example, reads element 4 of the time-slot arrays.
            int id = int.Parse(DataManeger.Instance.t_user_mypage.left_user_chara_id) - 1;

            if (System.DateTime.Now.Hour >= 5 && System.DateTime.Now.Hour <= 10)       
            {            
                    filename = Morning[id];
                    voice_text = MorningText[id];

            }
            else if (System.DateTime.Now.Hour >= 11 && System.DateTime.Now.Hour <= 16)
            {                
                    filename = Noon[id];
                    voice_text = NoonText[id];
            }
            else
            {
                filename = Night[id];
                    voice_text = NightText[id];
            }

            cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/voice/", filename, 1, (isSuccess, bundle) =>
            {
                if (isSuccess && bundle != null)
                {

                    string filepath = string.Empty;
                    foreach (string name in bundle.GetAllAssetNames())
                    {
                        filepath = name;
                    }
                    AudioClip clip = bundle.LoadAsset<AudioClip>(filepath);
                    VoicePlayer.instance.PlayVoice(clip);

                    StartCoroutine(MessageRendering(voice_text, LeftVoceText));

                    LeftVoce.GetComponent<Animator>().speed = 1f;
                    LeftVoce.GetComponent<Animator>().SetBool("iSTalkFinish", false);
                    LeftVoce.SetActive(true);



                }
            });
        }
        else
        {
            if (DataManeger.Instance.t_user_mypage.left_user_chara_voice.Length > 0)
            {
                int index = UnityEngine.Random.Range(0, DataManeger.Instance.t_user_mypage.left_user_chara_voice.Length);

                string filename = DataManeger.Instance.t_user_mypage.left_user_chara_voice[index].file_name;
                string voice_text = DataManeger.Instance.t_user_mypage.left_user_chara_voice[index].text;

                cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/voice/", filename, 1, (isSuccess, bundle) =>
                {
                    if (isSuccess && bundle != null)
                    {
                        string filepath = string.Empty;
                        foreach (string name in bundle.GetAllAssetNames())
                        {
                            filepath = name;
                        }

                        // Hides the center and right bubbles so only the speaking character's
                        // caption is visible.
                        CenterVoce.SetActive(false);
                        RightVoce.SetActive(false);
                        AudioClip clip = bundle.LoadAsset<AudioClip>(filepath);
                        VoicePlayer.instance.PlayVoice(clip);

                        StartCoroutine(MessageRendering(voice_text, LeftVoceText));

                        LeftVoce.GetComponent<Animator>().speed = 1f;
                        LeftVoce.GetComponent<Animator>().SetBool("iSTalkFinish", false);
                        LeftVoce.SetActive(true);


                    }
                });
            }

        }
    }

    /// <summary>
    /// Mirrors TappedLeft for the right character's id, voice list and bubble.
    /// </summary>
    public void TappedRight()
    {
        Debug.Log("TappedRight");
        CharaAnimeRight.Play(CharaAnimeRight.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0f);
        SoundEffectPlayer.Instance.PlayTouch();
        if (!GameObject.Find("RightAvator").activeInHierarchy) { return; }

        if (VoicePlayer.instance.As.isPlaying) { return; }

        bool isTalk = false;

        if (DataManeger.Instance.t_user_mypage.right_user_chara_voice == null)
        {
            isTalk = true;

        }
        else
        {

            if (DataManeger.Instance.t_user_mypage.right_user_chara_voice.Length == 0)
            {
                isTalk = true;

            }
            else
            {

                if (UnityEngine.Random.Range(0, DataManeger.Instance.t_user_mypage.right_user_chara_voice.Length + 1) == 0)
                {
                    isTalk = true;

                }
            }
        }

        if (isTalk)
        {
            string filename = string.Empty;
            string voice_text = string.Empty;

            // Uses the right character's id minus one as the index into the time-slot arrays.
            int id = int.Parse(DataManeger.Instance.t_user_mypage.right_user_chara_id) - 1;

            if (System.DateTime.Now.Hour >= 5 && System.DateTime.Now.Hour <= 10)
            {
                filename = Morning[id];
                voice_text = MorningText[id];

            }
            else if (System.DateTime.Now.Hour >= 11 && System.DateTime.Now.Hour <= 16)
            {
                filename = Noon[id];
                voice_text = NoonText[id];
            }
            else
            {
                filename = Night[id];
                voice_text = NightText[id];
            }

            cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/voice/", filename, 1, (isSuccess, bundle) =>
            {

                if (isSuccess && bundle != null)
                {
                    string filepath = string.Empty;
                    foreach (string name in bundle.GetAllAssetNames())
                    {
                        filepath = name;
                    }
                    AudioClip clip = bundle.LoadAsset<AudioClip>(filepath);
                    VoicePlayer.instance.PlayVoice(clip);

                    StartCoroutine(MessageRendering(voice_text, RightVoceText));

                    RightVoce.GetComponent<Animator>().speed = 1f;
                    RightVoce.GetComponent<Animator>().SetBool("iSTalkFinish", false);
                    RightVoce.SetActive(true);


                }
            });
        }
        else
        {
            if (DataManeger.Instance.t_user_mypage.right_user_chara_voice.Length > 0)
            {
                int index = UnityEngine.Random.Range(0, DataManeger.Instance.t_user_mypage.right_user_chara_voice.Length);

                string filename = DataManeger.Instance.t_user_mypage.right_user_chara_voice[index].file_name;
                string voice_text = DataManeger.Instance.t_user_mypage.right_user_chara_voice[index].text;

                cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/voice/", filename, 1, (isSuccess, bundle) =>
                {
                    if (isSuccess && bundle != null)
                    {
                        string filepath = string.Empty;
                        foreach (string name in bundle.GetAllAssetNames())
                        {
                            filepath = name;
                        }

                        // Hides the center and left bubbles before showing the right one.
                        CenterVoce.SetActive(false);
                        LeftVoce.SetActive(false);
                        AudioClip clip = bundle.LoadAsset<AudioClip>(filepath);
                        VoicePlayer.instance.PlayVoice(clip);

                        StartCoroutine(MessageRendering(voice_text, RightVoceText));

                        RightVoce.GetComponent<Animator>().speed = 1f;
                        RightVoce.GetComponent<Animator>().SetBool("iSTalkFinish", false);
                        RightVoce.SetActive(true);


                    }
                });
            }

        }
    }

    /// <summary>
    /// Leaves full screen and restores all chrome and TalkDetail.
    /// </summary>
    public void HideFullScreen()
    {      
        NonFull.SetActive(false);

        // Speed 0 freezes the bubbles where they are; they resume only when a later tap sets speed
        // back to 1.
        CenterVoce.GetComponent<Animator>().speed = 0f;
        LeftVoce.GetComponent<Animator>().speed = 0f;
        RightVoce.GetComponent<Animator>().speed = 0f;

        TalkDetail.SetActive(true);

        BigButtons.SetActive(true);
        CommonHeader.SetActive(true);
        CommonFooter.SetActive(true);

        UpdateMenu.SetActive(true);

    }

    /// <summary>
    /// Toggles full screen, using whether BigButtons is active as the current mode.
    /// </summary>
    public void ViewFullScreen()
    {
        // Entering full screen hides the chrome and TalkDetail together.
        if (BigButtons.activeInHierarchy)
        {
            NonFull.SetActive(true);

            TalkDetail.SetActive(false);

            BigButtons.SetActive(false);
            CommonHeader.SetActive(false);
            CommonFooter.SetActive(false);

            UpdateMenu.SetActive(false);
        }
        else
        {
            // Leaving through this branch restores the chrome but leaves TalkDetail hidden and the
            // bubble animators unchanged.
            NonFull.SetActive(false);

            BigButtons.SetActive(true);
            CommonHeader.SetActive(true);
            CommonFooter.SetActive(true);

            UpdateMenu.SetActive(true);
        }
    }

    /// <summary>
    /// Writes the pushed talk into DataManeger, marked as read and flagged as coming from a push,
    /// before loading the Collection scene. The values must be in place before LoadLevelAnime is
    /// called.
    /// </summary>
    public void GoToTalk(){
        DataManeger.Instance.isPush = true;
        DataManeger.Instance.SelectedCharaName = DataManeger.Instance.push_story_talk_data.chara_name;
        TUserEpisodeTalk t_user_episoed_talk = new TUserEpisodeTalk();
        t_user_episoed_talk.episode_talk_id = DataManeger.Instance.push_story_talk_data.episode_talk_id;
        t_user_episoed_talk.is_read = "1";
        DataManeger.Instance.t_user_episode_talk = t_user_episoed_talk;
        LoadingManager.Instance.LoadLevelAnime("Collection");
    }

    /// <summary>
    /// Deactivates the banner only after its closing animation completes.
    /// </summary>
    public void ClosePushBg(){
        CommonPopupManager.Instance.CloseLerpAlphaScale(PushBg,()=>{
            PushBg.SetActive(false);
        });
    }

    /// <summary>
    /// Chooses exactly one of two follow-ups: the push-talk banner when push data exists, otherwise
    /// the voiced greeting.
    /// </summary>
    public void CloseInfomationPopup() {

        Debug.Log("CloseInfomationPopup");
        if (DataManeger.Instance.push_story_talk_data != null)
        {
            PushBg.GetComponent<PushBg>().SetData(DataManeger.Instance.push_story_talk_data.chara_name, DataManeger.Instance.push_story_talk_data.title, DataManeger.Instance.push_story_talk_data.chara_id);
            CommonPopupManager.Instance.OpenLerpAlphaScale(PushBg, () =>
            {
            });
        }
        else
        {
            StartVoice();
        }
    }

    /// <summary>
    /// Refreshes the nodes first so the panel fades in already showing current mission states.
    /// </summary>
    public void TappedBegginerMission() {
        SetBeginnerMissionNodes();
        CommonPopupManager.Instance.LerpAlphaScale(BeginnerMission.GetComponent<CanvasGroup>(), 0f, 1f, 1.4f, 1f, 0.15f, () => {
        });
    }

    /// <summary>
    /// Each node of the mission panel shows its mission's state (try button or stamp).
    /// </summary>
    void SetBeginnerMissionNodes() {
        // With no mission data the nodes keep whatever they showed before.
        TBeginnerMission[] missions = UserStatusManager.Instance.getBeginnerMission();
        if (missions == null) { return; }
        // Every node is compared with every mission by id. A node with no match is left unchanged;
        // if ids repeat, the last matching mission's SetData wins.
        foreach (BeginerMissionNode node in BeginnerMission.GetComponentsInChildren<BeginerMissionNode>(true)) {
            foreach (TBeginnerMission mission in missions) {
                if (mission.beginner_mission_id.Equals(node.beginner_mission_id)) { node.SetData(mission); }
            }
        }
    }

    /// <summary>
    /// After the fade-out, this only marks the news as shown; it does not open the information
    /// popup.
    /// </summary>
    public void CloseBeginnerMission() {
        CommonPopupManager.Instance.LerpAlphaScale(BeginnerMission.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1.1f, 0.15f, () => {

            BeginnerMission.SetActive(false);
            if (isShowNews == false)
            {
                isShowNews = true;
            }
           
        });
    }

    /// <summary>
    /// Sets the BGM here because Start skips its own SetBGMStory call when the login bonus popup is
    /// shown.
    /// </summary>
    public void CloseLoginBouns() {
        BgmPlayer.Instance.SetBGMStory("main_arrange");
        CommonPopupManager.Instance.LerpAlphaScale(LoginBouns.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1.1f, 0.15f, () => {

            LoginBouns.SetActive(false);
            // The bonus is removed only after the fade finishes, inside the callback.
            UserStatusManager.Instance.RemoveLoginBonus();

            // If cleared missions are waiting, the refreshed mission panel opens next; otherwise
            // the information popup opens and the news flag is set.
            if (UserStatusManager.Instance.CheckMissionClearCount() > 0)
            {
                SetBeginnerMissionNodes();
                CommonPopupManager.Instance.LerpAlphaScale(BeginnerMission.GetComponent<CanvasGroup>(), 0f, 1f, 1.4f, 1f, 0.15f, () => {
                });
            }
            else if (UserStatusManager.Instance.CheckMissionClearCount() > 0)
            {
                CommonPopupManager.Instance.LerpAlphaScale(BeginnerMission.GetComponent<CanvasGroup>(), 0f, 1f, 1.4f, 1f, 0.15f, () => {
                });
            }
            else
            {
                CommonPopupManager.Instance.viewInformationPopup();
                isShowNews = true;
            }

               
        });
    }

	/// <summary>
	/// Runs before Start, so the loader and Instance are ready for Start's StartVoice call and for
	/// any tap.
	/// </summary>
	void Awake()
	{
		if (Instance == null) {Instance = this;}

		// The loader is added as a component on this object, so it is destroyed along with the
		// scene controller.
		cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
		NextTitle.text = Me.Instance.getNextTitle();


	}


   //新着通知表示用関数
    void StartVoice(){
        // Starts by announcing unlocks, then plays one greeting from a displayed character.
        Debug.Log("Me.Instance.getMasterLevel() :: " + Me.Instance.getMasterLevel());
        // Each level milestone prompts only once per device, because its PlayerPrefs key is
        // written before the prompt. A player reaching level 41 in one jump triggers all three
        // ShowSelect calls in this single pass.
        if (int.Parse(Me.Instance.getMasterLevel()) >= 25 && !PlayerPrefs.HasKey("LEVEL25"))
        {

            PlayerPrefs.SetInt("LEVEL25", 1);
                SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("LV25クリア!", "トークルーム【中庭】が\n解放されました！\n今すぐトークルームへ行きますか？", "あとで", "はい", (IsSuccess) =>
                {
                                if (IsSuccess)
                                {

                            SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("GroupTalk");
                        }
                });

        }

        if (int.Parse(Me.Instance.getMasterLevel()) >= 30 && !PlayerPrefs.HasKey("LEVEL30"))
        {

            PlayerPrefs.SetInt("LEVEL30", 1);
            SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("LV30クリア!", "マイページに2人設置できるように\nなりました！\n今すぐ設置しに行きますか？", "あとで", "はい", (IsSuccess) =>
                {
                if (IsSuccess)
                {
                    SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("LockerRoom");
                    }
                });
        }

        if (int.Parse(Me.Instance.getMasterLevel()) >= 40 && !PlayerPrefs.HasKey("LEVEL40"))
        {

            PlayerPrefs.SetInt("LEVEL40", 1);
            SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("LV40クリア!", "トークルーム【談話室】が\n解放されました！\n今すぐトークルームへ行きますか？", "あとで", "はい", (IsSuccess) =>
                {
                if (IsSuccess)
                {

                    SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("GroupTalk");
                }
                });
        }

        // No greeting plays when the center character id is "0" or the tutorial id is 0.
        if (DataManeger.Instance.t_user_mypage.center_user_chara_id.Equals("0")) { return; }

        if (DataManeger.Instance.TutorialID == 0){ return; }

        // Defaults to the center caption; a number_of_people value other than "1" or "2" keeps
        // this box and id 0 and leaves the bubbles unchanged.
        Text c_place = CenterVoceText;

       


        int id = 0;

        if (DataManeger.Instance.t_user_mypage.number_of_people.Equals("1"))
        {
            id = int.Parse(DataManeger.Instance.t_user_mypage.center_user_chara_id) - 1;
            CenterVoce.SetActive(true);
            LeftVoce.SetActive(false);
            RightVoce.SetActive(false);
        }


        // Range(0, 2) returns 0 or 1, so each side has an even chance to speak.
        if (DataManeger.Instance.t_user_mypage.number_of_people.Equals("2"))
        {

            int index = UnityEngine.Random.Range(0, 2);

            if (index == 0)
            {
                c_place = LeftVoceText;

                CenterVoce.SetActive(false);
                LeftVoce.SetActive(true);
                RightVoce.SetActive(false);
                id = int.Parse(DataManeger.Instance.t_user_mypage.left_user_chara_id) - 1;

            }
            else
            {
                c_place = RightVoceText;

                CenterVoce.SetActive(false);
                LeftVoce.SetActive(false);
                RightVoce.SetActive(true);
                id = int.Parse(DataManeger.Instance.t_user_mypage.right_user_chara_id) - 1;

            }

        }


        // Clamps a side id of "0", which gives -1, back to element 0.
        if (id < 0)
        {
            id = 0;
        }


        string filename = string.Empty;
        string voice_text = string.Empty;



        // Uses the same device-hour slots as the tap handlers: 5 to 10, 11 to 16, then everything
        // else.
        if (System.DateTime.Now.Hour >= 5 && System.DateTime.Now.Hour <= 10)
        {
            filename = Morning[id];
            voice_text = MorningText[id];

        }
        else if (System.DateTime.Now.Hour >= 11 && System.DateTime.Now.Hour <= 16)
        {
            filename = Noon[id];
            voice_text = NoonText[id];
        }
        else
        {
            filename = Night[id];
            voice_text = NightText[id];
        }

		// Records which character is speaking on SoundEffectPlayer, as the zero-based id.
		SoundEffectPlayer.Instance.VoiceActor = id;

        // This path sets the bubble's text but does not reset its Animator flags, unlike the tap
        // handlers.
        cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/voice/", filename, 1, (isSuccess, bundle) =>
        {
            if (isSuccess && bundle != null)
            {
               
                string filepath = string.Empty;
                foreach (string name in bundle.GetAllAssetNames())
                {
                    filepath = name;
                }
                AudioClip clip = bundle.LoadAsset<AudioClip>(filepath);
                VoicePlayer.instance.PlayVoice(clip);

                StartCoroutine(MessageRendering(voice_text, c_place));

            }


        });


	}



    /// <summary>
    /// Types the caption one character at a time, then, once the voice has stopped, marks every
    /// active bubble as finished talking.
    /// </summary>
    public IEnumerator  MessageRendering(string messageTxt, Text messageBox) {
                
		// Removes only ASCII spaces; other whitespace characters stay in the caption.
		messageTxt = messageTxt.Replace(" ", string.Empty);


		yield return new WaitForSeconds(0.07f);
        // The loop runs from an empty string up to the full text. For "hello", that is 6 steps,
        // about 0.07 + 6 × 0.15 = 0.97 seconds.
        for (int i = 0; i <= messageTxt.Length; i++)
        {
            messageBox.text = messageTxt.Substring(0, i);
            yield return new WaitForSeconds(0.15f);
        }
            
        // Waits one frame at a time until VoicePlayer's source stops.
        while (VoicePlayer.instance.As.isPlaying){yield return null;}

        // Each active bubble is flagged, not only messageBox's own bubble.
        if (CenterVoce.activeInHierarchy)
        {
            CenterVoce.GetComponent<Animator>().SetBool("iSTalkFinish", true);
        }
        if (LeftVoce.activeInHierarchy)
        {
            LeftVoce.GetComponent<Animator>().SetBool("iSTalkFinish", true);
        }
        if (RightVoce.activeInHierarchy)
        {
            RightVoce.GetComponent<Animator>().SetBool("iSTalkFinish", true);
        }
	}

    // Use this for initialization
    void Start()
    {
        NextLevelStory();
        // Added at Start, alongside the loader added in Awake.
        lockerRoomApi = gameObject.AddComponent<LockerRoomAPI>();
        // A claimable bonus with at least one entry opens the bonus popup, and the rest of the
        // chain continues from CloseLoginBouns. A claimable bonus with no entries opens nothing
        // here.
        if (UserStatusManager.Instance.CheckCanGetLoginBonus() == true)
        {
            if (UserStatusManager.Instance.getLoginBonus().Length > 0)
            {
                CommonPopupManager.Instance.LerpAlphaScale(LoginBouns.GetComponent<CanvasGroup>(), 0f, 1f, 1.4f, 1f, 0.15f, () => {
                });
            }
        }
        else
        {
            // Only a finished tutorial ("1") gets the news or greeting. The first visit shows the
            // information popup; later visits check for the birthday image and then play
            // StartVoice.
            if (Me.Instance.getIsTutoFinish().Equals("1"))
            {
               
                if (!DataManeger.Instance.isShowNews){
                    CommonPopupManager.Instance.viewInformationPopup();
                    isShowNews = true;

                }else{
                    // A non-empty flag requests the birthday image; the popup opens only when the
                    // request succeeds.
                    if (!DataManeger.Instance.is_bd_sakuya_2017.Equals(string.Empty))
                    {
                        SingletonMonoBehaviour<LoadImageProgress>.Instance.ContinueRequest(7, UserStatusManager.Instance.GetBirthdayFile(), (isSuccess, result) =>
                        {
                            if (isSuccess)
                            {

                                Instance.BirthPopup.SetActive(true);
                                Instance.BirthImage.sprite = result;
                                

                            }
                        });
                    }

                    StartVoice();
                }

            }

            // Set here only on the no-bonus path; CloseLoginBouns sets the same track for the
            // bonus path.
            BgmPlayer.Instance.SetBGMStory("main_arrange");
        }
        // A value of "1" selects the center layout; every other value builds the left and right
        // pair.
        if (DataManeger.Instance.t_user_mypage.number_of_people == "1")
        {
            Center.SetActive(true);
            Left.SetActive(false);
            Right.SetActive(false);


         
            AvaterSet.SetOrigin(DataManeger.Instance.t_user_mypage.center_user_chara_id);

            int index = 0;

            // SetAvator runs for each outfit whose is_set is "1". index ends at the last such
            // outfit, or stays 0 if none are set, and the eye choice below reads that outfit.
            for (int i = 0; i < DataManeger.Instance.t_user_mypage.center_user_chara.Length; i++)
            {
                if (DataManeger.Instance.t_user_mypage.center_user_chara[i].is_set.Equals("1"))
                {
                    index = i;
                    SetAvator(DataManeger.Instance.t_user_mypage.center_user_chara[i], AvaterSet, DataManeger.Instance.t_user_mypage.center_user_chara_id);
                }
            }

			// Picks the eye overlay from the head file name: names containing "all" on ids 3, 4 or
			// 7 use the shifted sprites, one specific head file clears the overlay, and everything
			// else uses the plain per-id sprite.
			if (DataManeger.Instance.t_user_mypage.center_user_chara[index].head.file_name.Contains("all"))
			{
				if(DataManeger.Instance.t_user_mypage.center_user_chara_id.Equals("3")
					|| DataManeger.Instance.t_user_mypage.center_user_chara_id.Equals("4")
					|| DataManeger.Instance.t_user_mypage.center_user_chara_id.Equals("7"))
				{
					Debug.Log("魔法服用目");
					// For example, id "4" reads Eyes[11].
					CenterEye.sprite = Eyes[int.Parse(DataManeger.Instance.t_user_mypage.center_user_chara_id) + 7];
				}else{
					CenterEye.sprite = Eyes[int.Parse(DataManeger.Instance.t_user_mypage.center_user_chara_id)];
				}


			}
            else if (DataManeger.Instance.t_user_mypage.center_user_chara[index].head.file_name.Contains("2a-h-3")){
                Debug.Log("サクヤ誕生日用");
                // Uses the transparent sprite rather than an Eyes entry for this head.
                CenterEye.sprite = transparent;
            }
			else{
                // Raw id, so id "2" reads Eyes[2].
                CenterEye.sprite = Eyes[int.Parse(DataManeger.Instance.t_user_mypage.center_user_chara_id)];
            }
        }
        else
        {
			// Each side repeats the center's outfit scan and eye choice with its own data and
			// AvaterSet.
			Center.SetActive(false);
			Left.SetActive(true);
			Right.SetActive(true);


            AvaterSetLeft.SetOrigin(DataManeger.Instance.t_user_mypage.left_user_chara_id);
            AvaterSetRight.SetOrigin(DataManeger.Instance.t_user_mypage.right_user_chara_id);

            int index = 0;

			for (int i = 0; i < DataManeger.Instance.t_user_mypage.left_user_chara.Length; i++)
			{
				if (DataManeger.Instance.t_user_mypage.left_user_chara[i].is_set.Equals("1"))
				{
					index = i;
					SetAvator(DataManeger.Instance.t_user_mypage.left_user_chara[i],AvaterSetLeft, DataManeger.Instance.t_user_mypage.left_user_chara_id);

				}
			}

			if (DataManeger.Instance.t_user_mypage.left_user_chara[index].head.file_name.Contains("all"))
			{
				if(DataManeger.Instance.t_user_mypage.left_user_chara_id.Equals("3")
						|| DataManeger.Instance.t_user_mypage.left_user_chara_id.Equals("4")
						|| DataManeger.Instance.t_user_mypage.left_user_chara_id.Equals("7"))
				{
					Debug.Log("魔法服用目");
					LeftEye.sprite = Eyes[int.Parse(DataManeger.Instance.t_user_mypage.left_user_chara_id) + 7];
				}else{
					LeftEye.sprite = Eyes[int.Parse(DataManeger.Instance.t_user_mypage.left_user_chara_id)];
				}


			}
            else if (DataManeger.Instance.t_user_mypage.left_user_chara[index].head.file_name.Contains("2a-h-3")){
                Debug.Log("サクヤ誕生日用");
                LeftEye.sprite = transparent;
            }
			else{
                LeftEye.sprite = Eyes[int.Parse(DataManeger.Instance.t_user_mypage.left_user_chara_id)];
            }

			// Resets index before scanning the right side, so the left side's last match does not
			// carry over.
			index = 0;
			for (int i = 0; i < DataManeger.Instance.t_user_mypage.right_user_chara.Length; i++)
            {
				if (DataManeger.Instance.t_user_mypage.right_user_chara[i].is_set.Equals("1"))
				{
					index = i;
					SetAvator(DataManeger.Instance.t_user_mypage.right_user_chara[i],AvaterSetRight, DataManeger.Instance.t_user_mypage.right_user_chara_id);
				}
			}

			if (DataManeger.Instance.t_user_mypage.right_user_chara[index].head.file_name.Contains("all"))
			{
				if(DataManeger.Instance.t_user_mypage.right_user_chara_id.Equals("3")
						|| DataManeger.Instance.t_user_mypage.right_user_chara_id.Equals("4")
						|| DataManeger.Instance.t_user_mypage.right_user_chara_id.Equals("7"))
				{
					Debug.Log("魔法服用目");
					RightEye.sprite = Eyes[int.Parse(DataManeger.Instance.t_user_mypage.right_user_chara_id) + 7];
				}else{
					RightEye.sprite = Eyes[int.Parse(DataManeger.Instance.t_user_mypage.right_user_chara_id)];
				}


			}
            else if (DataManeger.Instance.t_user_mypage.right_user_chara[index].head.file_name.Contains("2a-h-3")){
                Debug.Log("サクヤ誕生日用");
                RightEye.sprite = transparent;
            }
			else{
				RightEye.sprite = Eyes[int.Parse(DataManeger.Instance.t_user_mypage.right_user_chara_id)];
			}

        }



        // Runs after the layout and popup calls above have been made.
        LoadingManager.Instance.LoadAnimeWaitFinish();

        // After the tutorial, the beginner missions are cleared unless all of them are already
        // complete.
        if(Me.Instance.getIsTutoFinish().Equals("1")){
            if (UserStatusManager.Instance.AllClearBeginnerMission()){

            }else{

                UserStatusManager.Instance.ClearBeginnerMisson();

            }
        }

    }

    /// <summary>
    /// Refreshes user status from the server. A failed request leaves every stored value unchanged.
    /// </summary>
    public void UpdateUserStatus()
    {

        TopAPI topApi = gameObject.AddComponent<TopAPI>();
        // Adds a new TopAPI component each time this is called.
        topApi.RequestInit((bool isSuccess, Top _top) =>
        {
            if (isSuccess)
            {
                SetTopData(_top);

                if (Me.Instance.getIsTutoFinish().Equals("0"))
                {
                    //エミュレータ動作用
                    if (DataManeger.Instance.TutorialID >= 14)                     
                    {
                        // From tutorial id 14 or above, at least 10 gift badges advance the id to
                        // 15. For example, 14 with 12 badges becomes 15, while 14 with 9 badges
                        // stays 14.
                        if (_top.user_status.badges.badge_gift >= 10){                           
                            DataManeger.Instance.SetTutorialID(15);                           
                        }                                               
                    }else{
                        
                        // With the tutorial unfinished and the id below 14, the id resets to 0.
                        DataManeger.Instance.SetTutorialID(0);

                    }
                }


            }

        });
    }

    /// <summary>
    /// Copies the server snapshot into UserStatusManager and DataManeger. It does not rebuild the
    /// avatars already on screen.
    /// </summary>
    private void SetTopData(Top top)
    {


        UserStatusManager.Instance.SetUserStatus(top.user_status);

        //マイページを更新
        UserStatusManager.Instance.isSetData = true;

        //部屋Setに必要なデータ
        DataManeger.Instance.badge = top.user_status.badges;
        DataManeger.Instance.charaData = top.user_status.chara_data;
        // Only the first my-page record is kept.
        DataManeger.Instance.t_user_mypage = top.user_status.t_user_mypage[0];
        DataManeger.Instance.t_assete_bunlde = top.user_status.t_asset_bundle;
        DataManeger.Instance.push_story_talk_data = top.user_status.push_story_talk_data;

    }





	/// <summary>
	/// Loads one image and applies it to avaterSet under the character number as a string, then
	/// calls back. When the load fails, the callback is never called.
	/// </summary>
	public void GetItemImageCallBack(string filename, int charaname, LockerRoomAvaterSetManager avaterSet, CallBack callback) {
		Debug.Log("GetItemImageCallBack :: " + filename);


		string chara = charaname.ToString();

        LoadImageProgress.Instance.ContinueRequest(6, filename, (isSuccess, result) =>
        {
            if(isSuccess){

                avaterSet.SetingToParts(chara, result, filename);

                // Drops this reference so UnloadUnusedAssets can free sprites that nothing else
                // holds.
                result = null;

                //クリエイトしたものは削除しておく
                Resources.UnloadUnusedAssets();

                callback(true);
            }

        });
	}


    /// <summary>
    /// Requests every outfit part for one character; each part is its own async load, so parts can
    /// be applied in a different order than they are requested.
    /// </summary>
    public void SetAvator(TAvatorItemSetMasterTable avatorItemSetMaster, LockerRoomAvaterSetManager avaterSet, string chara_id)
    {

        // IndexOf > 0 means a head name that begins with "all" does not count as a match here. A
        // match also applies the default inner layer.
        if (avatorItemSetMaster.head.file_name.IndexOf("all") > 0)
        {
            SetImage(avatorItemSetMaster.head, (int.Parse(chara_id) - 1), avaterSet);
            avaterSet.SetDefaultInnerNaked(chara_id);
        }
        else
        {
            SetImage(avatorItemSetMaster.head, (int.Parse(chara_id) - 1), avaterSet);

        }

        // The chara_id - 1 value travels down as the character number; for example, "3" becomes 2,
        // and SetingToParts receives "2".
        SetImage(avatorItemSetMaster.neck, (int.Parse(chara_id) - 1), avaterSet);

        // With both outer and inner set and named, only the outer's "_front" image is loaded, over
        // the default inner. With the outer set and the inner "0", the plain outer is loaded over
        // the default inner. In any other case each layer goes through SetImage's own checks.
        if (!avatorItemSetMaster.outer.file_name.Equals(string.Empty) && !avatorItemSetMaster.inner.file_name.Equals(string.Empty) && avatorItemSetMaster.outer.is_set.Equals("1") && avatorItemSetMaster.inner.is_set.Equals("1"))
        {
            SetImageFront(avatorItemSetMaster.outer, (int.Parse(chara_id) - 1), avaterSet);
            avaterSet.SetDefaultInnerNaked(chara_id);
            Debug.Log("SetAvator 000 :: " + avatorItemSetMaster.outer.file_name);
        }else if(avatorItemSetMaster.outer.is_set.Equals("1") && avatorItemSetMaster.inner.is_set.Equals("0")){
            Debug.Log("SetAvator 001 :: " + avatorItemSetMaster.outer.file_name);
            SetImage(avatorItemSetMaster.outer, (int.Parse(chara_id) - 1), avaterSet);
            avaterSet.SetDefaultInnerNaked(chara_id);
        }
        else
        {
            Debug.Log("SetAvator 002 :: " + avatorItemSetMaster.outer.file_name);
            SetImage(avatorItemSetMaster.outer, (int.Parse(chara_id) - 1), avaterSet);
			SetImage(avatorItemSetMaster.inner, (int.Parse(chara_id) - 1), avaterSet);
        }

		// The back piece is requested only when the outer is set; it calls GetItemImage directly
		// with outer_back as the file name.
		if(avatorItemSetMaster.outer.is_set.Equals("1") && !avatorItemSetMaster.outer_back.Equals(string.Empty)){
			GetItemImage(avatorItemSetMaster.outer_back, (int.Parse(chara_id) - 1), avaterSet);
		}

        // Bottoms, shoes and naked are requested last, each skipped by SetImage when unset or
        // unnamed.
        SetImage(avatorItemSetMaster.bottoms, (int.Parse(chara_id) - 1), avaterSet);
        SetImage(avatorItemSetMaster.shoes, (int.Parse(chara_id) - 1), avaterSet);
        SetImage(avatorItemSetMaster.naked, (int.Parse(chara_id) - 1), avaterSet);
    }

	/// <summary>
	/// Adds no is_set or empty-name check of its own; SetAvator checks both layers before calling
	/// it.
	/// </summary>
	void SetImageFront(AvatorItem avatorItem, int chara_id, LockerRoomAvaterSetManager avaterSet){
		Debug.Log("SetImage :: " + avatorItem.file_name);
		// For example, an outer named "coat" loads "coat_front".
		var filename = avatorItem.file_name + "_front";
		GetItemImage(filename,chara_id,avaterSet);
	}

    void SetImage(AvatorItem avatorItem, int chara_id, LockerRoomAvaterSetManager avaterSet)
    {
        Debug.Log("SetImage :: " + avatorItem.file_name);
        var filename = avatorItem.file_name;
		// Loads a part only when it has a file name and its is_set is "1".
		if (!filename.Equals(string.Empty) && avatorItem.is_set.Equals("1"))
        {
			GetItemImage(filename,chara_id,avaterSet);
        }

    }
    /// <summary>
    /// 画像を取得してセットする
    /// </summary>
    /// <param name="filename">取得したい画像のFilename</param>
    /// <param name="charaname">セットするキャラクター</param>
    /// <param name="avaterSet">セットするアバタークラス</param>
    public void GetItemImage(string filename, int charaname, LockerRoomAvaterSetManager avaterSet)
    {
        //セットするアイテムの画像を取得
        Debug.Log("GetItemImage :: " + filename);

        // Holds the loaded sprite before it is passed on to SetingToParts.
        Sprite work;

        // セットするスプライトの選択

        string chara = charaname.ToString();
        // The network indicator is hidden whether or not the image arrives.
        SingletonMonoBehaviour<LoadingManager>.Instance.ShowNetWorkLoading();
        LoadImageProgress.Instance.ContinueRequest(6, filename, (isSuccess, result) =>
        {

            if (isSuccess){

                SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();
                Debug.Log(filename);


                    work = result;
                    avaterSet.SetingToParts(chara, work,filename);

                   
                
            }
            else
            {
                SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();
            }

        });
    }

    void OnEnable()
    {
        
    }

    /// <summary>
    /// Prepares the page based on tutorial state: finished ("1"), state "2", or any other value.
    /// </summary>
    void SetUpMypage(){

        SingletonMonoBehaviour<UserStatusManager>.Instance.getMypageMsgBadge();

        if (Me.Instance.getIsTutoFinish().Equals("1"))
        {

            // When the tutorial is finished, the VoiceBg child under UI is hidden.
            gameObject.transform.Find("UI/VoiceBg").gameObject.SetActive(false);

            // Marks a queued push talk as showing whenever the queue is not empty.
            if (!GaoTalkPushWrap.isEmpty)
            {
                GaoTalkPushWrap.isShowing = true;
            }
        }
        else if(Me.Instance.getIsTutoFinish().Equals("2"))
        {
            // State "2" shows a mini loading indicator and attaches a TUserAPI.
            LoadingManager.Instance.ShowMiniLoading();
			tUser = this.gameObject.AddComponent<TUserAPI>();
        }
		else{
			// Any other state opens the automatic information popup once per run and builds the
			// voice list.
			if (!ShowNews)
			{
				CommonPopupManager.instance.ViewInformationAuto();
				ShowNews = true;
			}

			FindObjectOfType<MypageVoiceController>().MakeVoiceList();
		}

        isInit = true;

    }

    /// <summary>
    /// Leaves the shared image pool empty but non-null, creating it if needed, so the next scene
    /// starts without this scene's sprites.
    /// </summary>
    void OnDestroy(){

        if (AppUtil.ImageDataPool == null) {
			AppUtil.ImageDataPool = new Dictionary<string, Sprite> ();
		} else {
			AppUtil.ImageDataPool.Clear ();

		}
    }

    /// <summary>
    /// Only waits half a second; it changes nothing.
    /// </summary>
    IEnumerator StartMypageAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        
    }

	/// <summary>
	/// Hides the special-shop bubble, then either offers to resume a saved episode or opens the
	/// character story list.
	/// </summary>
	public void OnClickStoryBtn()
	{
		FindObjectOfType<FooterController>().HideSpecialShopFukidashi();

		// The resume prompt appears whenever save_episode_id exists in PlayerPrefs.
		if (PlayerPrefs.HasKey("save_episode_id") || PlayerPrefs.GetInt("save_episode_id") > 0)
		{
			SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectHaveSaveEpisode();
		}
		else
		{
            FooterController.instance.activeCharaStory();
		}
	}

    /// <summary>
    /// Closes the birthday popup and clears its flag.
    /// </summary>
    public void CloseBirthdayPopup(){

        BirthPopup.SetActive(false);
        // With the flag empty, Start will not request the birthday image on later visits.
        DataManeger.Instance.is_bd_sakuya_2017 = string.Empty;
    }
}
