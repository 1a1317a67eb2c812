/*
 * Fills the scroll view that lists a gacha's items and the popup for a single item.
 * SetGachaDetailList clears the list, bumps listRequest and starts a coroutine that requests each
 * item's image; a cell is built only when its image arrives and the request is still current.
 * SetGachaDetailListbyChara rebuilds from the Gacha kept by the last full list, and the Sort
 * methods only show or hide existing cells and update the check marks on the GachaSortButton
 * children of SortGrid. SetGachaDetail loads the large card image and shows the panel matching the
 * item kind.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Api.V1.Entity;

public class GachaDetailSelectController : MonoBehaviour {

    //スクロール
    [SerializeField]
    private GameObject GachaDetailList;
    private Sprite[] thumimage;
    //共通
    [SerializeField]
    private GameObject GachaDetailPopup;
    //アバター
    [SerializeField]
    private GameObject AvaterList;
    public Image avaterrare;
    public Text avatertitle;
    //ストーリーカード
    [SerializeField]
    private GameObject StoryCardList;
    public Text storycardtitle;
    //ボイス
    [SerializeField]
    private GameObject VoiceList;
    //スタンプ
    public GameObject StampList;

    public Image CardImg;

    public GameObject MiniLoading;
    //レアリティイメージ
    public Sprite rare1;
    public Sprite rare2;
    public Sprite rare3;
    public Sprite rare4;
    public Sprite rare5;

    /// <summary>
    /// Kept from SetGachaContent so the per-character list can reuse it; it stays null until a full
    /// list has been built.
    /// </summary>
    private Gacha gachalists;
    /// <summary>
    /// Generation counter: each rebuild increments it, and image callbacks compare it with their
    /// captured value to drop results meant for an older list.
    /// </summary>
    private int listRequest;

    public Text selecttext;

    public GameObject SortList;
    public GameObject SortGrid;
    public Text SortText;
    public GameObject Wariai;
    public Sprite Transparent;

    public void SetSortText(string txt)
    {
        SortText.text = txt;
    }

    public void SortALL()
    {
        // Reactivates every child, the ratio cell made from Wariai included, and then checks only
        // the sort button whose id is 1.
        foreach (Transform transs in transform)
        {
            transs.gameObject.SetActive(true);
        }

        foreach (Transform transs in SortGrid.transform)
        {
            if (transs.gameObject.GetComponent<GachaSortButton>().id == 1)
            {
                transs.gameObject.GetComponent<GachaSortButton>().IsCheck(true);
            }
            else
            {
                transs.gameObject.GetComponent<GachaSortButton>().IsCheck(false);
            }

        }
        CloseSortList();

    }

    public void SortChara(string charaId)
    {

        foreach (Transform transs in transform)
        {
            // Only item cells are filtered; the ratio cell has no GachaDetailContentController and
            // keeps its current visibility.
            if (transs.gameObject.GetComponent<GachaDetailContentController>() != null)
            {
                if (transs.gameObject.GetComponent<GachaDetailContentController>().items.chara_id.Equals(charaId))
                {
                    transs.gameObject.SetActive(true);
                }
                else
                {
                    transs.gameObject.SetActive(false);
                }
            }
        }

        foreach (Transform transs in SortGrid.transform)
        {
            // Buttons with a null character id are skipped and keep their check state.
            if (transs.gameObject.GetComponent<GachaSortButton>().charaId != null)
            {
                if (transs.gameObject.GetComponent<GachaSortButton>().charaId.Equals(charaId))
                {
                    transs.gameObject.GetComponent<GachaSortButton>().IsCheck(true);
                }
                else
                {
                    transs.gameObject.GetComponent<GachaSortButton>().IsCheck(false);
                }
            }

        }
        CloseSortList();

    }

    public void SortKind(string kind)
    {

        // Filters like SortChara but compares item_kind; sort buttons with a null kind keep their
        // check state.
        foreach (Transform transs in transform)
        {
            if (transs.gameObject.GetComponent<GachaDetailContentController>() != null)
            {
                if (transs.gameObject.GetComponent<GachaDetailContentController>().items.item_kind.Equals(kind))
                {
                    transs.gameObject.SetActive(true);

                }
                else
                {
                    transs.gameObject.SetActive(false);
                }
            }
        }

        foreach (Transform transs in SortGrid.transform)
        {
            if (transs.gameObject.GetComponent<GachaSortButton>().kind != null)
            {
                if (transs.gameObject.GetComponent<GachaSortButton>().kind.Equals(kind))
                {
                    transs.gameObject.GetComponent<GachaSortButton>().IsCheck(true);
                }
                else
                {
                    transs.gameObject.GetComponent<GachaSortButton>().IsCheck(false);
                }
            }
           
        }
        CloseSortList();

    }

    public void CloseSortList()
    {
        // SortList is deactivated only after the closing animation finishes.
        SingletonMonoBehaviour<CommonPopupManager>.Instance.CloseLerpAlphaScale(SortList, delegate () {
            SortList.SetActive(false);
        });
    }

    public void ViewSortList()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(SortList, delegate () {

        });

    }

    //スクロールリストを出す
    public void SetGachaDetailList(Gacha gachalist,int gachano)
    {
        // Stopping running coroutines and bumping listRequest together keep the old list's pending
        // image callbacks from adding cells to the new one.
        StopAllCoroutines();
        listRequest++;
        RemoveScroll();
        StartCoroutine(SetGachaContent(gachalist,gachano));

    }

    private IEnumerator SetGachaContent(Gacha gachalist,int gachano)
    {

        gachalists = gachalist;
        // Captured once so every callback started by this run checks against the generation it
        // belongs to.
        int request = listRequest;

        int loopflg = 0;
        for (int i = 0; i < gachalist.t_gacha[gachano].item.Length; i++)
        {
            // Copy of i for the callback, which may run after the loop has moved on.
            int index = i;
            SingletonMonoBehaviour<LoadImageProgress>.Instance.ContinueRequest(1, gachalist.t_gacha[gachano].item[index].file_name, delegate (bool isSuccess, Sprite result)
            {
                // Failed loads and callbacks from a superseded list add nothing, so cells appear
                // in the order their images arrive.
                if (isSuccess && request == listRequest)
                {
                    print("ガチャアイテム表示");
                    GameObject cell = Instantiate(GachaDetailList) as GameObject;

                    cell.transform.SetParent(transform);
                    cell.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    cell.GetComponent<RectTransform>().localPosition = new Vector3(cell.GetComponent<RectTransform>().localRotation.x, cell.GetComponent<RectTransform>().localRotation.y, 0f);

                    cell.GetComponent<GachaDetailContentController>().Init(gachalist.t_gacha[gachano].item[index], result);

                    loopflg = 1;
                }
            });
            // One image request is issued per frame.
            yield return 0;
            loopflg = 0;

        }

        // The ratio cell is appended once every request has been issued, without waiting for the
        // image callbacks, so item cells arriving later are placed after it.
        GameObject cellw = Instantiate(Wariai) as GameObject;
        cellw.transform.SetParent(transform);
        cellw.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

    }


    //キャラごと
    public void SetGachaDetailListbyChara(int gachano, string chara_id)
    {
        // Same reset as SetGachaDetailList, but the list is rebuilt from gachalists, so
        // SetGachaDetailList must have run first; no ratio cell is added here.
        StopAllCoroutines();
        listRequest++;
        RemoveScroll();
        StartCoroutine(SetGachaContentbyChara(gachano, chara_id));
    }


    //キャラごと
    private IEnumerator SetGachaContentbyChara(int gachano, string chara_id)
    {
        int request = listRequest;

        int loopflg = 0;
        // Non-matching items still cost one frame each because the yield sits outside the
        // character check.
        for (int i = 0; i < gachalists.t_gacha[gachano].item.Length; i++)
        {
            if (gachalists.t_gacha[gachano].item[i].chara_id == chara_id)
            {
                int index = i;
                SingletonMonoBehaviour<LoadImageProgress>.Instance.ContinueRequest(1, gachalists.t_gacha[gachano].item[index].file_name, delegate (bool isSuccess, Sprite result)
                {
                    if (isSuccess && request == listRequest)
                    {
                        print("ガチャアイテム表示");
                        GameObject cell = Instantiate(GachaDetailList) as GameObject;

                        cell.transform.SetParent(transform);
                        cell.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        cell.GetComponent<RectTransform>().localPosition = new Vector3(cell.GetComponent<RectTransform>().localRotation.x, cell.GetComponent<RectTransform>().localRotation.y, 0f);

                        cell.GetComponent<GachaDetailContentController>().Init(gachalists.t_gacha[gachano].item[index], result);

                        loopflg = 1;
                    }
                });
            }
            yield return 0;
            loopflg = 0;
        }

    }

    public void RemoveScroll()
    {
        foreach (Transform transs in transform)
        {
            // Destroy is deferred to the end of the frame, so the old cells are still children
            // during the frame in which the new list starts.
            Destroy(transs.gameObject);
        }
    }

    //カード詳細を消す
    public void CloseGachaDetail()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.CloseLerpAlphaScale(GachaDetailPopup, delegate () {
            GachaDetailPopup.SetActive(false);

        });
    }

    public void SetGachaDetail(items items)
    {
        // Clears the previous card and hides every kind panel before the new image loads, so
        // nothing stale shows while MiniLoading is up.
        CardImg.sprite = Transparent;

        AvaterList.SetActive(false);

        StampList.SetActive(false);

        VoiceList.SetActive(false);

        StoryCardList.SetActive(false);

        MiniLoading.SetActive(true);

        SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(GachaDetailPopup, delegate () {
        });

        // On failure the callback does nothing, leaving MiniLoading shown and all panels hidden.
        SingletonMonoBehaviour<LoadImageProgress>.Instance.ContinueRequest(2, items.file_name, delegate (bool isSuccess, Sprite result)
        {
            if (isSuccess)
            {
                CardImg.sprite = result;
                MiniLoading.SetActive(false);
                // A rare outside "1" to "5" leaves rare null, which is then passed to the panel as
                // its star sprite.
                Sprite rare = null;
                if (items.rare == "1")
                {
                    rare = rare1;
                }
                if (items.rare == "2")
                {
                    rare = rare2;
                }
                if (items.rare == "3")
                {
                    rare = rare3;
                }
                if (items.rare == "4")
                {
                    rare = rare4;

                }
                if (items.rare == "5")
                {
                    rare = rare5;
                }

                //アバター
                if (items.item_kind == "2")
                {
                    // Kinds "2", "29", "28" and "27" each show one panel; any other kind shows
                    // only the card image.
                    AvaterList.GetComponent<GachaAvatorList>().SetData(rare, items.title, items.skill);
                    AvaterList.SetActive(true);
                }

                //スタンプ
                if (items.item_kind == "29")
                {
                    StampList.GetComponent<GachaStampList>().SetData(rare, items.title, items.skill);
                    StampList.SetActive(true);
                }

                //トークボイズ
                if (items.item_kind == "28")
                {
                    // The voice panel receives voice_text where the other panels receive skill.
                    VoiceList.GetComponent<GachaTalkVoiceList>().SetData(rare, items.title, items.voice_text);
                    VoiceList.SetActive(true);
                }

                //ストーリーカード
                if (items.item_kind == "27")
                {
                    StoryCardList.GetComponent<GachaStoryCardList>().SetData(rare, items.title, items.skill);
                    StoryCardList.SetActive(true);
                }
            }
        });

    }
}
