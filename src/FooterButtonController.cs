/*
 * Drives a footer button. On enable it swaps in a highlighted sprite when the active scene is
 * SceneName, every frame it shows a badge for the menu or gift button from DataManeger counts, and
 * its click handlers load scenes through LoadingManager or open popups through CommonPopupManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FooterButtonController : MonoBehaviour
{
    public GameObject Push;
    public Text PushText;

    public string SceneName;
    public Sprite OnSceneSprite;

    void OnEnable()
    {

        // Checked only on enable, and with no else branch a scene that does not match leaves
        // whatever sprite the Image already has.
        if (SceneManager.GetActiveScene().name.Equals(SceneName))
        {
            this.gameObject.GetComponent<Image>().sprite = OnSceneSprite;
        }
    }

    void Update()
    {
        if (this.gameObject.name.Equals("ButtonMenu"))
        {
            // The menu badge sums up menu, gift, avatar and collection counts: any one above zero
            // shows it, and no number is written.
            if (SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_menu > 0 || SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_gift > 0 || SingletonMonoBehaviour<DataManeger>.Instance.GetAvatorBadge() > 0 || SingletonMonoBehaviour<DataManeger>.Instance.GetCollectionBadge() > 0)
            {
                Push.SetActive(true);
            }
            else
            {
                Push.SetActive(false);
            }
        }

        if (this.gameObject.name.Equals("GiftButton"))
        {
            if (SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_gift > 0)
            {
                // Counts from 1 to 99 show as they are, e.g. 42 shows "42"; 100 or more shows
                // "99+".
                if(SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_gift <= 99)
                {
                    PushText.text = "" + SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_gift;
                }
                else
                {
                    PushText.text = "99+";
                }
                Push.SetActive(true);
            }
            else
            {
                Push.SetActive(false);
            }
        }
    }

    public void OnClickLoadGroupTalkSecene()
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("GroupTalk");
    }
    public void OnClickLoadMyPageSecene()
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Mypage");
    }
    public void OnClickLoadGachaSecene()
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Gacha");
    }
    public void OnClickLoadMiniGameSecene()
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Game");
    }
    public void OnClickLoadLockerRoom()
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("LockerRoom");
    }
    public void OnClickShowInfo()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.viewInformationPopup();
    }
    public void OnClickShowGiftBox()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.viewGiftPopup();
    }
    public void OnClickShowMenu()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.viewGrobalMenu();
    }
}
