/*
 * Shows the user's presents in a scrolling list and lets them claim one or all. Each time the
 * popup is enabled it clears the rows, fetches every present, updates the gift badge count and
 * builds one row per present. Each row's button claims its own index, and a public method claims
 * everything. After a successful claim, an alert's OK either reloads the list or, before the
 * tutorial is finished, closes the popup. The prezents array is shared state: row buttons index
 * into it, so it must match the rows on screen.
 */
using System.Collections.Generic;
using Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class GiftPopup : MonoBehaviour
{
    public GameObject ScrollContents;
    public GameObject GiftList;
    public GameObject NoItemImg;
    public GameObject GrtBtn;
    public Sprite iconCoin;
    public Sprite iconAvator;
    public Sprite iconVoice;
    public Sprite iconStamp;
    public Sprite iconTicket;
    public Sprite iconCandy;
    public Sprite iconLevelUpTalk;
    public Sprite iconAvatorWithTalk;
    public Sprite iconVoiceWithTalk;
    public Sprite iconStampWithTalk;
    public Sprite iconTicketMultiple;
    public Sprite iconCandyMultiple;
    public Sprite iconEventCandy;
    public Sprite iconEventGem;
    public Sprite iconFreetalkBg;
    public Sprite iconVoiceStamp;

    private ResRequest resRequest;
    private TPrezentAPI tPrezentAPI;
    private UserStatusAPI UserStatusAPI;
    private CharaAPI CharaAPI;
    private TPrezent[] prezents;

    /// <summary>
    /// Awake runs before OnEnable on the same object, so these components exist before the first
    /// ReLoad uses them.
    /// </summary>
    void Awake()
    {
        tPrezentAPI = gameObject.AddComponent<TPrezentAPI>();
        resRequest = gameObject.AddComponent<ResRequest>();
        UserStatusAPI = gameObject.AddComponent<UserStatusAPI>();
        CharaAPI = gameObject.AddComponent<CharaAPI>();
    }

    /// <summary>
    /// Reopening the popup fetches the list again, so counts and rows reflect the server each time.
    /// </summary>
    void OnEnable()
    {
        ReLoad();
    }

    void RemoveScroll()
    {
        // Destroy takes effect at the end of the frame, so old rows are gone before the callback
        // adds new ones in a later frame.
        foreach (Transform n in ScrollContents.transform)
        {  
            Destroy(n.gameObject);
        }
    }
    void ReLoad()
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
        RemoveScroll();
        tPrezentAPI.RequestAll((isSuccess, tPresents_) =>
        {
            if (isSuccess)
            {
                // The new array replaces the old one before rows are rebuilt, so button indices
                // refer to this response.
                prezents = tPresents_.prezents;
                Debug.Log("OKK");
                SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_gift = tPresents_.count;
                SetScrollView();

            }
            else
            {
              SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
            }
        });
    }

    void SetScrollView()
    {
        // The claim-all button appears only when there is at least one present; an empty list
        // shows the placeholder image instead.
        if (prezents.Length > 0)
        {
            GrtBtn.SetActive(true);
            NoItemImg.SetActive(false);
        }
        else
        {
            GrtBtn.SetActive(false);
            NoItemImg.SetActive(true);
        }
        Sprite sprite_ = null;
        for (var i = 0; i < prezents.Length; i++)
        {
            Debug.Log(string.Empty +prezents[i].item_kind);

            var _PrezentList = Instantiate(GiftList);
            _PrezentList.transform.SetParent(ScrollContents.transform);
            // SetParent keeps the world transform by default, which can change local scale under a
            // scaled canvas, so scale is reset to one.
            _PrezentList.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            //表示Icon必要な分
            _PrezentList.GetComponent<GiftContents>().SetData(prezents[i].file_name);
            
            _PrezentList.transform.Find("ItemTitile").GetComponent<Text>().text = prezents[i].title;
            Debug.Log("prezents [i].description: " + prezents[i].title);
            _PrezentList.transform.Find("ItemCount").GetComponent<Text>().text = "×" + prezents[i].amount;
            _PrezentList.transform.Find("ItemArticle").GetComponent<Text>().text = prezents[i].description;
            _PrezentList.transform.Find("GetDate").GetComponent<Text>().text = prezents[i].prz_date;
            // Only the string "1" shows the official badge; every other value hides it, which
            // matters because rows come from a fresh Instantiate.
            if (prezents[i].from_official.Equals("1"))
            {
                _PrezentList.transform.Find("FromAdminmaster").gameObject.SetActive(true);
            }
            else
            {
                _PrezentList.transform.Find("FromAdminmaster").gameObject.SetActive(false);
            }
            // The loop variable i is shared by every iteration, so without this copy each button
            // would see its final value; with three rows, every click would pass 3.
            int index = i;
            _PrezentList.transform.Find("GetBtn").transform.GetComponent<Button>().onClick.AddListener(() =>
            {
                Receive(index);
            });
           
        }
        if (gameObject.GetComponent<CanvasGroup>().alpha == 0)
        {
           
        }
        SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
    }

    /// <summary>
    /// Claims by present_id at the clicked index in the current array.
    /// </summary>
    void Receive(int index)
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
        tPrezentAPI.receive(prezents[index].present_id, (isPresentSuccess, presents_) =>
        {
            if (isPresentSuccess)
            {
                // The loader is hidden before the alert; choosing OK then calls ReLoad, which
                // shows it again.
                SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
                ReceiveSuccess(index);
            }
            else
            {
                SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
            }
        });
    }

    /// <summary>
    /// Item ids are gathered before the request and passed only to the success handler; the request
    /// itself is sent without them.
    /// </summary>
    public void ReceiveAll()
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
        var itemIds = new List<string>();
        for (var i = 0; i < prezents.Length; i++)
        {
            itemIds.Add(prezents[i].item_id);
        }

        tPrezentAPI.receiveAll((isPresentSuccess, presents_) =>
        {
            if (isPresentSuccess)
            {
                ReceiveAllSuccess(itemIds);
            }
            else
            {
                SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
            }
        });
    }

    public void tappedClosePopup()
    {
        // The shared background is hidden only when that adapter instance exists.
        if (SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance != null)
        {
            SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.HideBg();
        }
        CommonPopupManager.instance.hiddenGiftPopup();
    }

    void ReceiveSuccess(int index)
    {
        // The title is read before any reload replaces the array.
        SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("アイテム受け取り完了", prezents[index].title + "を受け取りました。", "OK",
            isSuccessAlet =>
            {
                if (isSuccessAlet)
                {
                    ReLoad();
                }
            });
        SoundEffectPlayer.Instance.PlayPopupOpen();
        SoundEffectPlayer.Instance.PlayItemGet();
    }

    void ReceiveAllSuccess(List<string> itemIds)
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
        SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("アイテム受け取り完了", "アイテムを受け取りました。", "OK",
            isSuccessAlet =>
            {
                if (isSuccessAlet)
                {
                    
                    // Until the tutorial flag equals "1", the popup closes and the Mypage scene
                    // loads instead of refreshing the list.
                    if (!SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish().Equals("1"))
                    {
                        SingletonMonoBehaviour<CommonPopupManager>.Instance.hiddenGiftPopup();
                        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Mypage");
                    }
                    else
                    {
                        if (!GaoTalkPushWrap.isEmpty)
                        {
                            GaoTalkPushWrap.isShowing = true;
                        }
                        ReLoad();
                    }
                    
                }
            });
        SoundEffectPlayer.Instance.PlayPopupOpen();
        SoundEffectPlayer.Instance.PlayItemGet();
    }
}
