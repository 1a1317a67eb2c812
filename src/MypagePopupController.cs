/*
 * Runs the my-page popups. Each Show method fills a panel's texts and button listeners from an
 * episode record, then fades it in and shrinks it into place with DoLerpAlphaScale; Hide methods
 * fade it out and deactivate it. A shared dim background, Bg, is shown by ShowBg and hidden by
 * HideBg. CloseAll hides both the panel and Bg, while ClosePopup hides only the panel so the next
 * popup can reuse Bg. The story path runs ShowSpStory or ShowSpVoiceStory, then SpStoryToNormal or
 * SpStoryToSp, then ShowTicketConsume or ShowSpNoCondition, and ends in OnClickStoryStart, which
 * sets StoryController.isSpecial and either consumes tickets or opens the purchase popup. Awake
 * registers the singleton and adds the request helpers that the image and voice loaders depend on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class MypagePopupController : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake only; a later instance leaves it pointing at the first one.
    /// </summary>
    public static MypagePopupController instance;
    public GameObject Bg; //Popup共通背景
    public GameObject CharaDetail; //キャラ台詞ポップアップ
    public GameObject FirstCharaSelect; //チュートリアルポップアップ
    public GameObject AlbumDetail; //アルバム詳細ポップアップ
    public GameObject BeginnerMission; //チュートリアルミッション
    public GameObject SpStory; //みみパートストーリーチェック
    public Text SpStoryTitle;
    public Text SpStoryLevel;
    public Image SpStorySampleStill;
    public Button SpStoryVoiceBtn;
    public Button SpStorySpBtn;
    public Button SpStoryNormalBtn;
    public GameObject SpVoiceStory; //みみパートスキップ
    public Text SpVoiceStoryTitle;
    public Text SpVoiceStoryLevel;
    public Image SpVoiceStoryVoiceImg;
    public Button SpVoiceStorySpBtn;
    public Button SpVoiceStoryNormalBtn;
    public GameObject TicketConsumePopup; //ストーリー開始確認
    public Text TicketConsumeStoryTitle;
    public Text TicketConsumeDescription;
    public Text TicketConsumeDescriptionFree;
    public Button TicketConsumeOkBtn;
    public Button TicketConsumeSpBanner;
    public GameObject TicketConsumeClearImg;
    public GameObject TicketImg;
    public GameObject SpDescriptionPopup; //アンロック条件説明
    public Text SpDescriptionStoryLevel;
    public GameObject SimpleSpDescriptionPopup; //アンロック条件シンプル説明
    public Text SimpleSpDescriptionStoryLevel;
    public GameObject SpNoCondition; //みみパートなし
    public GameObject SpHowTo; //みみパート条件if使い方
    public GameObject FirstMissionCharange; //チュートリアルでの解放
    public GameObject GaoTalk; //ガオちょっと
    public GameObject EventPastStoryPopup; //イベント後日譚

    /// <summary>
    /// Loads the sample still sprites for GetSampleStill and GetSampleVoiceStill.
    /// </summary>
    Api.ResRequest resRequest;
    Api.TItemAPI tItem; //アイテムAPI
    /// <summary>
    /// Fetches the voice asset bundles for PlaySampleVoice.
    /// </summary>
    CachingLoadAssetBundle cachingLoadAssetBundle; //音声だけキャッシュ

    void Awake() {
        // Only the first controller to wake registers itself and adds the helper components; a
        // second instance adds none, so its resRequest and cachingLoadAssetBundle stay null.
        if(instance == null) {
            instance = this;

            tItem = gameObject.AddComponent<Api.TItemAPI>();
            resRequest = gameObject.AddComponent<Api.ResRequest>();
            cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
        }
    }

    void Update() {
        // Polled every frame. The activeSelf check keeps the pop-in from restarting on each frame
        // while the flag stays set. The panel fades in as its scale shrinks from 1.4 to 1 over 0.2
        // s, and the incoming-message sound plays once the fade ends.
        if(GaoTalkPushWrap.isShowing && !GaoTalk.activeSelf) {
            GaoTalk.SetActive(true);
            StartCoroutine(DoLerpAlphaScale(GaoTalk.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
                SoundEffectPlayer.Instance.PlayIncomingMsg();
            }));
        }
    }

    //ガオちょっと
    public void HideGaoTalkPush() {
        // Reverse of the pop-in: alpha goes from 1 to 0 while the scale grows from 1 to 1.4, and
        // closePopup on the wrapper runs only after the fade finishes.
        StartCoroutine(DoLerpAlphaScale(GaoTalk.GetComponent<CanvasGroup>(), 1, 0, 1, 1.4f, 0.2f, () => {
            GaoTalk.GetComponent<GaoTalkPushWrap>().closePopup();
        }));
    }

    /// <summary>
    /// Handle of a running HideBg fade-out; while it is non-null, Bg is still active but fading
    /// away.
    /// </summary>
    private Coroutine bgHideRoutine;

    //全体の背景出す
    public void ShowBg() {
        // A stopped fade-out never runs its callback, so the handle is cleared and Bg deactivated
        // here; the check below then sees Bg inactive and starts a fresh fade-in instead of
        // leaving it half-faded.
        if(bgHideRoutine != null) {
            StopCoroutine(bgHideRoutine);
            bgHideRoutine = null;
            Bg.SetActive(false);
        }
        // If Bg is already up, no animation starts, so chained popups that each call ShowBg do not
        // make it flicker.
        if(!Bg.activeSelf) {
            StartCoroutine(DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 0, 1, 1, 1, 0.2f, () => {
            }));
        }
    }

    //全体の背景チョイ消し
    public void HideBg() {
        // Bg is only deactivated in the callback; a ShowBg during the 0.15 s fade-out stops it.
        if(Bg.activeSelf) {
            // The callback clears the handle before deactivating, so a later ShowBg does not try
            // to stop a coroutine that has already ended.
            bgHideRoutine = StartCoroutine(DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 1, 0, 1, 1, 0.15f, () => {
                bgHideRoutine = null;
                Bg.SetActive(false);
            }));
        }
    }

    //キャラ台詞Popupを出す(雰囲気用)
    public void ShowCharaDetail(string PreCharaId) {
        // Every child of the Bg container is hidden first so that only the one named PreCharaId
        // stays visible; the id must match a child's name under Bg.
        foreach(Transform t in CharaDetail.transform.Find("Bg").transform) {
            t.gameObject.SetActive(false);
        }
        CharaDetail.transform.Find("Bg/" + PreCharaId).gameObject.SetActive(true);
        // Shows no background itself, though HideCharaDetail does hide Bg.
        StartCoroutine(DoLerpAlphaScale(CharaDetail.GetComponent<CanvasGroup>(), 0, 1, 1, 1, 0.2f, () => {
        }));
    }

    //キャラ台詞Popupを消す
    public void HideCharaDetail() {
        //全体の背景チョイ消し
        HideBg();
        // Voice playback is stopped only after the fade ends and the panel is deactivated.
        StartCoroutine(DoLerpAlphaScale(CharaDetail.GetComponent<CanvasGroup>(), 1, 0, 1, 1, 0.15f, () => {
            CharaDetail.SetActive(false);
            VoicePlayer.instance.StopVoice();
        }));
    }

    //初回キャラ選択画面 table02-[1]
    public void ShowFirstCharaSelect() {
        SoundEffectPlayer.Instance.PlayPopupOpen();
        // The scale goes from 1.4 to 1 while alpha rises over 0.2 s, so the panel shrinks into
        // place; most Show methods below use the same parameters.
        StartCoroutine(DoLerpAlphaScale(FirstCharaSelect.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    //初回キャラ選択画面閉じる
    public void HideFirstCharaSelect() {
        CloseAll(FirstCharaSelect);
    }

    //table02-[2]
    public void ShowFirstMissionCharange() {
        SoundEffectPlayer.Instance.PlayPopupOpen();
        StartCoroutine(DoLerpAlphaScale(FirstMissionCharange.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    public void HideFirstMissionCharange() {
        // ClosePopup leaves Bg up because ShowBeginnerMission reuses it right away through ShowBg.
        ClosePopup(FirstMissionCharange);
        ShowBeginnerMission();
    }

    //アルバム詳細を出す
    public void ShowAlbumDetail(TStill still) {
        // The panel is activated at alpha 0 so AlbumDetailController can load the still's data
        // while it stays invisible; the visible fade-in is left to ShowAlbumDetailCallBack.
        AlbumDetail.GetComponent<CanvasGroup>().alpha = 0;
        AlbumDetail.SetActive(true);
        AlbumDetail.GetComponent<AlbumDetailController>().DownloadAlbumDetailData(still);
    }

    public void ShowAlbumDetailCallBack() {
        // DoLerpAlphaScale resets alpha to its start value of 0 as soon as it runs, so this alpha
        // of 1 is overwritten and the panel still fades in.
        AlbumDetail.GetComponent<CanvasGroup>().alpha = 1;
        StartCoroutine(DoLerpAlphaScale(AlbumDetail.GetComponent<CanvasGroup>(), 0, 1, 1, 1, 0.2f, () => {
        }));
    }

    //アルバムの詳細を消す
    public void HideAlbumDetail() {
        // Leaves Bg alone and keeps the scale at 1, unlike CloseAll.
        StartCoroutine(DoLerpAlphaScale(AlbumDetail.GetComponent<CanvasGroup>(), 1, 0, 1, 1, 0.2f, () => {
            AlbumDetail.SetActive(false);
            VoicePlayer.instance.StopVoice();
        }));
    }

    //****************************************
    //チュートリアルミッション
    //****************************************
    public void ShowBeginnerMission() {
        ShowBg();
        StartCoroutine(DoLerpAlphaScale(BeginnerMission.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    public void HideBeginnerMission() {
        CloseAll(BeginnerMission);
    }

    //****************************************
    //みみパートPopup
    //****************************************

    //ストーリー・イベント日譚Popupを出す
    public void ShowSpStory(MapCell episode) {
        //全体の背景出す
        ShowBg();
        // Joins name and title with " - "; for example, "Ep 3" and "Rain" give "Ep 3 - Rain".
        SpStoryTitle.text = episode.episode_name + " - " + episode.episode_title;
        SpStoryLevel.text = episode.lovers_level;
        GetSampleStill(SpStorySampleStill, episode.still_id);

        // The same buttons are reused for every episode, so old listeners are cleared first;
        // otherwise one click would also run the handlers of every episode shown before.
        SpStoryVoiceBtn.onClick.RemoveAllListeners();
        SpStoryNormalBtn.onClick.RemoveAllListeners();
        SpStorySpBtn.onClick.RemoveAllListeners();

        // Each lambda captures this call's episode, so a click acts on the episode shown now.
        SpStoryVoiceBtn.onClick.AddListener(() => {
            PlaySampleVoice(episode.sample_voice);
        });

        SpStoryNormalBtn.onClick.AddListener(() => {
            SpStoryToNormal(episode, SpStory);
        });

        SpStorySpBtn.onClick.AddListener(() => {
            SpStoryToSp(episode, SpStory);
        });

        StartCoroutine(DoLerpAlphaScale(SpStory.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    //ストーリー・イベント後日譚Popupを消す
    public void HideSpStory() {
        CloseAll(SpStory);
    }

    //ボイスPopupを出す
    public void ShowSpVoiceStory(MapCell episode) {
        //全体の背景出す
        ShowBg();

        SpVoiceStoryTitle.text = episode.episode_name + " - " + episode.episode_title;
        SpVoiceStoryLevel.text = episode.lovers_level;
        // The sample voice file name doubles as the image name; GetSampleVoiceStill appends ".png"
        // to it.
        GetSampleVoiceStill(SpVoiceStoryVoiceImg, episode.sample_voice);

        SpVoiceStoryNormalBtn.onClick.RemoveAllListeners();
        SpVoiceStorySpBtn.onClick.RemoveAllListeners();

        SpVoiceStoryNormalBtn.onClick.AddListener(() => {
            SpStoryToNormal(episode, SpVoiceStory);
        });

        SpVoiceStorySpBtn.onClick.AddListener(() => {
            SpStoryToSp(episode, SpVoiceStory);
        });

        StartCoroutine(DoLerpAlphaScale(SpVoiceStory.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    public void HideSpVoiceStory() {
        CloseAll(SpVoiceStory);
    }

    //****************************************
    //ストーリー開始確認Popup (チケット画面からの遷移)
    //****************************************
    public void ShowTicketConsume(MapCell episode, bool isSp) {
        ShowBg();

        TicketConsumeStoryTitle.text = episode.episode_name + " - " + episode.episode_title;

        // A ticket value of "0" means the story is free: the ticket image, title and counted
        // description are hidden and the free text, which carries the title itself, is shown.
        if(episode.ticket.Equals("0")) {
            TicketImg.SetActive(false);
            TicketConsumeStoryTitle.gameObject.SetActive(false);
            TicketConsumeDescription.gameObject.SetActive(false);
            TicketConsumeDescriptionFree.gameObject.SetActive(true);

            // is_special chooses the wording: "0" is a plain story, "1" a voiced one, and "2"
            // voiced with stills. Any other value leaves the text from the previous call.
            if(episode.is_special.Equals("0")) {
                TicketConsumeDescriptionFree.text = "<size=55>" + episode.episode_name + " - " + episode.episode_title + "</size>\n\n" +
                    "ストーリーを開始しますか？\n\n" +
                    "<color=#FFFF25>※一度読んだストーリーは\nチケット消費なしで読めます。</color>";
            } else if(episode.is_special.Equals("1")) {
                TicketConsumeDescriptionFree.text = "<size=55>" + episode.episode_name + " - " + episode.episode_title + "</size>\n\n" +
                    "ボイス付きストーリーを開始しますか？\n\n" +
                    "<color=#FFFF25>※一度読んだストーリーは\nチケット消費なしで読めます。</color>";
            } else if(episode.is_special.Equals("2")) {
                TicketConsumeDescriptionFree.text = "<size=55>" + episode.episode_name + " - " + episode.episode_title + "</size>\n\n" +
                    "ボイス＆スチル付きストーリーを開始しますか？\n\n" +
                    "<color=#FFFF25>※一度読んだストーリーは\nチケット消費なしで読めます。</color>";
            }
        } else {
            TicketImg.SetActive(true);
            TicketConsumeStoryTitle.gameObject.SetActive(true);
            TicketConsumeDescription.gameObject.SetActive(true);
            TicketConsumeDescriptionFree.gameObject.SetActive(false);

            if(episode.is_special.Equals("0")) {
                // For example, ticket "3" gives a prompt to consume 3 tickets.
                TicketConsumeDescription.text = "チケットを" + episode.ticket + "枚消費して\nストーリーを開始しますか？";
            } else if(episode.is_special.Equals("1")) {
                TicketConsumeDescription.text = "チケットを" + episode.ticket + "枚消費して\nボイス付きストーリーを開始しますか？";
            } else if(episode.is_special.Equals("2")) {
                TicketConsumeDescription.text = "チケットを" + episode.ticket + "枚消費して\nボイス＆スチル付きストーリーを開始しますか？";
            }
        }

        if(isSp) {
            TicketConsumeClearImg.SetActive(true);
        } else {
            TicketConsumeClearImg.SetActive(false);
        }

        // The unlock banner stays visible until Chara reports the condition met; clicking it opens
        // the unlock explanation.
        if(Chara.instance.IsClearLoveEndCondition()) {
            TicketConsumeSpBanner.gameObject.SetActive(false);
        } else {
            TicketConsumeSpBanner.gameObject.SetActive(true);
        }

        TicketConsumeOkBtn.onClick.RemoveAllListeners();
        TicketConsumeSpBanner.onClick.RemoveAllListeners();

        // isSp is captured here and later decides which is_special value StoryController receives.
        TicketConsumeOkBtn.onClick.AddListener(() => {
            OnClickStoryStart(episode, isSp);
        });

        TicketConsumeSpBanner.onClick.AddListener(() => {
            ShowSpDescription();
        });

        StartCoroutine(DoLerpAlphaScale(TicketConsumePopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    //ストーリー開始確認Popup (フッターメニューからの遷移)
    public void ShowTicketConsume() {
        // This overload rewrites no texts or listeners, so it shows whatever the last
        // ShowTicketConsume(episode, isSp) set; HideSpDescription relies on this to return to the
        // same prompt.
        ShowBg();
        StartCoroutine(DoLerpAlphaScale(TicketConsumePopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    //ストーリー開始確認Popupを止める
    public void HideTicketConsume() {
        CloseAll(TicketConsumePopup);
    }

    //アンロック条件Popup
    public void ShowSpDescription() {
        // ClosePopup rather than CloseAll, so Bg stays up under the next panel.
        ClosePopup(TicketConsumePopup);
        ShowBg();

        // Prefixing string.Empty turns the level value into a string for the label.
        SpDescriptionStoryLevel.text = string.Empty + Chara.instance.GetLoveEndConditionLv();
        StartCoroutine(DoLerpAlphaScale(SpDescriptionPopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    //アンロック条件Popup
    public void ShowSimpleSpDescription() {
        ShowBg();

        SimpleSpDescriptionStoryLevel.text = string.Empty + Chara.instance.GetLoveEndConditionLv();
        StartCoroutine(DoLerpAlphaScale(SimpleSpDescriptionPopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    //アンロック条件Popupを止める
    public void HideSpDescription() {
        ClosePopup(SpDescriptionPopup);
        ShowTicketConsume();
    }

    public void HideSimpleSpDescription() {
        CloseAll(SimpleSpDescriptionPopup);
    }

    //****************************************
    //ないとき
    //****************************************
    public void ShowSpNoCondition(TEpisode episode) {
        ShowBg();

        // These Find paths must match the prefab hierarchy; the labels show the episode's required
        // level beside the user's current level.
        SpNoCondition.transform.Find("PopupBg/NeedLvImg/LvText").GetComponent<Text>().text = episode.lovers_level;
        SpNoCondition.transform.Find("PopupBg/LvBg/NowLvText").GetComponent<Text>().text = SingletonMonoBehaviour<UserStatusManager>.Instance.GetMasterLevel();

        // Cleared before adding, so each display binds the button only to the current episode.
        SpNoCondition.transform.Find("PopupBg/LoveLvButton").GetComponent<Button>().onClick.RemoveAllListeners();

        SpNoCondition.transform.Find("PopupBg/LoveLvButton").GetComponent<Button>().onClick.AddListener(() => {
            ShowSpStoryHowTo(episode);
        });

        StartCoroutine(DoLerpAlphaScale(SpNoCondition.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    public void HideSpNoCondition() {
        CloseAll(SpNoCondition);
    }

    //****************************************
    //みみパート解放条件説明Popup
    //****************************************
    public void ShowSpStoryHowTo(TEpisode episode) {
        // The no-condition panel is replaced by this explanation while Bg stays up.
        ClosePopup(SpNoCondition);
        ShowBg();

        SpHowTo.transform.Find("Bg1/UseCandyBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        SpHowTo.transform.Find("Bg2/ToTalkBtn").GetComponent<Button>().onClick.RemoveAllListeners();

        SpHowTo.transform.Find("Bg1/UseCandyBtn").GetComponent<Button>().onClick.AddListener(() => {
            ToUseCandy(episode, SpHowTo);
        });

        SpHowTo.transform.Find("Bg2/ToTalkBtn").GetComponent<Button>().onClick.AddListener(() => {
            ToTalk(SpHowTo);
        });

        StartCoroutine(DoLerpAlphaScale(SpHowTo.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }

    public void HideSpStoryHowTo() {
        CloseAll(SpHowTo);
    }


    /// <summary>
    /// Overload opened from the beginner mission panel; its candy button uses the ToUseCandy
    /// overload that takes no episode.
    /// </summary>
    public void ShowSpStoryHowTo() {
        ClosePopup(BeginnerMission);
        ShowBg();

        SpHowTo.transform.Find("Bg1/UseCandyBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        SpHowTo.transform.Find("Bg2/ToTalkBtn").GetComponent<Button>().onClick.RemoveAllListeners();

        SpHowTo.transform.Find("Bg1/UseCandyBtn").GetComponent<Button>().onClick.AddListener(() => {
            ToUseCandy(SpHowTo);
        });

        SpHowTo.transform.Find("Bg2/ToTalkBtn").GetComponent<Button>().onClick.AddListener(() => {
            ToTalk(SpHowTo);
        });

        StartCoroutine(DoLerpAlphaScale(SpHowTo.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () => {
        }));
    }



    //****************************************
    //イベント後日譚Popup
    //****************************************
    public void HideEventPastStoryPopup() {
        CloseAll(EventPastStoryPopup);
    }

    //****************************************
    //Popup関連
    //****************************************
    public void ClosePopup(GameObject go) {
        // The panel fades out as its scale grows from 1 to 1.4 over 0.15 s, then it is deactivated
        // and any voice stops; Bg is untouched.
        StartCoroutine(DoLerpAlphaScale(go.GetComponent<CanvasGroup>(), 1, 0, 1, 1.4f, 0.15f, () => {
            go.SetActive(false);
            VoicePlayer.instance.StopVoice();
        }));
    }

    public void CloseAll(GameObject go) {
        // Also starts the Bg fade-out, so this is the exit for a popup flow that is ending.
        HideBg();
        StartCoroutine(DoLerpAlphaScale(go.GetComponent<CanvasGroup>(), 1, 0, 1, 1.4f, 0.15f, () => {
            go.SetActive(false);
            VoicePlayer.instance.StopVoice();
        }));
    }

    public void SpStoryToNormal(MapCell episode, GameObject go) {
        ClosePopup(go);
        ShowTicketConsume(episode, false);
    }

    public void SpStoryToSp(MapCell episode, GameObject go) {
        // Episodes with is_special "0" ignore the special button. Both levels are parsed as
        // integers: lovers_level "10" against a master level of "12" goes on to the ticket prompt
        // with isSp true, while "15" opens the no-condition popup.
        if(!episode.is_special.Equals("0")) {
            if(int.Parse(episode.lovers_level) <= int.Parse(SingletonMonoBehaviour<UserStatusManager>.Instance.GetMasterLevel())) {
                ClosePopup(go);
                ShowTicketConsume(episode, true);
            } else {
                ClosePopup(go);
                ShowSpNoCondition(episode);
            }
        }
    }

    //チケット消費をしてストーリー開始
    private void OnClickStoryStart(MapCell episode, bool isSp) {
        // The OK button is disabled so a second tap cannot start another request; here it is
        // re-enabled only in the purchase branch.
        TicketConsumeOkBtn.enabled = false;
        CloseAll(TicketConsumePopup);

        if(isSp) {
            // With isSp the episode's own is_special number is passed on, so an episode marked "0"
            // still yields 0.
            StoryController.isSpecial = int.Parse(episode.is_special);
        } else {
            StoryController.isSpecial = 0;
        }
        

        // Free and purchased tickets are checked separately, never added together: with 2 free and
        // 2 bought, a 3-ticket episode fails both checks and the buy popup opens.
        if(int.Parse(SingletonMonoBehaviour<Me>.Instance.getFreeTicket()) >= int.Parse(episode.ticket) || int.Parse(SingletonMonoBehaviour<Me>.Instance.getBuyTicket()) >= int.Parse(episode.ticket)) {
            FindObjectOfType<CharaStoryController>().ConsumeTicket(episode);
        } else {
            SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectBuyItem();
            TicketConsumeOkBtn.enabled = true;
        }
    }

    public void ToTalk(GameObject go) {
        // The go argument is not used; this loads the GroupTalk scene with a fade.
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("GroupTalk");
    }

    public void ToGacha(GameObject go) {
        CloseAll(go);
        FooterController.instance.activeGacha();
    }

    private void GetSampleStill(Image img, string still_id) {
        // The still id becomes a file name; for example, "st_01" becomes "st_01.png".
        string path = still_id;

        path += ".png";


        if(path != null) {
            // If the request fails, the Image keeps its previous sprite, which may belong to the
            // last episode shown.
            resRequest.GetSampleStillImage(path, (isSuccess, sp) => {
                if(isSuccess) {
                    img.sprite = sp;
                    sp = null;
                }
            });
        }
    }

    private void GetSampleVoiceStill(Image img, string fileName) {
        fileName += ".png";

        if(fileName != null) {
            resRequest.GetSampleStillImage(fileName, (isSuccess, sp) => {
                if(isSuccess) {
                    img.sprite = sp;
                    sp = null;
                }
            });
        }
    }

    private void PlaySampleVoice(string fileName) {
        // Skips null or empty names. The file name serves as both the bundle name and the
        // AudioClip name inside the bundle.
        if(StringUtil.isNotNullOrNotEmpty(fileName)) {
            cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/voice/" + fileName, fileName, 1, (isSuccess, bundle) => {
                if(isSuccess && bundle != null) {
                    VoicePlayer.instance.PlayVoice(bundle.LoadAsset<AudioClip>(fileName));
                    bundle = null;
                }
            });
        }
    }

    private void ToUseCandy(TEpisode episode, GameObject go) {
        CloseAll(go);

        // Both ToUseCandy overloads close the popup together with Bg and then open the candy popup
        // only if the adapter singleton exists.
        if(SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance != null)
            SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.ShowUseCandyPopup();
    }

    private void ToUseCandy(GameObject go) {
        CloseAll(go);

        if(SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance != null)
            SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.ShowUseCandyPopup();
    }

    /// <summary>
    /// Activates the object first so a hidden panel can fade in, then applies the start values.
    /// Each frame the timer advances by deltaTime and alpha and scale are interpolated by
    /// timer/time. The loop ends once the timer passes time, so the end values are set explicitly
    /// before the callback runs. At 60 fps a 0.2 s fade takes about 13 frames.
    /// </summary>
    public IEnumerator DoLerpAlphaScale(CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback) {
        float timer = 0;
        c.gameObject.SetActive(true);
        c.alpha = fromAlpha;
        c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(fromScale, fromScale);
        float alpha;

        while(timer <= time) {
            timer += Time.deltaTime;
            alpha = Mathf.Lerp(fromAlpha, toAlpha, timer / time);
            c.alpha = alpha;
            c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(Mathf.Lerp(fromScale, toScale, timer / time), Mathf.Lerp(fromScale, toScale, timer / time));
            yield return null;
        }

        c.alpha = toAlpha;
        c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(toScale, toScale);

        if(callback != null) {
            callback();
        }
    }

    /// <summary>
    /// Same timing as DoLerpAlphaScale, applied to an Image's fillAmount; the fill is reset to now
    /// before the first frame.
    /// </summary>
    public IEnumerator DoLerpFillAmount(Image i, float now, float to, float time, HeartAction callback) {
        float timer = 0;
        float fill;
        i.fillAmount = now;

        while(timer <= time) {
            timer += Time.deltaTime;
            fill = Mathf.Lerp(now, to, timer / time);
            i.fillAmount = fill;
            yield return null;
        }

        i.fillAmount = to;

        if(callback != null) {
            callback();
        }
    }

    /// <summary>
    /// Counts a number label from now toward to, formatted as "value / next", where next comes from
    /// Chara.getNecessaryPoint. Until the first frame runs, the label shows only now. The cast
    /// truncates, so with now 0, to 100 and timer/time 0.505 the label reads "50 / next".
    /// </summary>
    public IEnumerator DoLerpNumber(Text t, int now, int to, float time, NumberAction callback) {
        float timer = 0;
        string next = Chara.instance.getNecessaryPoint();

        int num;
        t.text = string.Empty + now;


        while(timer <= time) {
            timer += Time.deltaTime;
            num = (int)Mathf.Lerp(now, to, timer / time);
            t.text = num + " / " + next;
            yield return null;
        }

        t.text = to + " / " + next;

        if(callback != null) {
            callback();
        }
    }

    /// <summary>
    /// Parameterless callbacks run when the coroutines finish.
    /// </summary>
    public delegate void Action();
    public delegate void HeartAction();
    public delegate void NumberAction();
}
