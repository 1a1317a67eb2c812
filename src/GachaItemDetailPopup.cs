/*
 * Shows the detail for one gacha result item over the multi-result screen. SetGachaDetail hides
 * the GachaResultMany group by setting its alpha to zero, clears the card image and all four
 * detail lists, fades the popup in, then loads the card image by file name. On success it picks a
 * rarity sprite, then fills and shows the list that matches item_kind. CloseGachaDetail fades the
 * popup out and restores the result group's alpha in the fade's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

public class GachaItemDetailPopup : MonoBehaviour
{
    private ResRequest res;
    public Image CardImg;
    public GameObject MiniLoading;

    [SerializeField]
    private GameObject GachaDetailPopup;
    public Sprite rare1;
    public Sprite rare2;
    public Sprite rare3;
    public Sprite rare4;
    public Sprite rare5;


    [SerializeField]
    private GameObject VoiceList;
    [SerializeField]
    private GameObject AvaterList;
    [SerializeField]
    private GameObject StoryCardList;
    public GameObject StampList;

    public Sprite Transparent;

    public void CloseGachaDetail()
    {
        CommonPopupManager.Instance.CloseLerpAlphaScale(GachaDetailPopup, () => {
            GachaDetailPopup.SetActive(false);
            FindObjectOfType<GachaResultController>().GachaResultMany.GetComponent<CanvasGroup>().alpha = 1f;
        });
    }
    public void SetGachaDetail(items items)
    {
        FindObjectOfType<GachaResultController>().GachaResultMany.GetComponent<CanvasGroup>().alpha = 0f;
        Debug.Log("SetGachaDetail");
        Debug.Log("items :: " + items.rare);
        // Clears the previous item's image and lists so none of them show while the new image
        // loads.
        CardImg.sprite = Transparent;
        AvaterList.SetActive(false);
        StampList.SetActive(false);
        this.VoiceList.SetActive(false);
        StoryCardList.SetActive(false);
        MiniLoading.SetActive(true);
        CommonPopupManager.Instance.OpenLerpAlphaScale(GachaDetailPopup, () => { });
        LoadImageProgress.Instance.ContinueRequest(2, items.file_name, new LoadImageProgress.CallBackObjects((isSuccess, result) =>
        {
            // On failure MiniLoading stays visible and the card stays transparent.
            if (isSuccess)
            {
                CardImg.sprite = result;
                MiniLoading.SetActive(false);
                Sprite rare = null;

                // The rare checks are independent ifs, and a value outside "1" to "5" leaves rare
                // null when it is passed to SetData.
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

                // Kind "2" fills the avatar list, "29" the stamp list, "28" the voice list with
                // voice_text in place of skill, and "27" the story card list. Any other kind shows
                // only the image.
                if (items.item_kind == "2")
                {
                    AvaterList.GetComponent<GachaAvatorList>().SetData(rare, items.title, items.skill);
                    AvaterList.SetActive(true);
                }
                if (items.item_kind == "29")
                {
                    StampList.GetComponent<GachaStampList>().SetData(rare, items.title, items.skill);
                    StampList.SetActive(true);
                }
                if (items.item_kind == "28")
                {
                    VoiceList.GetComponent<GachaTalkVoiceList>().SetData(rare, items.title, items.voice_text);
                    VoiceList.SetActive(true);
                }
                if (items.item_kind == "27")
                {
                    StoryCardList.GetComponent<GachaStoryCardList>().SetData(rare, items.title, items.skill);
                    StoryCardList.SetActive(true);
                }
            }
        }));
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
