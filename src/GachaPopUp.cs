/*
 * Shows and hides the gacha screen's popups: a dimming background (Bg), the pay-select popup, the
 * gacha popup, the coin and ticket confirmation panels, and the two not-enough popups. Each view
 * method first calls viewBg, then starts CommonPopupManager's DoLerpAlphaScale coroutine on the
 * panel's CanvasGroup, fading in with 0, 1 and 0.2f. Panel views pass a lambda that goes on to
 * viewGachaPopup. Each hide method fades out with 1, 0 and 0.15f, and its lambda deactivates the
 * panel; panel hides also chain hiddenGachaPopup. GachaSceneController and GachaPopupingController
 * reach this component through FindObjectOfType.
 */
using UnityEngine;

public class GachaPopUp : MonoBehaviour {

    public GameObject Bg;
    public GameObject SelectPopup;
    public GameObject GachaPopup;
    public GameObject CoinBg;
    public GameObject TicketBg;

    public GameObject NotEnoughJuelPopup;
    public GameObject NotEnoughTicketPopup;

    public void viewNotEnoughTicketPopup()
    {
        viewBg();
        // The activeSelf check skips the fade-in when the popup is already active, so repeated
        // taps don't restart it. viewGachaPopup, chained from the lambda, calls viewBg again,
        // which does nothing once Bg is active.
        if (NotEnoughTicketPopup.activeSelf == false)
        {
            StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(NotEnoughTicketPopup.GetComponent<CanvasGroup>(), 0, 1, 1f, 1f, 0.2f, () => {
                viewGachaPopup();
            }));
        }
    }
    /// <summary>
    /// Hide methods have no activeSelf guard, so they run the fade-out and SetActive(false) even on
    /// a panel that is already hidden.
    /// </summary>
    public void hiddenNotEnoughTicketPopup()
    {
        hiddenBg();
        StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(NotEnoughTicketPopup.GetComponent<CanvasGroup>(), 1, 0, 1f, 1f, 0.15f, () => {
            NotEnoughTicketPopup.SetActive(false);
            hiddenGachaPopup();
        }));
    }

    public void viewNotEnoughJuelPopup()
    {
        viewBg();
        if (NotEnoughJuelPopup.activeSelf == false)
        {
            StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(NotEnoughJuelPopup.GetComponent<CanvasGroup>(), 0, 1, 1f, 1f, 0.2f, () => {
                viewGachaPopup();
            }));
        }
    }
    public void hiddenNotEnoughJuelPopup()
    {
        hiddenBg();
        StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(NotEnoughJuelPopup.GetComponent<CanvasGroup>(), 1, 0, 1f, 1f, 0.15f, () => {
            NotEnoughJuelPopup.SetActive(false);
            hiddenGachaPopup();
        }));

    }


    public void viewTicketBg()
    {
        viewBg();
        StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(TicketBg.GetComponent<CanvasGroup>(), 0, 1, 1f, 1f, 0.2f, () => {
            viewGachaPopup();
        }));
    }

    public void hiddenTicketBg()
    {
        hiddenBg();
        StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(TicketBg.GetComponent<CanvasGroup>(), 1, 0, 1f, 1f, 0.15f, () => {
            TicketBg.SetActive(false);
            hiddenGachaPopup();
        }));
    }

    public void viewCoinBg()
    {
        viewBg();

        // Only this view activates GachaPopup up front. When the lambda calls viewGachaPopup, its
        // activeSelf check then finds GachaPopup active and starts no second fade.
        GachaPopup.SetActive(true);

        if (CoinBg.activeSelf == false)
        {
            StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(CoinBg.GetComponent<CanvasGroup>(), 0, 1, 1f, 1f, 0.2f, () => {
                viewGachaPopup();
            }));
        }
    }

    public void hiddenCoinBg()
    {
        // Until the tutorial flag reads "1", the coin panel can't be dismissed. The early return
        // also leaves Bg and GachaPopup as they are.
        if (Me.Instance.getIsTutoFinish() != "1")
        {
            return;
        }

        hiddenBg();
        StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(CoinBg.GetComponent<CanvasGroup>(), 1, 0, 1f, 1f, 0.15f, () => {
            CoinBg.SetActive(false);
            hiddenGachaPopup();
        }));
    }

    public void viewGachaPopup()
    {
        viewBg();

        if (GachaPopup.activeSelf == false)
        {
            StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(GachaPopup.GetComponent<CanvasGroup>(), 0, 1, 1f, 1f, 0.2f, () => {
            }));
        }
    }

    /// <summary>
    /// Unlike the panel hides, this does not touch Bg, so a caller that needs the background gone
    /// must call hiddenBg itself.
    /// </summary>
    public void hiddenGachaPopup()
    {
        StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(GachaPopup.GetComponent<CanvasGroup>(), 1, 0, 1f, 1f, 0.15f, () => {
            GachaPopup.SetActive(false);
        }));
    }

    public void viewSelectPopup()
    {
        viewBg();
        if (SelectPopup.activeSelf == false)
        {
            StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(SelectPopup.GetComponent<CanvasGroup>(), 0, 1, 1f, 1f, 0.2f, () => {

            }));
        }
    }

    public void hiddenSelectPopup()
    {
        hiddenBg();
        StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(SelectPopup.GetComponent<CanvasGroup>(), 1, 0, 1f, 1f, 0.15f, () => {
            SelectPopup.SetActive(false);
        }));
    }

    public void viewBg()
    {
        if (Bg.activeSelf == false)
        {
            StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 0, 1, 1f, 1f, 0.2f, () => {
            }));
        }
    }

    /// <summary>
    /// Not guarded by activeSelf, unlike viewBg.
    /// </summary>
    public void hiddenBg()
    {
        StartCoroutine(CommonPopupManager.Instance.DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 1, 0, 1f, 1f, 0.15f, () => {
            Bg.SetActive(false);
        }));
    }
}
