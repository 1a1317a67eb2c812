/*
 * Shows the reward for sharing: each time the popup is enabled, it sets the static WasShow flag
 * and writes a label built from UserStatusManager's share item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SharePopupController : MonoBehaviour
{
    public Text TextObj;
    public static bool WasShow = false;

    void OnEnable()
    {
        WasShow = true;
        TextObj.text = SetShareItemName();
    }

    private string SetShareItemName()
    {
        var share_item = SingletonMonoBehaviour<UserStatusManager>.Instance.getShareItem();
        var item_name = string.Empty;
        // Kinds "1", "5" and "6" get jewel, ticket and candy labels with rich-text size tags; any
        // other kind leaves the text empty.
        switch (share_item.item_kind)
        {
            case "1":
                item_name = share_item.amount + "<size=40>ジュエル</size>";
                break;
            case "5":
                item_name = "<size=40>チケット×</size>" + share_item.amount;
                break;
            case "6":
                item_name = "<size=40>キャンディ×</size>" + share_item.amount;
                break;
        }
        return item_name;
    }

    IEnumerator WaitAndClose()
    {
        var waitTime = 5.0f;
        yield return new WaitForSeconds(waitTime);
        TalkPopupController.Instance.HideSharePopup();
    }

}
