/*
 * Opens and closes the menu popups through one fade-and-scale coroutine. Showing a popup activates
 * it and animates alpha 0 to 1 and scale 1.4 to 1 over 0.2 seconds; hiding reverses this over 0.15
 * seconds and deactivates the object in the completion callback. The candy, sale and chara-change
 * popups also drive the shared background Bg, whose hide animation is tracked so a quick reopen
 * cancels it; the level-up popups leave Bg alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonMenuPopupAdapter : SingletonMonoBehaviour<CommonMenuPopupAdapter>
{
    public GameObject Bg;
    public GameObject LevelUpPopup;
    public GameObject FirstLevelUpPopup;

    public GameObject EventLevelUpPopup;
    public GameObject EventUseCandyPopup;

    public GameObject UseCandyPopup;
    public GameObject SpecialSalePopup;
    public GameObject CharaChangePopup;

    /// <summary>
    /// Non-null only while a Bg fade-out runs; its callback clears it.
    /// </summary>
    private Coroutine bgHideRoutine;

    public void ShowBg()
    {
        // A running fade-out is stopped and Bg forced inactive, so the check below restarts the
        // fade-in from alpha 0 and the old callback can no longer deactivate Bg later.
        if (bgHideRoutine != null)
        {
            StopCoroutine(bgHideRoutine);
            bgHideRoutine = null;
            Bg.SetActive(false);
        }
        // If Bg is already showing with no fade-out running, nothing restarts.
        if (Bg.activeSelf == false)
        {
            Bg.SetActive(true);
            StartCoroutine(DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 0, 1, 1, 1, 0.2f, () =>
            {
            }));
        }
    }

    public void HideBg()
    {
        // Bg keeps scale 1 in both directions, so only alpha changes; hiding an inactive Bg does
        // nothing.
        if (Bg.activeSelf == true)
        {
            bgHideRoutine = StartCoroutine(DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 1, 0, 1, 1, 0.15f, () =>
            {
                bgHideRoutine = null;
                Bg.SetActive(false);
            }));
        }
    }

    public void ShowLevelUpPopup()
    {
        LevelUpPopup.SetActive(true);
        StartCoroutine(DoLerpAlphaScale(LevelUpPopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () =>
        {
        }));
    }

    /// <summary>
    /// Hide methods run without checking whether the popup is open; DoLerpAlphaScale activates the
    /// object first and the callback deactivates it at the end.
    /// </summary>
    public void HideLevelUpPopup()
    {
        StartCoroutine(DoLerpAlphaScale(LevelUpPopup.GetComponent<CanvasGroup>(), 1, 0, 1, 1.4f, 0.15f, () =>
        {
            LevelUpPopup.SetActive(false);
        }));
    }

    public void ShowFirstLevelUpPopup()
    {
        FirstLevelUpPopup.SetActive(true);
        StartCoroutine(DoLerpAlphaScale(FirstLevelUpPopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () =>
        {
        }));
    }

    public void HideFirstLevelUpPopup()
    {
        StartCoroutine(DoLerpAlphaScale(FirstLevelUpPopup.GetComponent<CanvasGroup>(), 1, 0, 1, 1.4f, 0.15f, () =>
        {
            FirstLevelUpPopup.SetActive(false);
        }));
    }

    public void ShowEventLevelUpPopup()
    {
        EventLevelUpPopup.SetActive(true);
        StartCoroutine(DoLerpAlphaScale(EventLevelUpPopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () =>
        {
        }));
    }

    public void HideEventLevelUpPopup()
    {
        StartCoroutine(DoLerpAlphaScale(EventLevelUpPopup.GetComponent<CanvasGroup>(), 1, 0, 1, 1.4f, 0.15f, () =>
        {
            EventLevelUpPopup.SetActive(false);
        }));
    }

    public void ShowEventUseCandyPopup()
    {
        ShowBg();
        EventUseCandyPopup.SetActive(true);
        StartCoroutine(DoLerpAlphaScale(EventUseCandyPopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () =>
        {
        }));
    }

    public void HideEventUseCandyPopup()
    {
        HideBg();
        StartCoroutine(DoLerpAlphaScale(EventUseCandyPopup.GetComponent<CanvasGroup>(), 1, 0, 1, 1.4f, 0.15f, () =>
        {
            EventUseCandyPopup.SetActive(false);
        }));
    }

    public void ShowUseCandyPopup()
    {
        ShowBg();
        UseCandyPopup.SetActive(true);
        StartCoroutine(DoLerpAlphaScale(UseCandyPopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () =>
        {
        }));
    }

    public void HideUseCandyPopup()
    {
        HideBg();
        StartCoroutine(DoLerpAlphaScale(UseCandyPopup.GetComponent<CanvasGroup>(), 1, 0, 1, 1.4f, 0.15f, () =>
        {
            UseCandyPopup.SetActive(false);
        }));
    }

    /// <summary>
    /// Only hides the footer balloon and prepares the popup at alpha 0; the visible fade-in with
    /// sound and Bg comes from ShowSpecialSalePopupCallBack. A FooterController must be in the
    /// scene.
    /// </summary>
    public void ShowSpecialSalePopup()
    {
        GameObject.FindObjectOfType<FooterController>().HideSpecialShopFukidashi();
        SpecialSalePopup.GetComponent<CanvasGroup>().alpha = 0;
        SpecialSalePopup.SetActive(true);
    }

    public void ShowSpecialSalePopupCallBack()
    {
        SoundEffectPlayer.Instance.PlayPopupOpen();

        ShowBg();
        SpecialSalePopup.SetActive(true);
        StartCoroutine(DoLerpAlphaScale(SpecialSalePopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () =>
        {

        }));

    }

    public void HideSpecialSalePopup()
    {
        HideBg();
        StartCoroutine(DoLerpAlphaScale(SpecialSalePopup.GetComponent<CanvasGroup>(), 1, 0, 1, 1.4f, 0.15f, () =>
        {
            SpecialSalePopup.SetActive(false);
        }));
    }

    public void ShowCharaChangePopup()
    {
        ShowBg();
        CharaChangePopup.SetActive(true);
        StartCoroutine(DoLerpAlphaScale(CharaChangePopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, () =>
        {

        }));
    }

    public void HideCharaChangePopup()
    {
        HideBg();
        StartCoroutine(DoLerpAlphaScale(CharaChangePopup.GetComponent<CanvasGroup>(), 1, 0, 1, 1.4f, 0.15f, () =>
        {
            CharaChangePopup.SetActive(false);
        }));
    }

    /// <summary>
    /// Each frame adds Time.deltaTime and lerps alpha and uniform scale by timer / time, which
    /// Mathf.Lerp clamps to 1; with time 0.2 at 60 fps the loop runs about 12 or 13 frames.
    /// Afterwards the end values are set exactly and callback runs if it is not null.
    /// </summary>
    public IEnumerator DoLerpAlphaScale(CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback)
    {

        float timer = 0f;
        c.gameObject.SetActive(true);
        c.alpha = fromAlpha;
        c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(fromScale, fromScale);

        while (timer <= time)
        {
            timer += Time.deltaTime;
            c.alpha = Mathf.Lerp(fromAlpha, toAlpha, timer / time);
            c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(Mathf.Lerp(fromScale, toScale, timer / time), Mathf.Lerp(fromScale, toScale, timer / time));
            yield return null;
        }

        c.alpha = toAlpha;
        c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(toScale, toScale);
        if (callback != null)
        {
            callback();
        }
        yield break;
    }

    /// <summary>
    /// Parameterless completion callback type; being nested, it is named
    /// CommonMenuPopupAdapter.Action outside this class.
    /// </summary>
    public delegate void Action();
}
