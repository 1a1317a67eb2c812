/*
 * Opens and closes the stamp selection popup with CommonPopupManager's alpha and scale tween:
 * opening fades from 0 to 1 while shrinking from 1.4 to 1 over 0.15 seconds, and closing reverses
 * this.
 */
using UnityEngine;

public class GroupPopup : MonoBehaviour
{
    public GameObject StampSelctPopup;

    public void TappedStampSelctPopup()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.LerpAlphaScale(
            StampSelctPopup.GetComponent<CanvasGroup>(),
            0f,
            1f,
            1.4f,
            1f,
            0.15f,
            () => {
                StampSelctPopup.SetActive(true);
            });
    }
    public void CloseStampSelctPopup()
    {
        SingletonMonoBehaviour<CommonPopupManager>.Instance.LerpAlphaScale(
           StampSelctPopup.GetComponent<CanvasGroup>(),
           1f,
           0f,
           1f,
           1.4f,
           0.15f,
             () => {
                 // The popup is deactivated only after the fade-out ends, so it stays visible
                 // while it fades.
                 StampSelctPopup.SetActive(false);
             });
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
