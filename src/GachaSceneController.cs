/*
 * Runs the gacha scene. Start requests the gacha list through an Api.GachaAPI component, keeps it
 * in havegacha and builds one list node per t_gacha entry under Grid. Node buttons call
 * SelectGacha1 or SelectGacha10, which store the chosen item and draw count in DataManeger and
 * open popups through GachaPopUp. The pay-select popup then calls SelectPay, which checks the
 * balance and shows the coin panel, the ticket panel or a not-enough popup.
 */
using UnityEngine.UI;
using UnityEngine;

public class GachaSceneController : SingletonMonoBehaviour<GachaSceneController> {
    [SerializeField]
    private GachaScrollViewController GachaView;
    [SerializeField]
    private GameObject GachaDetailPopup;
    [SerializeField]
    private GameObject GachaDetailPopupContent;

    public static string GachaType;

    //アイテムの画像パス
    public Sprite[] gachaimages;

    public GameObject bk;

    public GameObject Grid;
    public GameObject Node;
    public int gachano=0;
    public Gacha havegacha;
    public int gachaCount = 1;
    public int hIndex;

    public void TappedBack()
    {
        LoadingManager.Instance.LoadLevelAnime(PlayerPrefs.GetString("BEFORESCENE"));
    }

    public void SelectPay(bool isCoin)
    {
        DataManeger.Instance.is_coin = isCoin;
        FindObjectOfType<GachaPopUp>().hiddenSelectPopup();
        Debug.Log("SelectPay :: " + hIndex);
        if(isCoin)
        {
            if (   int.Parse(havegacha.t_gacha[hIndex].one_coin) <= int.Parse(Me.Instance.getCoin()) )
            {
                FindObjectOfType<GachaPopUp>().viewCoinBg();
            }
            else
            {
                FindObjectOfType<GachaPopUp>().viewNotEnoughJuelPopup();
            }
        }
        else
        {
            if (10 <= int.Parse(Me.Instance.getGachaTicket()))
            {
                FindObjectOfType<GachaPopUp>().viewTicketBg();
            }
            else
            {
                FindObjectOfType<GachaPopUp>().viewNotEnoughTicketPopup();
            }
        }
    }

    public void SelectGacha1(GachaItem gacheItem)
    {
        Debug.Log("SelectGacha1");
        DataManeger.Instance.selectedGacheItem = gacheItem;
        DataManeger.Instance.is_one = true;
        FindObjectOfType<GachaPopUp>().viewSelectPopup();
    }

    /// <summary>
    /// Ten-draws skip the pay-select popup and are coin only. The check runs before anything is
    /// stored, so on a shortfall selectedGacheItem and is_one keep their earlier values.
    /// </summary>
    public void SelectGacha10(GachaItem gacheItem)
    {
        if (int.Parse(gacheItem.ten_coin) <= int.Parse(Me.Instance.getCoin()))
        {
            Debug.Log("SelectGacha10");
            DataManeger.Instance.selectedGacheItem = gacheItem;
            DataManeger.Instance.is_one = false;
            FindObjectOfType<GachaPopUp>().viewCoinBg();
        }
        else
        {
            FindObjectOfType<GachaPopUp>().viewNotEnoughJuelPopup();
        }
    }

    void Start () {
        gachano = 0;
        // DataManeger keeps is_one between calls, so Start clears it to false here.
        DataManeger.Instance.is_one = false;
        gachaimages = new Sprite[10];

        var req = gameObject.AddComponent<Api.GachaAPI>();
        // On failure nothing happens here: the grid stays empty and no error dialog is shown.
        req.RequestInit((bool isSuccess, Gacha _gacha) => {
            if (isSuccess)
            {
                Debug.Log(_gacha.ToString());
                havegacha = _gacha;
                SetScrollView();
            }
        });

    }

    private void SetScrollView()
    {
        // Old nodes are cleared before the rebuild so repeated calls don't duplicate entries.
        // Unity delays Destroy until the end of the frame, so removing children while looping over
        // Grid.transform is fine.
        foreach (Transform n in Grid.transform)
        {
            GameObject.Destroy(n.gameObject);
        }

        for (int i = 0; i < havegacha.t_gacha.Length; i++)
        {
            GameObject g = Instantiate(Node);
            g.transform.SetParent(Grid.transform);
            // SetParent with one argument keeps world position, which can change local scale under
            // a scaled parent, so scale is reset to 1.
            g.transform.localScale = new Vector3(1, 1, 1);
            // The index i becomes the node's gachatype, which the node later sends back as
            // gacha_no to SetGachaDetail.
            g.GetComponent<GachaSelectViewController>().Init(havegacha.t_gacha[i], i);
        }
    }

    // Update is called once per frame
    void Update () {
	}

    public void SetGachaDetail(int gacha_no)
    {
        bk.SetActive(true);
        GachaDetailPopup.SetActive(true);
        GachaDetailPopupContent.GetComponent<GachaDetailSelectController>().SetGachaDetailList(havegacha,gacha_no);
    }

    /// <summary>
    /// Uses gachano, which Start sets to 0, so without a later change this shows the first gacha's
    /// details.
    /// </summary>
    public void SetGachaDetail()
    {
        bk.SetActive(true);
        GachaDetailPopup.SetActive(true);
        GachaDetailPopupContent.GetComponent<GachaDetailSelectController>().SetGachaDetailList(havegacha,gachano);
    }

    //建築物チケットが足りないので交換画面へ移動
    public void ChangeKakeraScene()
    {
        LoadingManager.Instance.LoadLevelAnime("Exchange");
    }
}
