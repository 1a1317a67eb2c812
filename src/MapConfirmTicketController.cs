/*
 * Handles the ticket confirmation popup before a story is opened. MapPopupController sets CellData
 * and IsSp before activating it, and OnEnable shows the ticket cost. OnClickLoadStory sets the
 * story's special mode and checks the player's free and bought tickets against the cost. If either
 * is enough, it asks the server to consume the tickets; otherwise it opens the item purchase
 * popup. After a successful consume, the saved story progress keys are reset and the story loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapConfirmTicketController : MonoBehaviour
{

    [SerializeField]
    Text Massage;

    Api.TEpisodeAPI TEpisodeApi;

    /// <summary>
    /// マップのデータ
    /// </summary>
    public MapCell CellData { get; set; }

    /// <summary>
    /// スペシャルかどうか
    /// </summary>
    public bool IsSp { get; set; }

    void Awake()
    {
        // The API component is added once when this popup object is first initialised and is
        // reused by every ConsumeTicket call.
        TEpisodeApi = gameObject.AddComponent<Api.TEpisodeAPI>();
    }

    void OnEnable()
    {
        // CellData must already be assigned when the popup becomes active, because the cost text
        // is built here.
        Massage.text = "チケットを" + CellData.ticket + "枚消費します";
    }

    public void OnClickClose()
    {
        SingletonMonoBehaviour<MapPopupController>.Instance.HideConfirmTicketPopup();
    }

    public void OnClickLoadStory()
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();

        // The premium route (IsSp) saves and loads the cell's special mode, the normal route 0.
        StoryController.isSpecial = IsSp ? int.Parse(CellData.is_special) : 0;

        // Each ticket kind is compared with the cost on its own, not summed: a cost of 3 with 1
        // free and 5 bought passes, but 2 free and 2 bought does not.
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getFreeTicket()) >= int.Parse(CellData.ticket) 
            || int.Parse(SingletonMonoBehaviour<Me>.Instance.getBuyTicket()) >= int.Parse(CellData.ticket))
        {
            ConsumeTicket();
        }
        else
        {
            // The loading indicator is hidden here because ConsumeTicket, which would otherwise
            // hide it, is not called.
            SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();

            SingletonMonoBehaviour<MapPopupController>.Instance.HideConfirmTicketPopup();
            SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectBuyItem(); 
        }
    }

    public void ConsumeTicket()
    {
        TEpisodeApi.ConsumeTicket(CellData.episode_id, CellData.ticket, (isSuccess) =>
        {
            if (isSuccess)
            {

						// The progress keys are cleared so the story starts fresh for this
						// episode.
						PlayerPrefs.DeleteKey("story_cnt");
	                    PlayerPrefs.DeleteKey("selected");
                        PlayerPrefs.DeleteKey("save_episode_id");
                        PlayerPrefs.DeleteKey("save_is_special");

                // A cell that costs "0" tickets leaves no saved episode or special mode behind.
                if (!CellData.ticket.Equals("0")) {
				PlayerPrefs.SetInt("save_episode_id",int.Parse(CellData.episode_id));
				PlayerPrefs.SetInt("save_is_special",StoryController.isSpecial);
				}

                Debug.Log("StoryController.isSpecial: " + StoryController.isSpecial);


                // Any value that is not positive is forced to 0.
                if (StoryController.isSpecial > 0)
                {
                    // do nothing
                }
                else
                {
                    StoryController.isSpecial = 0;
                }

                //ストーリー本編をロードする 前半引数：どのエピソードのストーリをロードするか。後半：前日談かどうか
                SingletonMonoBehaviour<MapPopupController>.Instance.LoadStory(CellData,IsSp);

            }
            else
            {
                SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
            }

            // This runs after success and after failure, so the indicator and the popup always
            // close once the server answers.
            SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();

            SingletonMonoBehaviour<MapPopupController>.Instance.HideConfirmTicketPopup();



        });
    }
}
