/*
 * Lets the player pick a free-talk background from owned and unowned background items. Every
 * enable rebuilds the thumbnail strip with a default cell first, then each shown item, and routes
 * clicks to SelectDefault or SelectItem. Those move the "Set" marker, preview the background and
 * recolour the name and time labels in the talk list. SelectedId carries the choice across
 * rebuilds: "none" for the default, an item id for an owned item, or null for an unowned preview.
 * OnClickChange and ShowAndHide either act on it or, when it is null, open the gacha prompt.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Data;
using Api;
using Model;

public class FreeTalkBgChangeController : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake is stored here. Later instances still run but are not
    /// reachable through Instance.
    /// </summary>
    public static FreeTalkBgChangeController Instance;

    public Image Bg;
    public GameObject ScrollContents;
    public GameObject Thumbnail;
    public Sprite DefaultBgThumb;
    public Sprite DefaultBg;
    public GameObject FreeTalkScrollContents;

    private string SelectedId;
    private List<CharaItem> ListItems;
    private List<GameObject> ListObjs;
    private ResRequest resRequest;
    private CachingLoadAssetBundle cachingLoadAssetBundle;
    private const string DEFAULT_SELECTED_ID = "none";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Each instance gets its own loaders, used by SetThumbnail and SetBg.
        resRequest = gameObject.AddComponent<ResRequest>();
        cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
    }

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        // Unity's Destroy takes effect at the end of the frame, so the old cells are gone before
        // the new strip is drawn.
        foreach (Transform content in ScrollContents.transform)
        {
            Destroy(content.gameObject);
        }

        CharaItem[] getData = Chara.instance.getCharaStatus().t_item;
        ListItems = new List<CharaItem>();
        ListObjs = new List<GameObject>();

        for (int i = 0; i < getData.Length; i++)
        {
            // Only item_kind "10" counts as a free-talk background. The first item with is_set "1"
            // becomes the selection and background, but only while SelectedId is null, so a choice
            // made earlier survives later rebuilds.
            if (getData[i].item_kind.Equals("10"))
            {
                ListItems.Add(getData[i]);
                if (getData[i].is_set.Equals("1") && SelectedId == null)
                {
                    SelectedId = getData[i].item_id;
                    SetBg(getData[i].file_name);
                }
            }
        }
        SetDefaultThumb();
        SetScrollView();
    }

    private void SetDefaultThumb()
    {
        // Default背景をscroll先頭に表示
        GameObject cell = Instantiate(Thumbnail);
        // The default cell joins ListObjs, so both select methods clear its marker too.
        ListObjs.Add(cell);
        cell.transform.SetParent(ScrollContents.transform);
        cell.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        cell.GetComponent<Image>().sprite = DefaultBgThumb;
        cell.GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundEffectPlayer.Instance.PlayOk();
            SelectDefault(cell);
        });

        // The default is auto-selected only when no owned item was marked as set.
        if (SelectedId == null)
        {
            SelectDefault(cell);
        }
    }

    private void SetScrollView()
    {
        for (int i = 0; i < ListItems.Count; i++)
        {
            if (ListItems[i].is_show.Equals("1"))
            {
                GameObject cell = Instantiate(Thumbnail);
                ListObjs.Add(cell);
                cell.transform.SetParent(ScrollContents.transform);
                cell.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                SetThumbnail(cell.GetComponent<Image>(), ListItems[i].file_name);
                if (ListItems[i].is_set.Equals("1"))
                {
                    cell.transform.Find("Set").gameObject.SetActive(true);
                }
                // Items not owned yet appear at 30% opacity but stay clickable, so they can still
                // be previewed.
                if (ListItems[i].has_get.Equals("0"))
                {
                    cell.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.3f);
                }
                // A per-iteration copy, so each listener reads its own item instead of the final
                // loop value.
                int index = i;
                cell.GetComponent<Button>().onClick.AddListener(() =>
                {
                    SoundEffectPlayer.Instance.PlayOk();
                    SelectItem(ListItems[index], cell);
                });
            }
        }
    }

    private void SelectDefault(GameObject cell)
    {
        for (int i = 0; i < ListObjs.Count; i++)
        {
            ListObjs[i].transform.Find("Set").gameObject.SetActive(false);
        }
        cell.transform.Find("Set").gameObject.SetActive(true);
        SelectedId = DEFAULT_SELECTED_ID;
        Bg.sprite = DefaultBg;
        CharColorSettingDefault();
    }

    private void SelectItem(CharaItem itemData, GameObject cell)
    {
        for (int i = 0; i < ListObjs.Count; i++)
        {
            ListObjs[i].transform.Find("Set").gameObject.SetActive(false);
        }
        cell.transform.Find("Set").gameObject.SetActive(true);

        // Previewing an unowned item clears SelectedId. OnClickChange and closing the panel then
        // show the gacha prompt instead of applying it.
        if (itemData.has_get.Equals("1"))
        {
            SelectedId = itemData.item_id;
        }
        else
        {
            SelectedId = null;
        }

        SetBg(itemData.file_name);
        CharColorSetting(itemData.effect_kind);
    }

    private void SetBg(string fileName)
    {
        // Loading is skipped when the file name is empty or the current sprite already has that
        // name. A failed load leaves the current background in place.
        if (StringUtil.isNotNullOrNotEmpty(fileName) && !Bg.sprite.name.Equals(fileName))
        {
            cachingLoadAssetBundle.LoadAssetBundle(
                "https://game.example/assets/item/background/freetalk/assetbundle/" + fileName,// URL
                fileName,
                1,
                (bool isSuccess, AssetBundle bundle) =>
                {
                    if (isSuccess)
                    {
                        Bg.sprite = bundle.LoadAsset<Sprite>(fileName);
                        bundle = null;
                    }
                });
        }
    }

    private void SetThumbnail(Image img, string fileName)
    {
        // Thumbnails are fetched by file name plus ".png". On failure the cell keeps the
        // template's sprite.
        resRequest.GetFreetalkBgThumbImage(fileName + ".png", (bool isResRSuccess, Sprite sp) =>
        {
            if (isResRSuccess)
            {
                img.sprite = sp;
                sp = null;
            }
        });
    }

    public void OnClickChange()
    {
        // The default's "none" is non-empty, so it is sent like an item id.
        if (StringUtil.isNotNullOrNotEmpty(SelectedId))
        {
            Chara.instance.ChangeFreetalkBg(SelectedId);
        }
        else
        {
            NoWallPaperPopup();
        }
    }

    public void ShowAndHide()
    {
        // The panel responds only once the tutorial progress is at least 4. SetActive(true) on an
        // inactive panel triggers OnEnable first, so the strip is rebuilt before the animator is
        // read.
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) >= int.Parse("4"))
        {
            this.gameObject.SetActive(true);
            SoundEffectPlayer.Instance.PlayOk();
            Animator anim = GetComponent<Animator>();
            // Closing is refused while SelectedId is null. The gacha prompt opens instead, and the
            // panel stays shown.
            if (anim.GetBool("isShow"))
            {
                if (StringUtil.isNotNullOrNotEmpty(SelectedId))
                {
                    SoundEffectPlayer.Instance.PlaySlide();
                    anim.SetBool("isShow", false);
                }
                else
                {
                    NoWallPaperPopup();
                }
            }
            else
            {
                SoundEffectPlayer.Instance.PlaySlide();
                anim.SetBool("isShow", true);
            }
        }
    }

    /// <summary>
    /// Walks every descendant of the talk list named "Name" or "Time" that has a Text. effect_kind
    /// "0" makes them grey (0.4); any other value makes them white.
    /// </summary>
    private void CharColorSetting(string effectKind)
    {
        Color nameAndTimeColor = new Color(0.4f, 0.4f, 0.4f, 1f);
        Color normalColor = new Color(1f, 1f, 1f, 1f);

        List<GameObject> objs = GetAllChildren.GetAll(FreeTalkScrollContents);

        for (int i = 0; i < objs.Count; i++)
        {
            if (objs[i].name == "Name" || objs[i].name == "Time")
            {
                if (effectKind == "0")
                {
                    if (objs[i].GetComponent<Text>() != null)
                    {
                        objs[i].GetComponent<Text>().color = nameAndTimeColor;
                    }
                }
                else
                {
                    if (objs[i].GetComponent<Text>() != null)
                    {
                        objs[i].GetComponent<Text>().color = normalColor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same walk as CharColorSetting, but the default background always gets the grey labels.
    /// </summary>
    private void CharColorSettingDefault()
    {
        Color nameAndTimeColor = new Color(0.4f, 0.4f, 0.4f, 1f);
        Color normalColor = new Color(1f, 1f, 1f, 1f);

        List<GameObject> objs = GetAllChildren.GetAll(FreeTalkScrollContents);

        for (int i = 0; i < objs.Count; i++)
        {
            if (objs[i].name == "Name" || objs[i].name == "Time")
            {
                if (objs[i].GetComponent<Text>() != null)
                {
                    objs[i].GetComponent<Text>().color = nameAndTimeColor;
                }
            }
        }
    }

    /// <summary>
    /// Only the yes answer acts: it sets the flag that makes the Mypage scene show the gacha, then
    /// fades into that scene.
    /// </summary>
    private void NoWallPaperPopup()
    {
        // 「まだ持っていません」ダイアログのyesボタン下の処理を記述する
        PopupManager.PopupCallBack cb = delegate (bool isSuccess) {
            if (isSuccess)
            {
                MypageActiveController.toShowGacha = true;
                SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Mypage");
            }
        };

        SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("壁紙の設定", "期間限定ガチャで配信中！今すぐGETしよう！", cb);
    }
}
