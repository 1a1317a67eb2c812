/*
 * Each time the popup is enabled, it clears the list, fetches all news through TNewsAPI and builds
 * one InfoList row per item. Tapping a row fills the detail popup and reports that item as read.
 * FromWebView suppresses the mini loader for one round.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

public class InformationPopup : MonoBehaviour {

	public GameObject ScrollContents;
	public GameObject InfoList;

	public GameObject InfomationDetailPopup;
	public Text InfomationDetailPopupTitle;
	public Text InfomationDetailPopupBody;
	public Text InfomationDetailPopupEntryDate;
    public bool FromWebView = false;

	private TNewsAPI tNewsAPI;
	private TNews[] news;

    void Awake() {
		tNewsAPI = gameObject.AddComponent<TNewsAPI>();
    }

	void OnEnable(){
        // お知らせからWebViewを表示してくると、まだ表示できていないのでフラグが立つ。
        // ローディングを再度表示すると、既に表示されているので表示がかぶる。
        // ので WebView表示中はローディングを表示しないようにする。        
        if (!FromWebView) {
            LoadingManager.Instance.ShowMiniLoading();
        }
		// ネット通信して、「お知らせ」一覧を取得する
        RemoveScroll();

        // Rows are removed before the request. On failure the list stays empty and the network
        // error dialog is shown.
        tNewsAPI.RequestAll(Me.Instance, (bool isSuccess, TNews[] news_) => {
            if (isSuccess) {
                news = news_;
                SetScrollView ();
            } else {
                PopupManager.Instance.ShowNetWorkErrDialog();
            }
        });
	}

	private void RemoveScroll() {

		foreach (Transform child in ScrollContents.transform) {
			Destroy(child.gameObject);
		}
	}

    //	動的にスクロールビューを作成
    private void SetScrollView(){
        for (int nn=0; nn<news.Length; nn++) {
            GameObject LIPrefab = GameObject.Instantiate(InfoList) as GameObject;
            LIPrefab.transform.SetParent(ScrollContents.transform);
            // Local scale is reset to 1 after SetParent, because parenting keeps world scale and
            // can leave the row scaled oddly under the content.
            LIPrefab.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);

            LIPrefab.transform.Find("Title").GetComponent<Text>().text = news[nn].title;
            LIPrefab.transform.Find("Date").GetComponent<Text>().text = news[nn].entry_date;
            // A copy of nn is made per iteration so each listener keeps its own index. For
            // example, the third row always calls ShowDetail(2).
            int _index=nn;
            LIPrefab.GetComponent<InfoList>().setIndex(_index);

            LIPrefab.transform.GetComponent<Button>().onClick.AddListener(() => ShowDetail(_index));				
        }

        // A normal open hides the loader and notifies CommonPopupManager. A WebView open only
        // clears the flag, so the next enable behaves normally.
        if(!FromWebView) {
            LoadingManager.Instance.HideMiniLoading();
            CommonPopupManager.instance.viewInformationPopupCallBack ();
        }
        else {
            FromWebView = false;
        }


    }
	
	public void ShowDetail(int index){
		CommonPopupManager.instance.viewInformationDetailPopup();
		InfomationDetailPopupTitle.text = news[index].title;
		InfomationDetailPopupBody.text = news[index].body;
        InfomationDetailPopupEntryDate.text = news[index].entry_date;
		// index must fall within the most recently fetched news array. The read report passes a
		// null callback, so its result is not used.
		tNewsAPI.RequestReaded(Me.Instance, news[index].news_id, null);
    }
}
