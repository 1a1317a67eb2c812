/*
 * Fetches every help entry when the popup is enabled and rebuilds the scroll list with one button
 * per entry. Tapping a button fills the detail title and body from that entry. The fetched array
 * is kept in a field so the button listeners, which store only an index, can read it later.
 */
using UnityEngine;
using UnityEngine.UI;
using Init;
using Api;

public class HelpPopup : MonoBehaviour
{
    public GameObject ScrollContents;
    public GameObject HelpList;
    public GameObject HelpDetailPopup;
    public Text HelpTitle;
    public Text HelpContent;
    THelpContentAPI tHelpContentAPI;
    THelpContent[] tHelpContents;

    private void Awake()
    {
        // Added once in Awake, so every OnEnable reuses the same request component instead of
        // adding another.
        tHelpContentAPI = this.gameObject.AddComponent<THelpContentAPI>();
    }

    void OnEnable()
    {
        // Old rows are destroyed before the request starts, so reopening does not stack duplicate
        // rows. The list stays empty until the callback succeeds, and stays empty on failure.
        RemoveScroll();

        tHelpContentAPI.RequestAll(Me.Instance, (isSuccess, tHelpContents_) =>
        {
            if (isSuccess)
            {
                tHelpContents = tHelpContents_;
                Debug.Log("OKK");
                SetScrollView();
            }
            else
            {
                PopupManager.Instance.ShowNetWorkErrDialog();
            }
        });
    }

    void RemoveScroll()
    {
        foreach (Transform child in ScrollContents.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    void SetScrollView()
    {
        for (int i = 0; i < tHelpContents.Length; i++)
        {
            GameObject setScroll = GameObject.Instantiate(HelpList);
            setScroll.transform.SetParent(ScrollContents.transform);
            setScroll.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            setScroll.transform.Find("Title").GetComponent<Text>().text = tHelpContents[i].content_title;
            // A per-iteration copy of the loop counter, so each listener captures its own index
            // rather than the single shared loop variable, which would end at
            // tHelpContents.Length.
            int _i = i;
            setScroll.transform.GetComponent<Button>().onClick.AddListener(delegate () { ShowDetail(_i); });
        }
    }

    void ShowDetail(int index)
    {
        CommonPopupManager.instance.viewHelpDetailPopup();
        HelpTitle.text = tHelpContents[index].content_title;
        HelpContent.text = tHelpContents[index].content_body;
    }
}
