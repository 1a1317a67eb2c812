/*
 * Shows or hides a badge object on a button every frame, picking which counter to read from the
 * DataManeger singleton's badge data by the name of the GameObject it sits on, so the same script
 * can serve several buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class BadgeManager : MonoBehaviour
{
    public GameObject Push;
    public Text PushText;

    void Start()
    {

    }

    void Update()
    {
        // Only the four names checked below have any effect; on any other object Push is never
        // touched. Each branch shows Push when its counter is above zero and hides it at zero or
        // below.
        if (this.gameObject.name.Equals("ButtonKisekae"))
        {
            if (SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_closet > 0)
            {
                Push.SetActive(true);
            }
            else
            {
                Push.SetActive(false);
            }
        }

        if (this.gameObject.name.Equals("ButtonMenu"))
        {
            if (SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_menu > 0)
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
                Push.SetActive(true);
            }
            else
            {
                Push.SetActive(false);
            }
        }

        if (this.gameObject.name.Equals("ChatButton"))
        {
            if (SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_chat > 0)
            {
                // Only the chat button writes its count into PushText, e.g. a count of 3 shows
                // "3"; while the count is zero the text keeps its last value, hidden.
                PushText.text = "" + SingletonMonoBehaviour<DataManeger>.Instance.badge.badge_chat;
                Push.SetActive(true);
            }
            else
            {
                Push.SetActive(false);
            }
        }
    }
}
