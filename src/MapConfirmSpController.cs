/*
 * Handles the confirmation popup for special map cells. It holds the cell and whether its episode
 * is already owned. Premium first checks the master level, while Normal skips that check. An owned
 * episode loads the story at once; otherwise the ticket confirmation opens. Both buttons and Close
 * hide this popup afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapConfirmSpController : MonoBehaviour
{
    /// <summary>
    /// シナリオのデータ
    /// </summary>
    public MapCell CellData { get; set; }

    /// <summary>
    /// シナリオの前日談を表示可能かどうか
    /// </summary>
    public bool HasEpisode { get; set; }

    void OnEnable()
    {
       
    }

    public void OnClickPremium()
    {

        int need = int.Parse(CellData.lovers_level);
        int own = int.Parse(SingletonMonoBehaviour<UserStatusManager>.Instance.GetMasterLevel());

        // For example, lovers_level "10" against a master level of "12" passes; against "9" it
        // opens the not-enough-level popup instead.
        if (own >= need)
        {
            // STEP 前日談を持っている
            if (HasEpisode)
            {
                //すぐに前日談を表示する
                SingletonMonoBehaviour<MapPopupController>.Instance.LoadStory(CellData,true);
            }
            else
            {

                // チケット消費確認ポップアップ表示
                SingletonMonoBehaviour<MapPopupController>.Instance.ShowConfirmTicketPopup(CellData,true);

            }
        }
        else
        {
            SingletonMonoBehaviour<MapPopupController>.Instance.ShowNotEnughPopup();
            
        }
        // This runs on every branch, so the popup closes whichever popup was opened.
        SingletonMonoBehaviour<MapPopupController>.Instance.HideConfirmSpPopup();
    }

    /// <summary>
    /// Normal uses the non-special route, so the story's special mode ends up as 0.
    /// </summary>
    public void OnClickNomal()
    {
        // STEP 前日談を持っている
        if (HasEpisode)
        {
            //すぐに前日談を表示する
            SingletonMonoBehaviour<MapPopupController>.Instance.LoadStory(CellData,false);
        }
        else
        {

            // チケット消費確認ポップアップ表示
            SingletonMonoBehaviour<MapPopupController>.Instance.ShowConfirmTicketPopup(CellData,false);

        }
        SingletonMonoBehaviour<MapPopupController>.Instance.HideConfirmSpPopup();
    }

    public void OnClickClose()
    {
        SingletonMonoBehaviour<MapPopupController>.Instance.HideConfirmSpPopup();
    }
}
