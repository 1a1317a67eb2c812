/*
 * Tracks how the player chose to pay for a draw and opens the matching panels. The selected gacha
 * is kept in itemid and juelcon, and the choice in static int flags shared by every instance.
 * SelectGacha1 opens SelectPopup. TappedTicket or TappedJuel set useflg to 1 (ticket) or 2 (juel),
 * and Update keeps the two toggles in line with it each frame. DecideEve copies useflg into
 * typeflg and shows the ticket or juel panel. GachaConfirmPopup checks balances from Me against
 * the item held in DataManeger. It then either starts a GetGacha request behind the loading
 * overlay or shows a not-enough popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaPopupingController : SingletonMonoBehaviour<GachaPopupingController>
{

    [SerializeField]
    private GameObject Back;

    [SerializeField]
    private GameObject TicketOn;
    [SerializeField]
    private GameObject JuelOn;


    [SerializeField]
    private GameObject GachaPopup;
    [SerializeField]
    private GameObject GachaPopupJuel;
    [SerializeField]
    private GameObject GachaPopupTicket;
    [SerializeField]
    private GameObject SelectPopup;

    private string itemid;
    private string juelcon;

    /// <summary>
    /// Static, so these flags are shared across all instances and are not reset when a new instance
    /// starts; useflg and typeflg use 0 for none, 1 for ticket and 2 for juel.
    /// </summary>
    public static int typeflg;
    public static int countflg;
    public static int useflg;

    public static int numberoftimes;

    public void SelectGacha1(string gacha_id, string one_coin)
    {
        itemid = gacha_id;
        juelcon = one_coin;

        Back.SetActive(true);
        SelectPopup.SetActive(true);
    }

    public void SelectGacha10(string gacha_id, string ten_coin)
    {
        itemid = gacha_id;
        juelcon = ten_coin;
        countflg = 1;
        Back.SetActive(true);

        GachaPopup.SetActive(true);
        GachaPopupTicket.SetActive(false);
        GachaPopupJuel.SetActive(true);
    }

    public void TappedTicket()
    {
        TicketOn.SetActive(true);
        JuelOn.SetActive(false);
        useflg = 1;
    }

    public void TappedJuel()
    {
        TicketOn.SetActive(false);
        JuelOn.SetActive(true);
        useflg = 2;
    }

    /// <summary>
    /// Re-applies the toggle state every frame from useflg, so the two toggles stay opposite even
    /// if something else flips them. At 0, after CancelEve or DecideEve, both are left as they are.
    /// </summary>
    void Update()
    {
        if (useflg == 1)
        {
            TicketOn.SetActive(true);
            JuelOn.SetActive(false);
        }

        if (useflg == 2)
        {
            TicketOn.SetActive(false);
            JuelOn.SetActive(true);
        }
    }


    public void CancelEve()
    {
        useflg = 0;
        SelectPopup.SetActive(false);
    }

    public void DecideEve()
    {
        // useflg is cleared after the copy. If no toggle was tapped, typeflg becomes 0, neither
        // branch below runs, and GachaPopup opens with its sub-panels unchanged.
        typeflg = useflg;
        useflg = 0;
        SelectPopup.SetActive(false);
        GachaPopup.SetActive(true);

        if (typeflg == 1)
        {
            GachaPopupJuel.SetActive(false);
            GachaPopupTicket.SetActive(true);
        }

        if (typeflg == 2)
        {
            GachaPopupTicket.SetActive(false);
            GachaPopupJuel.SetActive(true);
        }


    }

    public void GachaConfirmPopup()
    {
        Debug.Log("GachaConfirmPopup");
        // Single draws check coin against one_coin or require at least 10 tickets; ten-draws only
        // check coin against ten_coin. For example, 9 tickets opens the not-enough-ticket popup.
        // int.Parse throws FormatException if a balance or price string is not numeric, and then
        // no popup or request happens.
        if (DataManeger.Instance.is_one)
        {
            Debug.Log("GachaConfirmPopup 00");
            if (DataManeger.Instance.is_coin)
            {
                if (  int.Parse(Me.Instance.getCoin())>= int.Parse(DataManeger.Instance.selectedGacheItem.one_coin))
                {
                    Debug.Log("GachaConfirmPopup 01");
                    LoadingManager.Instance.ShowNetWorkLoading();
                    // The "1" argument marks a coin payment. The loading overlay is hidden by
                    // GetGacha when the request ends.
                    GetGacha.Instance.GetGachaData1(DataManeger.Instance.selectedGacheItem.gacha_id, "1");
                }
                else
                {
                    Debug.Log("GachaConfirmPopup 02");
                    FindObjectOfType<GachaPopUp>().viewNotEnoughJuelPopup();
                }
            }
            else
            {
                if (int.Parse(Me.Instance.getGachaTicket()) >= 10)
                {
                    Debug.Log("GachaConfirmPopup 01");
                    LoadingManager.Instance.ShowNetWorkLoading();
                    // "0" here marks a ticket payment, against "1" for coin above.
                    GetGacha.Instance.GetGachaData1(DataManeger.Instance.selectedGacheItem.gacha_id, "0");
                }
                else
                {
                    Debug.Log("GachaConfirmPopup 02");
                    FindObjectOfType<GachaPopUp>().viewNotEnoughTicketPopup();
                }
            }
        }
        else 
        {
            //10
            if (int.Parse(Me.Instance.getCoin()) >= int.Parse(DataManeger.Instance.selectedGacheItem.ten_coin))
            {
                LoadingManager.Instance.ShowNetWorkLoading();
                GetGacha.Instance.GetGachaData10(DataManeger.Instance.selectedGacheItem.gacha_id);
            }
            else
            {
                FindObjectOfType<GachaPopUp>().viewNotEnoughJuelPopup();
            }
        }
    }

    /// <summary>
    /// numberoftimes 0 means a single draw and 1 means a ten-draw when SelectGachaSingleOrContinued
    /// runs; any other value makes that method do nothing.
    /// </summary>
    public void SelectOneOrContinued(int number,int gachatype)
    {
        GachaPopup.SetActive(true);
       numberoftimes = number;

    }

    /// <summary>
    /// type is passed on as the gacha id. No loading overlay is shown here, and a single draw
    /// always sends "1", the coin marker.
    /// </summary>
    public void SelectGachaSingleOrContinued(string type)
    {
        if (numberoftimes == 0)
        {
            Debug.Log("1回まわした");
            GetGacha.Instance.GetGachaData1(type, "1");
            
        }

        if (numberoftimes == 1)
        {
            Debug.Log("10回まわした"); 
            GetGacha.Instance.GetGachaData10(type);
        }
    }
}
