/*
 * Controls hint visibility. getHasShowed returns false when the isShowHint preference is 0 (it
 * defaults to 1); otherwise it returns the static inShow flag, which OnDisable sets to true.
 * changeHintShowState lets the player switch hints on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintPopupController : MonoBehaviour
{
    void OnEnable()
	{
	}

    void OnDisable()
    {
        inShow = true;
    }

    public static bool getHasShowed(){
		if(PlayerPrefs.GetInt("isShowHint",1)==0)//正はON
		{
			return false;
		}
        return inShow;
    }

    /// <summary>
    /// Closes the hint popup.
    /// </summary>
    public void closeHintPopup(){
        FindObjectOfType<TalkPopupController>().HideHintPopup();
    }

    public static bool inShow = true;

    public Text TextObj;

    /// <summary>
    /// Changes the hint show state.
    /// </summary>
    public void changeHintShowState(){
        // The tutorial progress string is parsed; below 4 the setting dialog does not open at all.
        if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) < int.Parse("4"))
        {
            return;
        }

        SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("ヒント設定", "ヒントの表示 ON OFFを設定します。", "OFF", "ON", (isSuccess) => {
            // The right-hand ON button reports true and stores 1; OFF stores 0. Save writes the
            // choice immediately.
            if (isSuccess)
            {
                PlayerPrefs.SetInt("isShowHint", 1);
            }
            else
            {
                PlayerPrefs.SetInt("isShowHint", 0);
            }
            PlayerPrefs.Save();

            SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("ヒント設定", "ヒントの設定が完了しました。", "閉じる", (isSuccessInner) => {
            });
        });
    }
}
