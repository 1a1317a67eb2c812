/*
 * Runs the group talk scene. On Start it fetches the group talk data through GroupTalkAPI, keeps
 * it in _groupData and builds the character list and the room list from it; most other members
 * read that cached data, so they need the first request to have succeeded. ChatStart switches from
 * the entrance view to the chat view behind a transition, and StartChatLogin then creates the
 * chibi characters and the balloons. Incoming replies are routed to Baloons or MyBaloon, and
 * add-point counts are refreshed through UserTalkStatusAPI. RequestResult posts the result, spends
 * a point on the matching area time manager and opens the result popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Api;
using System.Collections.Generic;
using LitJson;
using System.Text;
using Ex;
/// <summary>
/// Scene-wide singleton reached by other scripts through
/// SingletonMonoBehaviour&lt;GroupTalkSceneController&gt;.Instance, as IsAddPoint does.
/// </summary>
public class GroupTalkSceneController : SingletonMonoBehaviour<GroupTalkSceneController>
{
    [SerializeField]
    GroupTalkChibiCharaGenerator Generator;

    [SerializeField]
    CharacterBaloonController CharacterBaloon;

    [SerializeField]
    GroupTalkMyBaloonController MyBaloon;

    [SerializeField]
    Button FreeTalkSendBtn;

    private bool IsInit;

    private UserTalkStatusAPI tUserTalkStatusAPI;
    private GroupTalkAPI groupTalkApi;
    private TUserAPI UserAPI;

    public int AreaId = 1;

    public Image BackGrand;

    public Sprite[] BackGroundSprite;

    public GameObject Grid;

    public GameObject RoomList;
    public GameObject NoRoomList;
    public GameObject LimitedRoomList;

    public GameObject ChatEntrance;
    public GameObject Chat;

    /// <summary>
    /// Master id of the room picked in ChatStart. RequestResult sends it and compares it with "1",
    /// "2" and "3" to choose which area time manager spends a point.
    /// </summary>
    public string SelectedRoomId = "1";

    /// <summary>
    /// Reset to 0 by each ChatStart.
    /// </summary>
    public int TalkCount = 0;

    public GameObject ResultPopup;

    /// <summary>
    /// Filled only by a successful RequestInit; stays null if that request fails.
    /// </summary>
    private GroupTalk _groupData;

    public Text RoomTitle;

    public GroupTalk GroupData
    {
        get
        {
            return _groupData;
        }
    }

    /// <summary>
    /// Reads straight through _groupData, so it is usable only after RequestInit has succeeded;
    /// before that the access throws NullReferenceException.
    /// </summary>
    public UserTalkStatus TalkStatus
    {
        get { 
            return _groupData.user_talk_status;
        }
    }

    public GameObject PopupBg;
    public GameObject TradeItemPopup;

    public GameObject MyStampArea;
    public GameObject MyBaloonArea;

    public GameObject LoginPopup;
    public GameObject FinishChatPopup;

    bool isTalkStart = false;

    public GroupTalk GroupTalkOrginal;

    void Start()
    {
        // The key is written before the popup opens, so the first-play popup appears only on the
        // first visit to this scene.
        if (!PlayerPrefs.HasKey("PLAY_TALK_FIRST"))
        {
            PlayerPrefs.SetInt("PLAY_TALK_FIRST", 1);
            SingletonMonoBehaviour<CommonPopupManager>.Instance.viewPlayTalkPopup();
        }

        this.Chat.SetActive(false);
        this.ChatEntrance.SetActive(true);

        // API components are added to this GameObject at runtime. RequestResult reuses
        // groupTalkApi later.
        this.groupTalkApi = gameObject.AddComponent<GroupTalkAPI>();
        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
        groupTalkApi.RequestInit((_isSuccess, _talk) =>
        {
            // On failure nothing is built and _groupData stays null, but the loading indicator is
            // still hidden below.
            if (_isSuccess)
            {
                Debug.Log(_talk.ToString());
                this._groupData = _talk;

                Debug.Log("_talk.yokoyari_timing :: " + _talk.yokoyari_timing);
                Debug.Log("_talk.yokoyari_timing :: " + _talk.yokoyari_episode_talk_id);
                this.GroupTalkOrginal = _talk;
                // Both builders read _groupData, so they run only after it is assigned.
                SetChara();
                this.SetScrollView();
            }

            SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
        });
        // UpdateAddCount depends on this component, so it must exist before any reply with added
        // points arrives.
        this.tUserTalkStatusAPI = gameObject.AddComponent<UserTalkStatusAPI>();
    }

    public void viewPlayTalkPopup()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.viewPlayTalkPopup();
    }

    public void TappedBack()
    {
        // Returns to whatever scene name was stored under BEFORESCENE.
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime(PlayerPrefs.GetString("BEFORESCENE"));
    }

    public void TappedTradeItem()
    {
        // The recovery count comes back as a string and is parsed; a non-numeric value makes
        // int.Parse throw. With at least one drink the trade popup opens; otherwise the player is
        // asked whether to go to the shop.
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getTpRecoveryCount()) > 0)
        {
            SingletonMonoBehaviour<CommonPopupManager>.Instance.LerpAlphaScale(TradeItemPopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1.0f, 0.15f, () =>
            {
                PopupBg.SetActive(true);
            });
        }
        else
        {
            SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("ATTENTION", "スキップドリンクを持ってないよ！\nショップに移動しますか？", "いいえ", "ショップへ",
              (bool isSuccess) =>
              {
                  if (isSuccess)
                  {
                      //メニューから進んだ時は
                      PlayerPrefs.SetInt("SHOP_SKIPDRINK", 1);
                      SingletonMonoBehaviour<CommonPopupManager>.Instance.viewShopItemPopup();
                  }
              });
        }
    }

    public void CloseTradeItem()
    {
        // Fades the popup out, then hides both the background and the popup.
        SingletonMonoBehaviour<CommonPopupManager>.Instance.CloseLerpAlphaScale(TradeItemPopup, () =>
        {
            PopupBg.SetActive(false);
            TradeItemPopup.SetActive(false);
        });
    }

    public void TappedGoPage(int index)
    {
        Debug.Log("TappedGoPage" + index);
        FindObjectOfType<ScrollSnapSelector2>().SetPage(index);
    }

    public void TappedRight()
    {
        // Advances only while talk_room_master.Length >= AreaId + 1. For example, with 3 rooms
        // AreaId 2 gives 3 and moves on, while AreaId 3 gives 4 and stops.
        int pageNo = AreaId + 1;
        if (this._groupData.talk_room_master.Length >= pageNo)
        {
            FindObjectOfType<ScrollSnapSelector2>().NextPage();
        }
    }

    public void TappedPrev()
    {
        // Moves back only while AreaId is at least 1. AreaId changes only through ChengeArea.
        int pageNo = AreaId - 1;
        if (0 <= pageNo)
        {
            FindObjectOfType<ScrollSnapSelector2>().PrevPage();
        }
    }

    //会話を終了する
    public void FinishChat()
    {
        // Reloading the scene runs Start again, which fetches fresh data and shows the entrance
        // view.
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("GroupTalk");
    }

    public void ChatStart(string talk_room_master_id, string room_title)
    {
        this.TalkCount = 0;

        this.RoomTitle.text = room_title;
        this.SelectedRoomId = talk_room_master_id;
        
        Debug.Log("ChatStart");
        // Stops only a coroutine started by the string name StartTalking on this behaviour.
        StopCoroutine("StartTalking");

        // The view swap happens inside the transition callback, so the switch from entrance to
        // chat is hidden by the animation.
        SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut((_isFedeOuted) =>
        {
            Debug.Log("ChatStart  PopUpStarRotateInOut ");
            this.MyStampArea.SetActive(false);
            this.MyBaloonArea.SetActive(false);
            this.ChatEntrance.SetActive(false);
            this.Chat.SetActive(true);

            StartCoroutine("StartChatLogin");
        });

    }

    /// <summary>
    /// Keeps the login popup up for at least 2 seconds, then builds the chibi characters and the
    /// balloons from the cached group data before hiding the popup.
    /// </summary>
    public IEnumerator StartChatLogin()
    {
        Debug.Log("StartChatLogin");
        this.LoginPopup.SetActive(true);
        yield return new WaitForSeconds(2f);
        yield return Generator.isDownLoadFinished;
        this.SetChibiChara(this.GroupData.group_member);

        this.SetCharacterBaloon(this.GroupData.group_talk_data, this.GroupData.group_member);
        this.IsInit = true;

        this.LoginPopup.SetActive(false);

        this.isTalkStart = false;
    }

    /// <summary>
    /// index also indexes BackGroundSprite, so it must be inside that array. TappedRight and
    /// TappedPrev read the AreaId set here.
    /// </summary>
    public void ChengeArea(int index)
    {
        AreaId = index;
        BackGrand.sprite = BackGroundSprite[index];
    }

    public void UsedItem(int useCount)
    {
        Debug.Log("useCount :: " + useCount);

        // The TUserAPI component is created on first use and reused on later calls.
        if (UserAPI == null)
        {
            this.UserAPI = gameObject.AddComponent<TUserAPI>();
        }
        // Sends useCount as the new tp_recovery_count value. On success the item ends the rooms'
        // cooldown and the room list is rebuilt, so those rooms show as open.
        UserAPI.UpdateKeyValue("tp_recovery_count", useCount.ToString(), (isSuccess) =>
        {
            if (isSuccess)
            {
                FindObjectOfType<AreaTimeManager>().EndWaiting();
                FindObjectOfType<AreaTimeManager02>().EndWaiting();
                FindObjectOfType<AreaTimeManager03>().EndWaiting();
                this.SetScrollView();
                // The trade popup closes only after the room list has been rebuilt with the new
                // state.
                this.CloseTradeItem();
            }
        });
    }

    /// <summary>
    /// Set the scroll view.
    /// </summary>
    void SetScrollView()
    {
        // Destroy is deferred to the end of the frame, so the old rows still sit under Grid while
        // the new ones are added.
        foreach (Transform _t in Grid.transform)
        {
            Destroy(_t.gameObject);
        }

        for (int i = 0; i < _groupData.talk_room_master.Length; i++)
        {
            // Starts from the locked template. If the player's master level reaches
            // need_master_level, the life-area flag picks the open or the waiting template.
            // Example: need "5" with level "3" stays LimitedRoomList.
            GameObject _node = LimitedRoomList;
            if (int.Parse(this._groupData.talk_room_master[i].need_master_level) <= int.Parse(SingletonMonoBehaviour<Me>.Instance.getMasterLevel()))
            {
                if (SingletonMonoBehaviour<Me>.Instance.getGroupTalkLifeArea(this._groupData.talk_room_master[i].talk_room_master_id).Equals("1"))
                {
                    _node = RoomList;
                }
                else
                {
                    _node = NoRoomList;
                }
            }

            // The template's component is chosen by its GameObject name, so the three templates
            // must keep the names RoomList, NoRoomList and LimitedRoomList.
            if (_node.name.Equals("RoomList"))
            {
                // SetData runs on the template itself before it is cloned. Each clone takes the
                // data set just before it, and the template keeps the last room's data.
                _node.GetComponent<RoomList>().SetData(this._groupData.talk_room_master[i]);
            }

            if (_node.name.Equals("NoRoomList"))
            {
                _node.GetComponent<NoRoomList>().SetData(this._groupData.talk_room_master[i]);
            }

            if (_node.name.Equals("LimitedRoomList"))
            {
                _node.GetComponent<LimitedRoomList>().SetData(this._groupData.talk_room_master[i]);
            }

            GameObject node = Instantiate(_node);
            node.transform.SetParent(Grid.transform);
            // Scale is reset after SetParent so that a parent with a different scale does not
            // shrink or grow the row.
            node.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Sets the chara.
    /// </summary>
    void SetChara()
    {
        // Same clear-and-rebuild pattern as SetScrollView, but here SetData is called on each
        // clone rather than on the template.
        foreach (Transform _t in CharaGrid.transform)
        {
            Destroy(_t.gameObject);
        }

        for (int i = 0; i < this._groupData.t_user_chara.Length; i++)
        {
            GameObject _node = Instantiate(CharaNode);
            _node.transform.SetParent(CharaGrid.transform);
            _node.transform.localScale = new Vector3(1, 1, 1);
            _node.GetComponent<GroupTalkCharaList>().SetData(this._groupData.t_user_chara[i]);
        }
    }

    /// <summary>
    /// Sets the chara.
    /// </summary>
    /// <param name="members">Members.</param>
    void SetChibiChara(GroupTalkMember[] members)
    {
        // Throws if members is null, because Length is read for the log.
        Debug.Log("SetChibiChara :: " + members.Length);

        //アセットダウンロードの呼び出し
        Generator.Generate(members);
    }

    /// <summary>
    /// Sets the character baloon.
    /// </summary>
    /// <param name="talkDatas">Talk datas.</param>
    /// <param name="members">Members.</param>
    void SetCharacterBaloon(GroupTalkData[] talkDatas, GroupTalkMember[] members)
    {
        FindObjectOfType<Baloons>().SetData(talkDatas, members);
    }

    void Update()
    {
        // Skipped while the on-screen keyboard is visible. Otherwise exactly one of the three
        // speech bubbles is shown for page indices 0, 1 and 2; any other index leaves them as they
        // were.
        if (!TouchScreenKeyboard.visible)
        {


            if (FindObjectOfType<ScrollSnapSelector2>() != null)
            {
                if (FindObjectOfType<ScrollSnapSelector2>().GetHorizontalIndex() == 0)
                {
                    this.Fikidashi01.SetActive(true);
                    this.Fikidashi02.SetActive(false);
                    this.Fikidashi03.SetActive(false);
                }
                if (FindObjectOfType<ScrollSnapSelector2>().GetHorizontalIndex() == 1)
                {
                    this.Fikidashi01.SetActive(false);
                    this.Fikidashi02.SetActive(true);
                    this.Fikidashi03.SetActive(false);
                }
                if (FindObjectOfType<ScrollSnapSelector2>().GetHorizontalIndex() == 2)
                {
                    this.Fikidashi01.SetActive(false);
                    this.Fikidashi02.SetActive(false);
                    this.Fikidashi03.SetActive(true);
                }
            }
        }
    }

    public GameObject Fikidashi01;
    public GameObject Fikidashi02;
    public GameObject Fikidashi03;

    public GameObject CharaGrid;
    public GameObject CharaNode;

    public void CloseTalk()
    {
        // Fades the Talk canvas from 1 to 0, then deactivates it.
        StartCoroutine(SingletonMonoBehaviour<PopupManager>.Instance.DoLerpAlphaScale(this.Talk.GetComponent<CanvasGroup>(), 1f, 0, 1.0f, 1.0f, 0.2f, () =>
        {
            Talk.SetActive(false);
        }));
    }

    public void TappedTalk()
    {
        // Fades Talk in and hides the push confirmation popup once the fade ends.
        StartCoroutine(SingletonMonoBehaviour<PopupManager>.Instance.DoLerpAlphaScale(this.Talk.GetComponent<CanvasGroup>(), 0, 1f, 1.4f, 1.0f, 0.2f, () =>
        {
            PushCheckPopup.SetActive(false);
        }));
    }

    public void ClosePushCheckPopup()
    {
        // Fades the push confirmation popup out, then deactivates it.
        StartCoroutine(SingletonMonoBehaviour<PopupManager>.Instance.DoLerpAlphaScale(this.PushCheckPopup.GetComponent<CanvasGroup>(), 1f, 0, 1.0f, 1.0f, 0.2f, () =>
        {
            this.PushCheckPopup.SetActive(false);
        }));
    }

    public void TappedPushCheckPopup()
    {

        // Fades the push confirmation popup in and hides the push banner once the fade ends.
        StartCoroutine(SingletonMonoBehaviour<PopupManager>.Instance.DoLerpAlphaScale(this.PushCheckPopup.GetComponent<CanvasGroup>(), 0, 1f, 1.4f, 1.0f, 0.2f, () =>
        {
            this.PushBg.SetActive(false);
        }));
    }

    public GameObject PushBg;
    public GameObject PushCheckPopup;

    public GameObject Talk;

    bool isResultRequest = false;
    public void RequestResult()
    {
        int iRemainingTime = 0;

        // Counts the stamp buttons in the stamp popup grid that are not interactable. For example,
        // 5 stamps with 2 disabled send 2. Every child must carry a Button, or GetComponent
        // returns null and the check throws.
        if (GroupData.stamp.Length > 0)
        {
            GameObject _grid = this.StampSelctPopup.Grid;

            foreach (Transform child in _grid.transform)
            {
                if (!child.gameObject.GetComponent<Button>().interactable)
                {
                    iRemainingTime++;
                }
            }
        }

        this.isResultRequest = true;

        SingletonMonoBehaviour<LoadingManager>.Instance.ShowNetWorkLoading();
        // Sends the selected room, the group id and that count. The reply objects are passed on to
        // the result popup.
        groupTalkApi.RequestReslut(SelectedRoomId, GroupData.t_group.talk_room_group_id, iRemainingTime,
           (isSuccess, objects) =>
           {
               if (isSuccess)
               {
                   //リクエスト完了。
                   Debug.Log("リクエスト完了");
               
                   SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();
                   // Room ids "1", "2" and "3" spend one point on AreaTimeManager,
                   // AreaTimeManager02 and AreaTimeManager03 respectively; any other id spends
                   // none.
                   if (SelectedRoomId.Equals("1"))
                   {
                       FindObjectOfType<AreaTimeManager>().UsePoint(1);
                   }
                   if (SelectedRoomId.Equals("2"))
                   {
                       FindObjectOfType<AreaTimeManager02>().UsePoint(1);
                   }
                   if (SelectedRoomId.Equals("3"))
                   {
                       FindObjectOfType<AreaTimeManager03>().UsePoint(1);
                   }

                   // The result data is set in the open callback, after the popup is active.
                   SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(this.ResultPopup, () =>
                   {
                       this.ResultPopup.GetComponent<GroupTalkResultPopup>().SetData(objects);
                   });

               }
               else
               {
                   SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading();
                   FindObjectOfType<PopupManager>().ShowNetWorkErrDialog();
               }
           }
        );
    }

    public IEnumerator ShowResultPopup()
    {
        // Waits 0.1 seconds, clears the request flag, then fades the result popup in.
        yield return new WaitForSeconds(0.1f);
        this.isResultRequest = false;
        SingletonMonoBehaviour<CommonPopupManager>.Instance.LerpAlphaScale(ResultPopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1.0f, 0.15f, () =>
        {
            
        });
    }

    public void ReceivedReplyGroup(TalkingData talkingData)
    {
        Debug.Log("ReceivedReplyGroup");
        FindObjectOfType<Baloons>().SetData(talkingData.group_replys);

        // Only a reply whose master point is flagged "1" updates the add-point count on the
        // server.
        if (talkingData.master_point.is_add.Equals("1"))
        {
            this.UpdateAddCount(talkingData);
        }
    }

    public void ReceivedReply(TalkingData talkingData)
    {
        FindObjectOfType<Baloons>().SetData(talkingData);
    }

    public void ReceivedMe(TalkingData talkingData)
    {
        // The text is unescaped first. If MyBaloon is inactive in the hierarchy, the message is
        // not shown.
        string _talk = StringUtil.unescape(talkingData.value);

        if (this.MyBaloon.gameObject.activeInHierarchy)
        {
            this.MyBaloon.Talk(_talk);
        }

    }

    public void UpdateAddCount(TalkingData talingData)
    {
        // Sends the item id. On success only user_reply in the cached status is replaced, and an
        // open FreeTalkController gets the new remaining count; on failure a network error dialog
        // is shown.
        tUserTalkStatusAPI.UpdateAddCount(talingData.item_id,
              (isSuccess, _userTalkStatus) =>
              {
                  if (isSuccess)
                  {
                      this._groupData.user_talk_status.user_reply = _userTalkStatus.user_reply;
                      if (FindObjectOfType<FreeTalkController>() != null)
                      {
                          FindObjectOfType<FreeTalkController>().SetRemaingAddCount(this.CountAddPointRemaining());
                      }
                  }
                  else
                  {
                      FindObjectOfType<PopupManager>().ShowNetWorkErrDialog();
                  }
              }
        );
    }

    public string[] getUsedItemIds()
    {
        return TalkStatus.user_reply.itemIds;
    }

    public int CountAddPointRemaining()
    {
        // Both values are stored as strings. For example, max "3" and used "1" give 2; if the used
        // count is above the max, the result is negative.
        return int.Parse(TalkStatus.max_add_count) - int.Parse(TalkStatus.user_reply.add_count);
    }

    public bool IsAddPoint()
    {
        // The same comparison as CountAddPointRemaining > 0, read through the singleton instance.
        return int.Parse(SingletonMonoBehaviour<GroupTalkSceneController>.Instance.TalkStatus.max_add_count) > int.Parse(SingletonMonoBehaviour<GroupTalkSceneController>.Instance.TalkStatus.user_reply.add_count);
    }

    public void ShowFinishChatPopup()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.LerpAlphaScale(FinishChatPopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1.0f, 0.15f, () =>
        {
            
        });

    }

    public void CloseFinishChatPopup()
    {
        // Fades the finish popup from 1 to 0, then deactivates it.
        SingletonMonoBehaviour<CommonPopupManager>.Instance.LerpAlphaScale(FinishChatPopup.GetComponent<CanvasGroup>(), 1, 0, 1.0f, 1.0f, 0.15f, () =>
        {
            this.FinishChatPopup.SetActive(false);

        });
    }

    /// <summary>
    /// Raises the click load my page scene event.
    /// </summary>
    public void OnClickLoadMyPageScene()
    {
        // Loads the same GroupTalk scene as FinishChat.
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("GroupTalk");
    }

    public Button StampButton;

    public StampSelctPopup StampSelctPopup;

}
