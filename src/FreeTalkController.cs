/// <summary>
/// Drives the one-to-one free talk screen. On each enable it clears the message list, starts the
/// socket connection, and sets up popups and the back button. User input leaves through tappedSend
/// or tappedStamp to SocketIOManager, and SetScrollContents builds one chat cell for each message
/// it is given. A stamp panel is filled per character by openStampList; new-stamp badges live in
/// PlayerPrefs keys and are recomputed by SetStampBtnBadge. While Me's tutorial value is below 4, a
/// scripted path runs instead: the input is prefilled, the send stays local, and the progress field
/// steps through doTutorial to a point grant.
/// </summary>
public class FreeTalkController : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Set by the first controller to wake and cleared whenever any controller is destroyed; other
    /// classes reach the live screen through it.
    /// </summary>
    public static FreeTalkController Instance;

    public UnityEngine.GameObject Content;

    public UnityEngine.GameObject List;

    public UnityEngine.GameObject ListImg;

    public UnityEngine.GameObject ListVoice;

    public UnityEngine.GameObject ListMe;

    public UnityEngine.GameObject ListMeImg;

    public UnityEngine.UI.Text TitleText;

    public UnityEngine.UI.Image Bg;

    /// <summary>
    /// Sprite given to the icon of each partner cell built by SetScrollContents; InitCharaIcon
    /// resets it to null.
    /// </summary>
    private UnityEngine.Sprite charaIcon;

    public UnityEngine.Sprite[] BgSprites;

    public UnityEngine.UI.InputField InputText;

    public UnityEngine.UI.Text RemainingAddCount;

    public UnityEngine.GameObject StampWrap;

    public UnityEngine.GameObject StampList;

    public UnityEngine.UI.Button SubmitButton;

    public UnityEngine.UI.Button StampButton;

    private const int TAB_COUNT = 5;

    /// <summary>
    /// TabThumb, Lines, TabBadges, TabImgColor and TabImgMono are indexed 0 to 4 by character id
    /// minus one, so each needs at least five elements or openStampList and SetStampBtnBadge throw
    /// an index error.
    /// </summary>
    public UnityEngine.UI.Image[] TabThumb;

    public UnityEngine.GameObject[] Lines;

    public UnityEngine.GameObject[] TabBadges;

    public UnityEngine.Sprite[] TabImgColor;

    public UnityEngine.Sprite[] TabImgMono;

    private Api.ResRequest resRequest;

    /// <summary>
    /// Stamps of the character whose panel was last built; click listeners look up item_id here by
    /// cell index at the moment they are tapped.
    /// </summary>
    private TItem[] haveStamps;

    public UnityEngine.GameObject Popup;

    /// <summary>
    /// Tutorial step: 1 after init, 2 after the local send, 3 while the 2-second wait runs, 4 once
    /// points are granted.
    /// </summary>
    private int progress;

    public UnityEngine.GameObject AdvicePopup;

    public UnityEngine.Sprite cartImage;

    /// <summary>
    /// Keeps the first free-talk popup to one showing per controller instance, even though init may
    /// call doTutorial on each enable during the tutorial.
    /// </summary>
    private bool isShowFirstFreeTalkPopup;

    private CachingLoadAssetBundle cachingLoadAssetBundle;

    public UnityEngine.GameObject Keyword;

    public UnityEngine.GameObject KeywordScrollContents;

    public UnityEngine.GameObject Today1KeywordBg;

    public UnityEngine.UI.Text Today1Keyword;

    public UnityEngine.UI.Text Today1UpPoint;

    public UnityEngine.GameObject Today2KeywordBg;

    public UnityEngine.UI.Text Today2Keyword;

    public UnityEngine.UI.Text Today2UpPoint;

    public UnityEngine.GameObject KeywordList;

    public UnityEngine.UI.Text KeywordUpPoint;

    public UnityEngine.GameObject Back;

    public UnityEngine.GameObject EventMap;

    public UnityEngine.Animator BgChange;

    public UnityEngine.GameObject StampBadge;

    private static bool IsShowToday;

    /// <summary>
    /// Static so the popup callback is built once and reused by every later call and every
    /// instance.
    /// </summary>
    private static PopupManager.PopupCallBack loadGachaCallback;

    private static PopupManager.PopupCallBack closeHintCallback;

    public FreeTalkController()
    {
    }


    /// <summary>
    /// Runs once per component, so the ResRequest and CachingLoadAssetBundle added here serve every
    /// later enable. During the tutorial both close buttons are made non-interactable, keeping the
    /// user on this screen; int.Parse throws if the tutorial value is not numeric.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        this.resRequest = this.gameObject.AddComponent<Api.ResRequest>();
        this.cachingLoadAssetBundle = this.gameObject.AddComponent<CachingLoadAssetBundle>();
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) < int.Parse("4"))
        {
            this.gameObject.transform.Find("Close").GetComponent<UnityEngine.UI.Button>().interactable = false;
            this.gameObject.transform.Find("Close/Back").GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }


    /// <summary>
    /// Order matters: init resets the list and connection before the popups and back button are
    /// set, and the analytics view is logged last.
    /// </summary>
    private void OnEnable()
    {
        this.init();
        this.ShowShareAndHintPopup();
        this.ChangeBackBtn();
        FabricUtil.OnContentView("Free Talk");
    }


    /// <summary>
    /// Hides the hint, share and advice popups so none stays visible over other screens after this
    /// one is disabled.
    /// </summary>
    private void OnDisable()
    {
        TalkPopupController.Instance.HideHintPopup();
        TalkPopupController.Instance.HideSharePopup();
        if (this.AdvicePopup.activeSelf)
        {
            this.AdvicePopup.SetActive(false);
        }
    }

    public void init()
    {
        // Badges and title are set before the socket check, so they are refreshed even when the
        // screen cannot connect.
        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
        this.SetStampBtnBadge();
        this.SetTitleText();
        // Without a SocketIOManager the error dialog is shown and the method returns before the
        // old cells are cleared or a connection is started.
        if (!SingletonMonoBehaviour<SocketIOManager>.HasInstance)
        {
            SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
            return;
        }
        this.RemoveScroll();
        // In the tutorial progress is reset to 1 so doTutorial prefills the input; otherwise the
        // remaining count comes from GroupTalkSceneController and opens the advice popup when it
        // is zero or less.
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) < int.Parse("4"))
        {
            this.progress = 1;
            this.doTutorial();
        }
        else
        {
            this.SetRemaingAddCount(SingletonMonoBehaviour<GroupTalkSceneController>.Instance.CountAddPointRemaining());
        }
        SingletonMonoBehaviour<SocketIOManager>.Instance.StartConnect();
        // Unity stops coroutines when the object is deactivated, so a SubmitSleep cut short would
        // leave both buttons disabled; re-enabling them on every init restores them.
        this.SubmitInteractableChange(true);
        SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
    }

    private void ChangeBackBtn()
    {
        // The flag is consumed here, so only the first enable after coming from the event map
        // shows the EventMap button; later enables show Back.
        if (TalkController.FromEventMapToFreeTalk)
        {
            TalkController.FromEventMapToFreeTalk = false;
            this.EventMap.SetActive(true);
            this.Back.SetActive(false);
        }
        else
        {
            this.EventMap.SetActive(false);
            this.Back.SetActive(true);
        }
    }

    private void ShowShareAndHintPopup()
    {
        // Nothing is shown during the tutorial. The share popup appears only when the share item's
        // can_add is "1" and SharePopupController has not yet shown it.
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) >= int.Parse("4"))
        {
            if (HintPopupController.getHasShowed())
            {
                TalkPopupController.Instance.ShowHintPopup();
            }
            else
            {
                TalkPopupController.Instance.HideHintPopup();
            }
            SharaItem shareItem = SingletonMonoBehaviour<UserStatusManager>.Instance.getShareItem();
            if (shareItem.can_add.Equals("1") && !SharePopupController.WasShow)
            {
                TalkPopupController.Instance.ShowSharePopup();
            }
        }
    }

    private void SetTitleText()
    {
        // The one-to-one talk is with the partner character, as StoryTalkController titles its talk.
        this.TitleText.text = Chara.instance.getCharaName();
    }

    private void initScrollContents()
    {
    }

    private void initStampList()
    {
    }



    private void initStampList(string charaId)
    {
        // Old cells go to Object.Destroy, which Unity carries out at the end of the frame, so they
        // are still children while the new cells are added.
        System.Collections.IEnumerator children = this.StampWrap.transform.Find("Scroll/ScrollView/Viewport/Content").transform.GetEnumerator();
        System.IDisposable disposable;
        try
        {
            while (children.MoveNext())
            {
                var child = (UnityEngine.Transform)children.Current;
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }
        finally
        {
            if ((disposable = children as System.IDisposable) != null)
            {
                disposable.Dispose();
            }
        }
        this.haveStamps = Chara.instance.getHaveCharaStamp(charaId);
        // Each stamp adds 260 to the width: with 3 stamps plus the cart cell the content becomes
        // 1040 wide and 200 high.
        UnityEngine.GameObject[] cells = new UnityEngine.GameObject[this.haveStamps.Length];
        float contentWidth = 0f;
        var index = 0;
        while (index < this.haveStamps.Length)
        {
            cells[index] = UnityEngine.Object.Instantiate(this.StampList);
            cells[index].transform.SetParent(this.StampWrap.transform.Find("Scroll/ScrollView/Viewport/Content").transform);
            cells[index].GetComponent<UnityEngine.RectTransform>().localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            contentWidth += 260f;
            // index is declared outside the loop and would be read at its final value by every
            // lambda; cellIndex is a fresh variable each pass, so each callback and listener
            // reaches its own cell and stamp.
            var cellIndex = index;
            // A null or "0" event_master_id loads the image as a regular stamp; any other value
            // loads it as a stamp of that event.
            if (this.haveStamps[index].event_master_id == null || this.haveStamps[index].event_master_id.Equals("0"))
            {
                this.resRequest.GetStampImage(this.haveStamps[index].file_name + ".png", (bool isSuccess, UnityEngine.Sprite sp) => {
                    if (isSuccess)
                    {
                        cells[cellIndex].GetComponent<UnityEngine.UI.Image>().sprite = sp;
                        sp = null;
                    }
                    return;
                });
            }
            else
            {
                this.resRequest.GetEventStampImage(this.haveStamps[index].file_name + ".png", this.haveStamps[index].event_master_id, (bool isSuccess, UnityEngine.Sprite sp) => {
                    if (isSuccess)
                    {
                        cells[cellIndex].GetComponent<UnityEngine.UI.Image>().sprite = sp;
                        sp = null;
                    }
                    return;
                });
            }
            // Flags sent with the stamp: kind "11" sends "0" and hides UpImg; any other kind sends
            // "1" when event_master_id is null or "0", else "0". isEventAddPoint stays "0" on
            // every path.
            var isAddPoint = "0";
            var isEventAddPoint = "0";
            if (this.haveStamps[index].item_kind.Equals("11"))
            {
                cells[index].transform.Find("UpImg").gameObject.SetActive(false);
            }
            else
            {
                isAddPoint = "1";
                if (this.haveStamps[index].event_master_id != null)
                {
                    isAddPoint = "0";
                    if (this.haveStamps[index].event_master_id.Equals("0"))
                    {
                        isAddPoint = "1";
                    }
                }
                if (isAddPoint.Equals("1"))
                {
                    cells[index].transform.Find("UpImg").gameObject.SetActive(true);
                }
                else
                {
                    cells[index].transform.Find("UpImg").gameObject.SetActive(false);
                }
            }
            // A PlayerPrefs key named stamp_badge plus the item id marks a stamp as new; tapping
            // it removes the key, hides its badge and recomputes the button and tab badges.
            if (UnityEngine.PlayerPrefs.HasKey("stamp_badge" + this.haveStamps[index].item_id))
            {
                cells[index].transform.Find("Badge").gameObject.SetActive(true);
            }
            else
            {
                cells[index].transform.Find("Badge").gameObject.SetActive(false);
            }
            cells[cellIndex].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => {
                this.tappedStamp(this.haveStamps[cellIndex].item_id, isAddPoint, isEventAddPoint);
                if (UnityEngine.PlayerPrefs.HasKey("stamp_badge" + this.haveStamps[cellIndex].item_id))
                {
                    UnityEngine.PlayerPrefs.DeleteKey("stamp_badge" + this.haveStamps[cellIndex].item_id);
                    cells[cellIndex].transform.Find("Badge").gameObject.SetActive(false);
                    this.SetStampBtnBadge();
                }
                return;
            });
            index++;
        }
        // A cart cell is always appended after the stamps, drawn at 0.8 scale, and opens the gacha
        // prompt instead of sending.
        UnityEngine.GameObject cartCell = UnityEngine.Object.Instantiate(this.StampList);
        cartCell.transform.SetParent(this.StampWrap.transform.Find("Scroll/ScrollView/Viewport/Content").transform);
        cartCell.GetComponent<UnityEngine.RectTransform>().localScale = new UnityEngine.Vector3(0.8f, 0.8f, 1f);
        contentWidth += 260f;
        cartCell.GetComponent<UnityEngine.UI.Image>().sprite = this.cartImage;
        cartCell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => {
            this.OnClickLoadGacha();
            return;
        });
        this.StampWrap.transform.Find("Scroll/ScrollView/Viewport/Content").GetComponent<UnityEngine.RectTransform>().sizeDelta = new UnityEngine.Vector2(contentWidth, 200f);
    }

    /// <summary>
    /// Clears every message cell; Destroy is deferred to the end of the frame.
    /// </summary>
    private void RemoveScroll()
    {
        System.Collections.IEnumerator children = this.Content.transform.GetEnumerator();
        System.IDisposable disposable;
        try
        {
            while (children.MoveNext())
            {
                var child = (UnityEngine.Transform)children.Current;
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }
        finally
        {
            if ((disposable = children as System.IDisposable) != null)
            {
                disposable.Dispose();
            }
        }
    }

    public void tappedInputField()
    {
        if (this.StampWrap != null && this.StampWrap.activeSelf)
        {
            this.StampWrap.SetActive(false);
        }
    }

    /// <summary>
    /// Any nonzero isAddPoint forces isEventAddPoint to "0", so at most one of the two flags is "1"
    /// when emitted. The send buttons are locked for 2 seconds and the panel closes.
    /// </summary>
    public void tappedStamp(string itemId, string isAddPoint, string isEventAddPoint)
    {
        FabricUtil.OnSendFreeTalk();
        SoundEffectPlayer.Instance.PlayOk();
        if (!isAddPoint.Equals("0"))
        {
            isEventAddPoint = "0";
        }
        this.StartCoroutine(this.SubmitSleep());
        SingletonMonoBehaviour<SocketIOManager>.Instance.EmitStamp(itemId, isAddPoint, isEventAddPoint);
        this.StampWrap.SetActive(false);
    }

    public void tappedCloseStampList()
    {
        if (this.StampWrap.activeSelf)
        {
            this.StampWrap.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the stamp panel, while tappedOpenStampList below only opens it; both do nothing
    /// during the tutorial and hide the hint popup.
    /// </summary>
    public void tappedStampList()
    {
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) < int.Parse("4"))
        {
            return;
        }
        TalkPopupController.Instance.HideHintPopup();
        if (this.StampWrap.activeSelf)
        {
            this.StampWrap.SetActive(false);
        }
        else
        {
            this.StampWrap.SetActive(true);
        }
    }

    public void tappedOpenStampList()
    {
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) < int.Parse("4"))
        {
            return;
        }
        TalkPopupController.Instance.HideHintPopup();
        if (!this.StampWrap.activeSelf)
        {
            this.StampWrap.SetActive(true);
        }
    }

    public void tappedOpenStampList(int charaId)
    {
        this.openStampList(charaId);
    }

    /// <summary>
    /// Every tab is first reset to its mono sprite with its line hidden, then the list is rebuilt
    /// and one tab is colored. Ids 1 to 5 select tabs 0 to 4; any other id, for example 7, still
    /// loads that id's stamps but highlights tab 0. The first-view popup shows while the
    /// is_first_view_stamp_list key is absent.
    /// </summary>
    public void openStampList(int charaId)
    {
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) >= int.Parse("4") && !UnityEngine.PlayerPrefs.HasKey("is_first_view_stamp_list"))
        {
            UnityEngine.Object.FindObjectOfType<TalkPopupController>().ShowFirstStampPopup();
        }
        for (var i = 0; i < 5; i++)
        {
            this.Lines[i].SetActive(false);
            this.TabThumb[i].sprite = this.TabImgMono[i];
        }
        this.initStampList(charaId.ToString());
        switch (charaId)
        {
            case 1:
                this.Lines[0].SetActive(true);
                this.TabThumb[0].sprite = this.TabImgColor[0];
                break;
            case 2:
                this.Lines[1].SetActive(true);
                this.TabThumb[1].sprite = this.TabImgColor[1];
                break;
            case 3:
                this.Lines[2].SetActive(true);
                this.TabThumb[2].sprite = this.TabImgColor[2];
                break;
            case 4:
                this.Lines[3].SetActive(true);
                this.TabThumb[3].sprite = this.TabImgColor[3];
                break;
            case 5:
                this.Lines[4].SetActive(true);
                this.TabThumb[4].sprite = this.TabImgColor[4];
                break;
            default:
                this.Lines[0].SetActive(true);
                this.TabThumb[0].sprite = this.TabImgColor[0];
                break;
        }
    }

    /// <summary>
    /// The 2-second lock starts only for non-empty text, yet the field is cleared in all cases. In
    /// the tutorial the text is not sent; it is shown as the user's own cell with the fixed time
    /// "10:01" and progress set to 2, which SetScrollContents then advances.
    /// </summary>
    public void tappedSend()
    {
        FabricUtil.OnSendFreeTalk();
        if (StringUtil.isNotNullOrNotEmpty(this.InputText.text))
        {
            this.StartCoroutine(this.SubmitSleep());
            var text = StringUtil.replacedTalkingText(this.InputText.text);
            if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) < int.Parse("4"))
            {
                this.progress = 2;
                this.SetScrollContents(true, text, "10:01", false);
            }
            else
            {
                SingletonMonoBehaviour<SocketIOManager>.Instance.Send(text);
            }
        }
        this.InputText.text = string.Empty;
    }

    /// <summary>
    /// Builds one chat cell and inserts it as the first child of Content. Tags in the unescaped
    /// text pick the prefab and how the bubble is filled; a stamp tag is tested first, so text
    /// holding both stamp and image tags is shown as a stamp.
    /// </summary>
    public void SetScrollContents(bool isMe, string str, string replyTime, bool isLog)
    {
        str = StringUtil.unescape(str);
        UnityEngine.GameObject cell;
        if (isMe)
        {
            if (0 <= str.IndexOf("[stamp:"))
            {
                cell = UnityEngine.Object.Instantiate(this.ListMeImg);
            }
            else
            {
                cell = UnityEngine.Object.Instantiate(this.ListMe);
            }
            cell.transform.Find("Time").GetComponent<UnityEngine.UI.Text>().text = replyTime;
            this.ChangeTextColor(cell.transform.Find("Time").GetComponent<UnityEngine.UI.Text>());
            // Logged messages get the fixed prefix at once; live ones get it from
            // ActiveReadedBatch after 1.5 seconds.
            if (isLog)
            {
                var time = cell.transform.Find("Time").GetComponent<UnityEngine.UI.Text>().text;
                cell.transform.Find("Time").GetComponent<UnityEngine.UI.Text>().text = "既読" + time;
            }
            else
            {
                this.StartCoroutine(this.ActiveReadedBatch(cell));
            }
        }
        else
        {
            // Partner cells use the image prefab for image, eve or stamp tags, the voice prefab
            // for calling, else the text prefab, and take the character's icon and name.
            if (0 <= str.IndexOf("[image:") || 0 <= str.IndexOf("[eve:") || 0 <= str.IndexOf("[stamp:"))
            {
                cell = UnityEngine.Object.Instantiate(this.ListImg);
            }
            else if (0 <= str.IndexOf("[calling:"))
            {
                cell = UnityEngine.Object.Instantiate(this.ListVoice);
            }
            else
            {
                cell = UnityEngine.Object.Instantiate(this.List);
            }
            cell.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>().sprite = this.charaIcon;
            cell.transform.Find("MessageBox/Name").GetComponent<UnityEngine.UI.Text>().text = Chara.instance.getCharaName();
            this.ChangeTextColor(cell.transform.Find("MessageBox/Name").GetComponent<UnityEngine.UI.Text>());
        }
        cell.transform.SetParent(this.Content.transform);
        cell.transform.SetAsFirstSibling();
        cell.GetComponent<UnityEngine.RectTransform>().localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        if (0 <= str.IndexOf("[stamp:"))
        {
            TItem stamp = TalkUtil.GetStampData(str);
            if (stamp.event_master_id.Equals("0"))
            {
                cell.transform.Find("MessageBox/MessageBg/ThumbNailList").GetComponent<ThumbNailList>().SetStampData(stamp.file_name + ".png", resRequest);
            }
            else
            {
                cell.transform.Find("MessageBox/MessageBg/ThumbNailList").GetComponent<ThumbNailList>().SetEventStampData(stamp.file_name + ".png", stamp.event_master_id, resRequest);
            }
        }
        else if (0 <= str.IndexOf("[image:"))
        {
            string imageData = TalkUtil.GetImageData(str);
            cell.transform.Find("MessageBox/MessageBg/ThumbNailList").GetComponent<ThumbNailList>().SetReplyImageData(imageData, resRequest);
        }
        else if (0 <= str.IndexOf("[calling:"))
        {
            // The call popup opens only for live messages, so loading the log never replays a
            // call.
            if (!isLog)
            {
                string voiceFileName = TalkUtil.ReplaceVoiceFileName(str);
                TalkPopupController.Instance.ShowCallPopup(resRequest, voiceFileName);
            }
        }
        else
        {
            // Plain text runs through replacedTalkingText, the same step tappedSend applies before
            // sending.
            string message = StringUtil.replacedTalkingText(str);
            cell.transform.Find("MessageBox/MessageBg/Message").GetComponent<UnityEngine.UI.Text>().text = message;
        }
        // Every cell added during the tutorial advances it: progress 2 becomes 3, then after a
        // 2-second wait it becomes 4 and grants a level-up's worth of points.
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) < int.Parse("4"))
        {
            this.doTutorial();
        }
    }

    /// <summary>
    /// The prefix and gray color are applied 1.5 seconds later, on the cell passed in.
    /// </summary>
    private System.Collections.IEnumerator ActiveReadedBatch(UnityEngine.GameObject cell)
    {
        yield return new UnityEngine.WaitForSeconds(1.5f);
        string time = cell.transform.Find("Time").GetComponent<UnityEngine.UI.Text>().text;
        cell.transform.Find("Time").GetComponent<UnityEngine.UI.Text>().text = "既読" + time;
        ChangeTextColor(cell.transform.Find("Time").GetComponent<UnityEngine.UI.Text>());
    }

    /// <summary>
    /// Acts on the current progress and does nothing for any other value, such as 4. Traced from a
    /// send: tappedSend sets 2, the new cell calls this and it becomes 3 with sleep started; 2
    /// seconds later sleep calls again and case 3 sets 4, shows mini loading and adds Chara's
    /// level-up necessary point count to its lovers points.
    /// </summary>
    private void doTutorial()
    {
        switch (this.progress)
        {
            case 1:
                this.InputText.text = "よろしくお願いします";
                if (!this.isShowFirstFreeTalkPopup)
                {
                    this.isShowFirstFreeTalkPopup = true;
                    UnityEngine.Object.FindObjectOfType<TalkPopupController>().ShowFirstFreeTalkPopup();
                    SoundEffectPlayer.Instance.PlayPopupOpen();
                }
                break;
            case 2:
                this.progress = 3;
                // The last step runs after the 2-second wait.
                this.StartCoroutine(this.sleep());
                break;
            case 3:
                this.progress = 4;
                SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
                Chara.instance.AddLoversPoint(int.Parse(Chara.instance.getLevelUpNecessaryPoint()));
                break;
        }
    }

    private System.Collections.IEnumerator sleep()
    {
        yield return new UnityEngine.WaitForSeconds(2f);
        this.doTutorial();
    }

    /// <summary>
    /// Values of zero or less show as 0 and open the advice popup; positive values hide it. For
    /// remain 3 the label shows 3 at size 45 between the fixed texts.
    /// </summary>
    public void SetRemaingAddCount(int remain)
    {
        if (remain <= 0)
        {
            remain = 0;
            UnityEngine.Object.FindObjectOfType<TalkPopupController>().ShowAdvicePopup();
        }
        else
        {
            UnityEngine.Object.FindObjectOfType<TalkPopupController>().HideAdvicePopup();
        }
        this.RemainingAddCount.text = "あと<size=45>" + remain + "</size>回";
    }

    /// <summary>
    /// Disables the submit and stamp buttons for 2 seconds to space out sends.
    /// </summary>
    private System.Collections.IEnumerator SubmitSleep()
    {
        this.SubmitInteractableChange(false);
        yield return new UnityEngine.WaitForSeconds(2f);
        this.SubmitInteractableChange(true);
    }

    /// <summary>
    /// Each button is written only when its state differs.
    /// </summary>
    public void SubmitInteractableChange(bool isInteractable)
    {
        if (this.SubmitButton.interactable != isInteractable)
        {
            this.SubmitButton.interactable = isInteractable;
        }
        if (this.StampButton.interactable != isInteractable)
        {
            this.StampButton.interactable = isInteractable;
        }
    }

    /// <summary>
    /// Ignored during the tutorial. Confirming the select popup sets
    /// MypageActiveController.toShowGacha and fades to the Mypage scene; cancelling does nothing.
    /// </summary>
    public void OnClickLoadGacha()
    {
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) >= int.Parse("4"))
        {
            PopupManager popupManager = SingletonMonoBehaviour<PopupManager>.Instance;
            var title = string.Empty;
            var message = "ガチャを引いてスタンプをGETしよう！\nガチャへ移動しますか？";
            if (FreeTalkController.loadGachaCallback == null)
            {
                FreeTalkController.loadGachaCallback = delegate (bool isSuccess) {
                    if (isSuccess)
                    {
                        MypageActiveController.toShowGacha = true;
                        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Mypage");
                    }
                };
            }
            popupManager.ShowSelect(title, message, FreeTalkController.loadGachaCallback);
        }
    }

    /// <summary>
    /// Flips the Keyword animator's isShow bool on each tap.
    /// </summary>
    public void tappedEventKeywords()
    {
        var animator = this.Keyword.GetComponent<UnityEngine.Animator>();
        if (animator.GetBool("isShow"))
        {
            animator.SetBool("isShow", false);
        }
        else
        {
            animator.SetBool("isShow", true);
        }
    }

    
    /// <summary>
    /// Plays the OK and popup sounds, then shows an alert titled with the keyword plus a fixed
    /// suffix; the cached close callback does nothing.
    /// </summary>
    private void ShowHintPopup(string keyword, string hint)
    {
        SoundEffectPlayer.Instance.PlayOk();
        SoundEffectPlayer.Instance.PlayPopupOpen();
        PopupManager popupManager = SingletonMonoBehaviour<PopupManager>.Instance;
        var title = keyword + "のヒント！";
        var message = hint;
        var buttonText = "閉じる";
        if (FreeTalkController.closeHintCallback == null)
        {
            FreeTalkController.closeHintCallback = delegate (bool isSuccess) {
            };
        }
        popupManager.ShowAlert(title, message, buttonText, FreeTalkController.closeHintCallback);
    }

    private void ChangeTextColor(UnityEngine.UI.Text t)
    {
        // The three-argument Color constructor sets alpha to 1, so the text becomes opaque
        // mid-gray.
        t.color = new UnityEngine.Color(0.4f, 0.4f, 0.4f);
    }

    /// <summary>
    /// Closes the stamp panel before the character change popup so it does not stay open behind it;
    /// ignored during the tutorial.
    /// </summary>
    public void OnClickCharaChange()
    {
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) >= int.Parse("4"))
        {
            if (this.StampWrap.activeSelf)
            {
                this.StampWrap.SetActive(false);
            }
            SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.ShowCharaChangePopup();
        }
    }

    /// <summary>
    /// Cells built after this call get a null icon sprite.
    /// </summary>
    public void InitCharaIcon()
    {
        this.charaIcon = null;
    }

    /// <summary>
    /// Clears the flag so ChangeBackBtn shows Back on the next enable, then fades to the EventMap
    /// scene.
    /// </summary>
    public void OnClickEventMapBtn()
    {
        TalkController.FromEventMapToFreeTalk = false;
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("EventMap");
    }

    /// <summary>
    /// Ignored during the tutorial.
    /// </summary>
    public void OnClickBgChangeBtn()
    {
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) >= int.Parse("4"))
        {
            FreeTalkBgChangeController.Instance.ShowAndHide();
        }
    }

    /// <summary>
    /// Scans every stamp of kind "4" or "11" that still has its stamp_badge key. Any such stamp
    /// lights StampBadge; chara ids "1" to "5" also light TabBadges 0 to 4, so a new kind "4" stamp
    /// of chara "2" lights StampBadge and TabBadges[1]. The loop stops early once all five tabs are
    /// marked, and every badge not found is switched off.
    /// </summary>
    public void SetStampBtnBadge()
    {
        TItem[] stamps = Chara.instance.getAllCharaStamp();
        bool hasAnyBadge = false;
        bool hasChara1Badge = false;
        bool hasChara2Badge = false;
        bool hasChara3Badge = false;
        bool hasChara4Badge = false;
        bool hasChara5Badge = false;
        for (int i = 0; i < stamps.Length; i++)
        {
            if (stamps[i].item_kind.Equals("4") || stamps[i].item_kind.Equals("11"))
            {
                if (UnityEngine.PlayerPrefs.HasKey("stamp_badge" + stamps[i].item_id))
                {
                    hasAnyBadge = true;
                    if (stamps[i].chara_id.Equals("1"))
                    {
                        hasChara1Badge = true;
                    }
                    else if (stamps[i].chara_id.Equals("2"))
                    {
                        hasChara2Badge = true;
                    }
                    else if (stamps[i].chara_id.Equals("3"))
                    {
                        hasChara3Badge = true;
                    }
                    else if (stamps[i].chara_id.Equals("4"))
                    {
                        hasChara4Badge = true;
                    }
                    else if (stamps[i].chara_id.Equals("5"))
                    {
                        hasChara5Badge = true;
                    }
                    if (hasChara1Badge && hasChara2Badge && hasChara3Badge && hasChara4Badge && hasChara5Badge)
                    {
                        break;
                    }
                }
            }
        }
        if (hasAnyBadge)
        {
            this.StampBadge.SetActive(true);
        }
        else
        {
            this.StampBadge.SetActive(false);
        }
        if (hasChara1Badge)
        {
            this.TabBadges[0].SetActive(true);
        }
        else
        {
            this.TabBadges[0].SetActive(false);
        }
        if (hasChara2Badge)
        {
            this.TabBadges[1].SetActive(true);
        }
        else
        {
            this.TabBadges[1].SetActive(false);
        }
        if (hasChara3Badge)
        {
            this.TabBadges[2].SetActive(true);
        }
        else
        {
            this.TabBadges[2].SetActive(false);
        }
        if (hasChara4Badge)
        {
            this.TabBadges[3].SetActive(true);
        }
        else
        {
            this.TabBadges[3].SetActive(false);
        }
        if (hasChara5Badge)
        {
            this.TabBadges[4].SetActive(true);
        }
        else
        {
            this.TabBadges[4].SetActive(false);
        }
    }
}
