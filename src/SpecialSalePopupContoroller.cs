/*
 * Runs a limited-time sale popup. On enable it fetches the sale list, builds one scroll page per
 * item, and keeps the name, price and buy button in step with the snapped page every frame. A
 * purchase goes through a confirm dialog and a coin check, then a buy request whose follow-up
 * depends on the item id: id 9 opens a single-item popup; id 10 requests a draw, downloads the
 * thumbnails, plays a tap-driven reveal and ends in a five-slot result popup; any other id shows
 * an alert. Each of these success paths reaches Reload, which refetches the list and closes the
 * popup once every item is bought.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class SpecialSalePopupContoroller : MonoBehaviour
{
    public GameObject NowOnSaleObj;
    public GameObject SoldOutObj;
    public GameObject SpecialSaleItem;
    public GameObject ScrollContents;
    /// <summary>
    /// Its current page index selects which entry of shopSpItems the name, price and buy button
    /// show.
    /// </summary>
    public ScrollSnapSelector2 ScrollSnap;
    public Text ItemName;
    public Text Price;
    public Text Timer;
    /// <summary>
    /// Cached page index; Update compares it with the snap selector to detect a page change.
    /// </summary>
    public int HorizontalIndex;
    public GameObject BuyBtn;
    public GameObject SpecialBtn;
    /// <summary>
    /// Latest sale list, replaced only by a successful non-empty response in SetContent or Reload,
    /// and read by page index everywhere else.
    /// </summary>
    TShopSpecial[] shopSpItems;

    Api.ResRequest resRequest;
    Api.TShopSpecialAPI tShopSpecialAPI;

    //ガチャ
    public GameObject SpecialSaleAnime;
    public Sprite[] DrewSprites;
    public Image itemImage;
    public GameObject SeamlessBg;
    public GameObject SpecialItemGetSinglePopup;
    public Sprite emptySprite;
    public bool IsPlayingGachaAnimation = false;
    /// <summary>
    /// Index of the next drawn item to reveal; reset to 0 when the animation starts and advanced
    /// once per tap.
    /// </summary>
    private int itemIndex;
    /// <summary>
    /// Result of the draw request; DrewSprites is filled in parallel with it.
    /// </summary>
    TItem[] drewItems;


    //5件引換
    public GameObject FiveItemList;
    public Text FiveItemGetText;
    public Text FiveItemKindText;
    public GameObject ItemGetFivePopup;


    /// <summary>
    /// The request components are added here so they exist before OnEnable runs SetContent.
    /// </summary>
    private void Awake()
    {
        resRequest = gameObject.AddComponent<Api.ResRequest>();
        tShopSpecialAPI = gameObject.AddComponent<Api.TShopSpecialAPI>();
    }

    /// <summary>
    /// The list is refetched on every enable, so reopening the popup shows fresh stock and purchase
    /// state.
    /// </summary>
    private void OnEnable()
    {
        SetContent();
    }

    public void TappedGoToWeb()
    {
        // The user's id is appended as a query parameter so the page opened is specific to this
        // user.
        CommonPopupManager.instance.viewWebInformationPopup("https://shop.example/event/info/shop_special.php?uuid=" + Me.Instance.getUuId());
    }

    /// <summary>
    /// The loading indicator shown here is hidden at the end of the callback on every branch,
    /// whether the request succeeds, fails or returns an empty list.
    /// </summary>
    void SetContent()
    {
        LoadingManager.Instance.ShowMiniLoading();
        tShopSpecialAPI.Request((isSuccess, shopSpItems_) =>
        {
            if (isSuccess == true)
            {
                if (shopSpItems_.Length > 0)
                {
                    this.shopSpItems = shopSpItems_;
                    NowOnSale();
                    SetScrollView();
                    // The timer is started from the currently selected item, which SetScrollView
                    // has just read into HorizontalIndex.
                    GetSecondSpan(shopSpItems[HorizontalIndex]);
                }
                else
                {
                    SoldOut();
                }
            }
            else
            {
                SoldOut();
            }
            LoadingManager.Instance.HideMiniLoading();
        });
    }


    /// <summary>
    /// Rebuilds the pages from scratch, then sizes the content to one snap page per item so paging
    /// lines up.
    /// </summary>
    void SetScrollView()
    {
        foreach (Transform n in ScrollContents.transform)
        {
            // Destroy is deferred by Unity until the end of the frame, so removing children while
            // iterating the transform does not disturb the loop.
            GameObject.Destroy(n.gameObject);
        }

        LoadingManager.Instance.ShowMiniLoading();
        if (this.shopSpItems.Length > 0)
        {
            for (int i = 0; i < this.shopSpItems.Length; i++)
            {
                GameObject cell = Instantiate(SpecialSaleItem);

                cell.transform.SetParent(ScrollContents.transform);
                // SetParent keeps world scale by default, so the scale is reset to 1 to match the
                // content's own scale.
                cell.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                //********************* 指定した商品の場合、リンクボタンを追加 ***************//
                if (shopSpItems[i].shop_special_id.Equals("9") || shopSpItems[i].shop_special_id.Equals("10"))
                {
                    // Only ids 9 and 10 react to a tap on the cell, and the tap opens the web
                    // information page.
                    cell.GetComponent<Button>().interactable = true;
                    cell.GetComponent<Button>().onClick.AddListener(() => this.TappedGoToWeb());
                }
                else
                {

                    cell.GetComponent<Button>().interactable = false;
                }
                //*****************************************************************************//

                var fileName = shopSpItems[i].shop_special_id + ".png";

                // The cell animation is frozen until its image has arrived; a failed download
                // leaves it frozen with its mini loading still visible.
                cell.GetComponent<Animator>().speed = 0;
                // The image arrives in a callback; cell is declared inside the loop, so each
                // callback updates its own cell.
                this.resRequest.GetSpecialSaleImage(fileName, (bool isGetResSuccess, Sprite sp) =>
                {
                    if (isGetResSuccess == true)
                    {
                        cell.GetComponent<Image>().sprite = sp;
                        cell.transform.Find("MiniLoading").gameObject.SetActive(false);
                        cell.GetComponent<Animator>().speed = 1;
                        sp = null;
                    }
                });
            }

            // The index is read after the cells are created, and SetItemStatus immediately fills
            // the name, price and button for that page.
            HorizontalIndex = ScrollSnap.GetHorizontalIndex();
            SetItemStatus(HorizontalIndex);

            Vector2 size = ScrollSnap.GetComponent<RectTransform>().sizeDelta;
            float x = size.x;
            // Content width is the page width times the item count, e.g. a 600-wide page with 3
            // items gives 1800.
            float scrollWidth = x * this.shopSpItems.Length;
            ScrollContents.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollWidth, 0);

            ScrollSnap.SetHorizontalPages(this.shopSpItems.Length);

        }
        else
        {
            SoldOut();
        }
        LoadingManager.Instance.HideMiniLoading();

        // A CanvasGroup alpha of 0 means the popup is not visible yet, so the adapter's show
        // callback is called only after the content is built.
        if (gameObject.GetComponent<CanvasGroup>().alpha == 0)
        {
            CommonMenuPopupAdapter.Instance.ShowSpecialSalePopupCallBack();
        }
    }

    /// <summary>
    /// index comes from the listener bound in SetItemStatus, so it is the page that was showing
    /// when that listener was set.
    /// </summary>
    public void OnClickBuy(int index)
    {
        // フリックされたボタンを「index」で指定する
        if (shopSpItems[index] != null)
        {
            PopupManager.Instance.ShowSelect("期間限定SHOP",
                shopSpItems[index].title + "\n\nこのアイテムを" + shopSpItems[index].coin + "ジュエルで購入します。\nよろしいですか？",
                "キャンセル", "購入", (bool isSuccess) =>
                    {
                        if (isSuccess == true)
                        {
                            // Both values are server strings parsed with int.Parse, which throws
                            // if either one is not numeric.
                            if (int.Parse(Me.Instance.getCoin()) >= int.Parse(shopSpItems[index].coin))
                            {
                                BuySpItem(shopSpItems[index]);
                            }
                            else
                            {
                                // If the jewel balance is short, no request is sent and the coin
                                // purchase prompt is shown instead.
                                PopupManager.Instance.ShowSelectBuyCoin();

                            }
                        }
                    });
        }
    }

    /// <summary>
    /// Closes the single-item get popup and then the sale popup and background, opens the gift
    /// popup and restores the main BGM; the five-item version below does the same.
    /// </summary>
    public void HideSpecialItemGetSinglePopup()
    {
        SeamlessBg.SetActive(false);
        SpecialItemGetSinglePopup.SetActive(false);
        CommonMenuPopupAdapter.Instance.HideSpecialSalePopup();
        CommonMenuPopupAdapter.Instance.HideBg();
        CommonPopupManager.instance.viewGiftPopup();
        BgmPlayer.Instance.SetBGMOnSameScene("main_arrange");

    }

    public void HideSpecialItemGetFivePopupp()
    {
        SeamlessBg.SetActive(false);
        ItemGetFivePopup.SetActive(false);
        CommonMenuPopupAdapter.Instance.HideSpecialSalePopup();
        CommonMenuPopupAdapter.Instance.HideBg();
        CommonPopupManager.instance.viewGiftPopup();
        BgmPlayer.Instance.SetBGMOnSameScene("main_arrange");

    }

    #region ガチャ処理
    /// <summary>
    /// Downloads the thumbnails one at a time, waiting a frame at a time for each callback, and
    /// starts the reveal animation only after all of them have finished.
    /// </summary>
    private IEnumerator DownloadDrawImage()
    {
        this.DrewSprites = new Sprite[this.drewItems.Length];
        for (int i = 0; i < this.drewItems.Length; i++)
        {
            bool isDownloading = true;
            this.resRequest.GetItemThumbnailImage(this.drewItems[i].file_name + ".png", (isResRSuccess, sp) =>
            {
                if (isResRSuccess == true)
                {
                    // The loop waits until this callback clears isDownloading before i advances,
                    // so the captured i still points at the item being downloaded.
                    this.DrewSprites[i] = sp;
                    sp = null;
                }
                isDownloading = false;
            });

            while (isDownloading)
            {
                yield return null;
            }
        }

        // A sprite whose download failed stays null; getThumbNail then keeps the previous image
        // for that item.
        startAnimation();
    }


    /// <summary>
    /// Hides the loading indicator that BuySpItem showed for the draw request, then triggers the
    /// opening animation.
    /// </summary>
    private void startAnimation()
    {
        IsPlayingGachaAnimation = true;

        itemIndex = 0;
        LoadingManager.Instance.HideMiniLoading();
        SpecialSaleAnime.SetActive(true);
        SpecialSaleAnime.GetComponent<Animator>().SetTrigger("startGachaAnime");

    }

    /// <summary>
    /// Called on each tap: every tap while items remain reveals the next one, and the tap after the
    /// last item plays the closing animation and shows the result popup.
    /// </summary>
    public void tappedAnimation()
    {
        if (itemIndex < drewItems.Length)
        {
            // Blocks taps for one second so a quick second tap cannot skip a reveal.
            StartCoroutine(WaitForAnimationFinish());
            SpecialSaleAnime.GetComponent<Animator>().SetTrigger("startGachaItemGet");
            // getThumbNail reads itemIndex before it is incremented, so it shows the item that
            // belongs to this tap.
            getThumbNail();
            itemIndex++;
        }
        else
        {
            // 金のケースへ戻っていくアニメーションを再生
            SpecialSaleAnime.GetComponent<Animator>().SetTrigger("finish");
            // The result popup opens at once, while this coroutine clears the image and hides the
            // animation 0.2 seconds later.
            StartCoroutine(HideGachaAnimeDelay());

            showResultPopup();

        }


    }
    private IEnumerator HideGachaAnimeDelay()
    {
        Debug.Log("HideGachaAnimeDelay");
        yield return new WaitForSeconds(0.2f);

        itemImage.sprite = emptySprite;
        SpecialSaleAnime.SetActive(false);



    }

    private void showResultPopup()
    {
        LoadingManager.Instance.ShowMiniLoading();

        string itemKinds = string.Empty;
        FiveItemGetText.text = string.Empty;

        // The loop count comes from the number of slot images under FiveItemList, and drewItems
        // and DrewSprites are indexed by the same i, so the draw must return at least that many
        // items.
        var TApiGetItemImageIds = GetAllChildren.GetAll(FiveItemList);
        for (int i = 0; i < TApiGetItemImageIds.Count; i++)
        {
            int index = i;

            // Builds one bullet line per item, putting a newline before every line except the
            // first.
            if (index == 0)
            {
                FiveItemGetText.text += "・" + drewItems[i].title;
            }
            else
            {
                FiveItemGetText.text += "\n・" + drewItems[i].title;
            }

            if (i > 0)
            {
                itemKinds += "," + drewItems[i].item_kind;
            }
            else
            {
                itemKinds += drewItems[i].item_kind;
            }

            TApiGetItemImageIds[index].gameObject.transform.GetComponent<Image>().sprite = DrewSprites[i];

            // Runs on every pass of the loop; showing the popup and hiding the loader again is
            // repeated rather than harmful.
            ShowItemGetFivePopup();
            LoadingManager.Instance.HideMiniLoading();
        }

        // itemKinds is the comma-joined kind list, for example "2,3,2".
        FiveItemKindText.text = ResultItemKind(itemKinds);

        // Refreshes the list after the draw so purchase counts and bought states are current.
        Reload();
    }

    public void ShowItemGetFivePopup()
    {
        LoadingManager.Instance.HideMiniLoading();

            ItemGetFivePopup.SetActive(true);
            SeamlessBg.SetActive(true);

    }

    /// <summary>
    /// Builds a deduplicated label from kind codes: "2,3,2" gives the avatar and voice labels
    /// joined by the dot, followed by the get suffix. The dot is added whenever the kind is not
    /// first in the list, and unknown codes add nothing.
    /// </summary>
    private string ResultItemKind(string kind)
    {
        string[] kindArray = kind.Split(',');

        string resutlText = string.Empty;

        bool avatar = false;
        bool voice = false;
        bool stamp = false;
        bool chatStamp = false;
        bool wallpaper = false;

        Debug.Log(kindArray.Length);

        for (int i = 0; i < kindArray.Length; i++)
        {
            string str = kindArray[i];

            switch (str)
            {
                case "2":

                    if (avatar == false)
                    {
                        if (i > 0)
                        {
                            resutlText += "・";
                        }
                        resutlText += "アバター";
                        avatar = true;
                    }

                    break;
                case "3":

                    if (voice == false)
                    {
                        if (i > 0)
                        {
                            resutlText += "・";
                        }
                        resutlText += "ボイス";
                        voice = true;
                    }

                    break;
                case "4":

                    if (stamp == false)
                    {
                        if (i > 0)
                        {
                            resutlText += "・";
                        }
                        resutlText += "スタンプ";
                        stamp = true;
                    }

                    break;

                case "11":

                    if (chatStamp == false)
                    {
                        if (i > 0)
                        {
                            resutlText += "・";
                        }

                        resutlText += "会話スタンプ";
                        chatStamp = true;
                    }

                    break;
                case "10":

                    if (wallpaper == false)
                    {
                        if (i > 0)
                        {
                            resutlText += "・";
                        }

                        resutlText += "壁紙";
                        wallpaper = true;
                    }

                    break;
            }
        }

        // With no recognised kinds, the result is just the suffix.
        return resutlText + "ゲット！";

    }

    /// <summary>
    /// The current image is replaced only when a sprite exists for this item.
    /// </summary>
    public void getThumbNail()
    {
        Debug.Log("getThumbNail");
        if (DrewSprites[itemIndex] != null)
        {
            itemImage.sprite = DrewSprites[itemIndex];
        }

    }

    IEnumerator WaitForAnimationFinish()
    {
        SpecialSaleAnime.GetComponent<Button>().interactable = false;
        yield return new WaitForSeconds(1f);
        SpecialSaleAnime.GetComponent<Button>().interactable = true;
    }

    #endregion

    /// <summary>
    /// Every branch that fails or finishes hides the loading indicator shown here, and the badge
    /// update and Reload follow each successful purchase.
    /// </summary>
    void BuySpItem(TShopSpecial shopSpItem)
    {
        LoadingManager.Instance.ShowMiniLoading();

        tShopSpecialAPI.RequestBuy(shopSpItem.shop_special_id, (isSuccess) =>
        {
            if (isSuccess == true)
            {

                // Id 9 opens the single-item popup; HideSpecialItemGetSinglePopup closes it later.
                if (shopSpItem.shop_special_id.Equals("9"))
                {
                    FabricUtil.OnBuyShopSpecial(shopSpItem.shop_special_id);
                    SeamlessBg.SetActive(true);
                    SpecialItemGetSinglePopup.SetActive(true);
                    LoadingManager.Instance.HideMiniLoading();
                    Reload();
                    UserStatusManager.Instance.UpdateBadges();
                }
                else if (shopSpItem.shop_special_id.Equals("10"))
                {
                    FabricUtil.OnBuyShopSpecial(shopSpItem.shop_special_id);
                    UserStatusManager.Instance.UpdateBadges();
                    // Id 10 is followed by a draw request, and the loader stays visible until
                    // startAnimation hides it.
                    tShopSpecialAPI.RequestDraw((isSuccess2, data) =>
                    {
                        if (isSuccess2)
                        {
                            drewItems = data;
                            // Setting zero pages here appears to clear the snap pages while the
                            // reveal animation plays.
                            ScrollSnap.SetHorizontalPages(0);
                            StartCoroutine(DownloadDrawImage());
                        }
                        else
                        {
                            LoadingManager.Instance.HideMiniLoading();
                            PopupManager.Instance.ShowNetWorkErrDialog();
                        }
                    });
                }
                else
                {
                    SoundEffectPlayer.Instance.PlayItemGet();

                    PopupManager.Instance.ShowAlert("購入完了", shopSpItem.title + " を購入しました。\nクローゼットでさっそく着せ替えよう！", "閉じる", (bool isSuccessAlert) =>
                    {
                        if (isSuccessAlert == true)
                        {
                            FabricUtil.OnBuyShopSpecial(shopSpItem.shop_special_id);
                            Chara.instance.UpdateCharaData();

                           // For voice (3) or avatar (2) items, a badge flag is stored per
                           // character, keyed by the owning character's id.
                           if (shopSpItem.item_kind.Equals("3") || shopSpItem.item_kind.Equals("2"))
                           {
                                TItem tItem = Chara.instance.GetItemDataById(shopSpItem.item_id);

                                if (shopSpItem.item_kind.Equals("3"))
                                {
                                     PlayerPrefs.SetInt("kisekae_voice_badge"+tItem.chara_id, 1);
                                }
                                else if (shopSpItem.item_kind.Equals("2"))
                                {
                                     PlayerPrefs.SetInt("kisekae_avatar_badge" + tItem.chara_id, 1);
                                }

                           }
                            // This and the Reload call run only when the alert reports success, so
                            // otherwise the loader is not hidden on this path.
                            LoadingManager.Instance.HideMiniLoading();
                            Reload();
                        }
                    });
                }
            }
            else
            {
                LoadingManager.Instance.HideMiniLoading();
                PopupManager.Instance.ShowNetWorkErrDialog();
            }
        });
    }

    /// <summary>
    /// Both dates have dashes replaced with slashes before DateTime.Parse. The span is flattened to
    /// seconds: 1 day, 2 hours, 3 minutes and 4 seconds gives 86400 + 7200 + 180 + 4 = 93784. An
    /// end date before the current date gives a negative total.
    /// </summary>
    void GetSecondSpan(TShopSpecial shopSpItem)
    {
        string now_date = shopSpItem.now_date.Replace("-", "/");
        string publish_end_date = shopSpItem.publish_end.Replace("-", "/");

        DateTime NOW_DATE = DateTime.Parse(now_date);
        DateTime PUBLISH_END_DATE = DateTime.Parse(publish_end_date);

        TimeSpan timeSpan = PUBLISH_END_DATE - NOW_DATE;
        int days = timeSpan.Days;
        int hours = timeSpan.Hours;
        int mins = timeSpan.Minutes;
        int secs = timeSpan.Seconds;

        int total_second = (days * (86400)) + (hours * (3600)) + (mins * (60)) + secs;

        Timer.GetComponent<TimerText>().StartTimerSp(total_second);
    }

    /// <summary>
    /// Polls the snap index each frame and refreshes the item display only when the page has
    /// changed.
    /// </summary>
    void Update()
    {
        if (HorizontalIndex != ScrollSnap.GetHorizontalIndex())
        {
            HorizontalIndex = ScrollSnap.GetHorizontalIndex();
            SetItemStatus(HorizontalIndex);
        }
    }

    /// <summary>
    /// has_get "0" marks an item not yet bought, which leaves the button clickable; any other value
    /// shows it as bought and disables it.
    /// </summary>
    void SetItemStatus(int hIndex)
    {
        ItemName.text = shopSpItems[hIndex].title;
        Price.text = "×" + shopSpItems[hIndex].coin;

        BuyBtn.SetActive(true);
        if (shopSpItems[hIndex].has_get.Equals("0"))
        {

            if (shopSpItems[hIndex].shop_special_id.Equals("10"))
            {
                // For id 10 the label also shows effect_amount, the number of purchases still
                // allowed.
                BuyBtn.transform.Find("Text").GetComponent<Text>().text = "今すぐ購入！<size=30>(あと" + shopSpItems[hIndex].effect_amount + "個購入可能)</size>";
            }
            else
            {
                BuyBtn.transform.Find("Text").GetComponent<Text>().text = "今すぐ購入！";
            }
            BuyBtn.GetComponent<Button>().interactable = true;
            // Old listeners are removed first, so repeated refreshes do not stack buy handlers on
            // the button.
            BuyBtn.GetComponent<Button>().onClick.RemoveAllListeners();
            // hIndex is captured by value, so the listener buys the page that was current when it
            // was bound.
            BuyBtn.GetComponent<Button>().onClick.AddListener(() => OnClickBuy(hIndex));
        }
        else
        {
            BuyBtn.transform.Find("Text").GetComponent<Text>().text = "購入済み";
            BuyBtn.GetComponent<Button>().interactable = false;
        }
    }

    public void NowOnSale()
    {
        NowOnSaleObj.SetActive(true);
        SoldOutObj.SetActive(false);
    }

    /// <summary>
    /// The transparent-alpha check is the same as in SetScrollView, so the popup is still shown
    /// when nothing is on sale.
    /// </summary>
    public void SoldOut()
    {
        NowOnSaleObj.SetActive(false);
        SoldOutObj.SetActive(true);
        LoadingManager.Instance.HideMiniLoading();

        if (gameObject.GetComponent<CanvasGroup>().alpha == 0)
        {
            CommonMenuPopupAdapter.Instance.ShowSpecialSalePopupCallBack();
        }
    }

    /// <summary>
    /// Refetches the list without rebuilding the scroll pages, then updates the purchase state.
    /// </summary>
    public void Reload()
    {
        Debug.Log("Reload");
        tShopSpecialAPI.Request((isSuccess, shopSpItems_) =>
        {
            Debug.Log("Reload :: isSuccess " + isSuccess);
            if (isSuccess == true)
            {

                Debug.Log("Reload :: " + shopSpItems_.Length);

                if (shopSpItems_.Length > 0)
                {
                    this.shopSpItems = shopSpItems_;
                    NowOnSale();

                    // Stays true only if no item has has_get "0", meaning every item has been
                    // bought.
                    bool hasBuy = true;
                    for (int i = 0; i < shopSpItems.Length; i++)
                    {
                        Debug.Log("shopSpItems [i].has_get :: " + shopSpItems[i].shop_special_id + " :: " + shopSpItems[i].has_get);

                        if (shopSpItems[i].has_get.Equals("0"))
                        {
                            hasBuy = false;
                            break;
                        }
                    }

                    if (hasBuy)
                    {
                        // When everything is bought, both footer entry buttons are hidden and the
                        // popup is closed.
                        FooterController.instance.SpecialButton.SetActive(false);
                        FooterController.instance.SpecialFukubukuroButton.SetActive(false);
                        CommonMenuPopupAdapter.Instance.HideSpecialSalePopup();
                    }
                    else
                    {
                        // Otherwise the button for the current page is refreshed, so an item just
                        // bought changes to its bought state.
                        SetItemStatus(HorizontalIndex);
                    }


                }
                else
                {
                    SoldOut();
                }
            }
            else
            {
                SoldOut();
            }
            LoadingManager.Instance.HideMiniLoading();
        });
    }
}
