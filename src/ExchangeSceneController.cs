/*
 * Drives the exchange scene. On Start it requests the exchange list, requests each entry's
 * thumbnail, and creates a row under SetContent as each image arrives. Update copies the user's
 * gacha points into the label and into havegachapoint every frame, and the rows use that value to
 * decide whether an item is affordable. A row's exchange button opens the confirm popup through
 * SendExchangeInfo, and ConfirmPopup sends the stored item id. On success, DecidePopup shows an
 * alert whose OK updates the points, clears the list and reloads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeSceneController : MonoBehaviour
{

    Api.TExchangeAPI tExchangeAPI;
    public Text GachaPoint;

    public TExchange exchange;

    public int contentno;
    public GameObject SetContent;
    public GameObject ContentObj;

    public GameObject PopupConfirm;
    public Image popupimage;
    public Text popuptitle;
    public Text afterexchange;
    public Text beforeexchange;
    public string popupitemid;
    public string havegachapoint;

    public GameObject PopupDecide;

    public GameObject PopupDetail;

    public void TappedBack()
    {
        // The scene to return to is read from the PlayerPrefs key BEFORESCENE.
        LoadingManager.Instance.LoadLevelAnime(PlayerPrefs.GetString("BEFORESCENE"));
    }

    void Awake()
    {
        // The API component is added in Awake so it exists before Start issues the first request.
        tExchangeAPI = gameObject.AddComponent<Api.TExchangeAPI>();
    }

    void Start()
    {
        GetExchangeInit();
    }

    void Update()
    {
        GachaPoint.text = Me.Instance.getgachepoint();
        havegachapoint = Me.Instance.getgachepoint();
    }

    void GetExchangeInit()
    {
        tExchangeAPI.RequestInit(new Api.TExchangeAPI.CallbackObjects((isSuccess, data) =>
        {
            if (isSuccess)
            {
                Debug.Log("EXCHANGE DATA COMPLATED!");
                exchange = data;
                // Starts at -1; each successful image callback sets it to its entry's index.
                contentno = -1;
                GetContentThumImage();
            }
            else
            {
                Debug.Log("EXCHANGE DATA FAILED!");
            }
        }));
    }

    public void GetContentThumImage()
    {
        for (int i = 0; i < exchange.t_exchanges.Length; i++)
        {
            // Rows are added in the order successful callbacks arrive, each paired with its own
            // entry by i.
            int index = i;
            LoadImageProgress.Instance.ContinueRequest(1, exchange.t_exchanges[i].file_name, new LoadImageProgress.CallBackObjects((isSuccess, result) =>
            {
                if (isSuccess)
                {
                    // contentno is a shared field that SetContantData reads right away, so it must
                    // be set immediately before that call.
                    contentno = index;
                    SetContantData(result);
                }
            }));
        }

    }

    public void SetContantData(Sprite result)
    {
        Debug.Log("SET EXCHANGE CONTENT" + contentno);
        Debug.Log("所有ガチャポイント" + havegachapoint);
        GameObject newcon = Instantiate<GameObject>(ContentObj);

        newcon.transform.SetParent(SetContent.transform);
        // Resets scale to 1 after reparenting under the content object.
        newcon.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        newcon.GetComponent<RectTransform>().localPosition = new Vector3(newcon.GetComponent<RectTransform>().localRotation.x, newcon.GetComponent<RectTransform>().localRotation.y, 0f);
        // The row receives the point value that Update last copied into havegachapoint.
        newcon.GetComponent<ExchangeContentController>().Init(result, exchange.t_exchanges[contentno], havegachapoint);
    }

    public void SendExchangeInfo(string itemid, Sprite itemimage, string itemtitle,string itemrate)
    {
        popupitemid = itemid;
        StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(PopupConfirm.GetComponent<CanvasGroup>(), 0.0f, 1.0f, 1.0f, 1.0f, 0.2f, () => { }));
        popupimage.sprite = itemimage;
        popuptitle.text = itemtitle;
        beforeexchange.text = GachaPoint.text;
        // Previews the points left after the exchange: 500 held and a rate of 300 shows 200. Both
        // values are parsed as ints, and the result can be negative.
        int aaa = int.Parse(GachaPoint.text) - int.Parse(itemrate);
        afterexchange.text = aaa.ToString();
    }

    public void ConfirmPopup()
    {
        // Sends the id stored by the most recent SendExchangeInfo.
        tExchangeAPI.RequestExchange(popupitemid, new Api.TExchangeAPI.CallbackObjects2((isSuccess, data) =>
        {
            if (isSuccess)
            {
                DecidePopup(data);
            }
        }));
    }

    public void RemoveScroll()
    {
        foreach (Transform child in SetContent.transform)
        {
            // Destroy takes effect at the end of the frame, so the old rows are gone before the
            // reloaded thumbnails add new ones.
            GameObject.Destroy(child.gameObject);
        }
    }


    public void DecidePopup(TUser[] data)
    {
        PopupManager.Instance.ShowAlert("確認", "交換しました！", "OK", (isSuccess) => {
            // The new point total is taken from the first TUser in the response.
            Me.Instance.setgachepoint(data[0].gache_point);
            PopupConfirm.SetActive(false);
            RemoveScroll();
            GetExchangeInit();
        });
    }

    public void SendItemDetail(string filename,string skill,string title,string rare)
    {
        StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(PopupDetail.GetComponent<CanvasGroup>(),
                       0.0f, 1.0f, 1.0f, 1.0f, 0.2f, () =>
                       {
                           // The detail is filled in the fade's completion callback, so loading
                           // starts only after the 0.2 second fade-in.
                           PopupDetail.GetComponent<ExchangeItemDetailController>().SetItemDetail(filename,skill,title,rare);
                       }));
    }
}
