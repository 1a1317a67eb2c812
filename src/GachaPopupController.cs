/*
 * Fades and scales a set of UI popups and two background overlays in and out, with coroutines
 * driving each object's CanvasGroup alpha and RectTransform scale. Each tween activates its target
 * and applies the starting values itself, so a Show method only needs to start DoLerpAlphaScale.
 * Each Hide fades out, then deactivates the object and resets alpha and scale to 1 in the
 * completion callback. The list and detail popups share Bg, while the two item-get popups share
 * SeamlessBg and appear without a tween.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;


public class GachaPopupController : MonoBehaviour {

    public delegate void Action();

    public GameObject Bg;
    public GameObject SeamlessBg;
    public GameObject GachaItemListPopup;
    public GameObject ItemDetailPopup;
    public GameObject ItemGetSinglePopup;
    public GameObject ItemGetFivePopup;

    /// <summary>
    /// Running Bg fade-out, if any; its callback sets this back to null, so it is non-null only
    /// while that fade is in progress.
    /// </summary>
    private Coroutine bgHideRoutine;

    public void ShowBg () {
        // A pending fade-out would deactivate Bg after a popup is shown, so it is stopped and Bg
        // is switched off so the check below fades in from alpha 0.
        if (bgHideRoutine != null) {
            StopCoroutine(bgHideRoutine);
            bgHideRoutine = null;
            Bg.SetActive(false);
        }
        // An already visible Bg is left as it is instead of flashing back to alpha 0.
        if (Bg.activeSelf == false) {
            StartCoroutine(this.DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 0f, 1f, 1f, 1f, 0.15f, delegate () {

            }));
        }
    }

    public void HideBg () {
        if (Bg.activeSelf == true) {
            bgHideRoutine = StartCoroutine(this.DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.15f, delegate () {
                bgHideRoutine = null;
                Bg.SetActive(false);
                SetDefaultAlphaScale(Bg);
            }));
        }
    }

    public void ShowSeamlessBg () {
        if (SeamlessBg.activeSelf == false) {
            StartCoroutine(this.DoLerpAlphaScale(SeamlessBg.GetComponent<CanvasGroup>(), 0f, 1f, 1f, 1f, 0.15f, delegate () {

            }));
        }
    }

    public void HideSeamlessBg () {
        if (SeamlessBg.activeSelf == true) {
            StartCoroutine(this.DoLerpAlphaScale(SeamlessBg.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.15f, delegate () {
                SeamlessBg.SetActive(false);
                SetDefaultAlphaScale(SeamlessBg);
            }));
        }
    }

    public void ShowGachaItemListPopup () {
        this.ShowBg();

        // Pops in from 1.4 scale down to 1 over 0.2 seconds while fading from 0 to 1.
        StartCoroutine(this.DoLerpAlphaScale(GachaItemListPopup.GetComponent<CanvasGroup>(), 0f, 1f, 1.4f, 1f, 0.2f, delegate () {        

        }));
    }

    public void HideGachaItemListPopup () {
        this.HideBg();

        StartCoroutine(this.DoLerpAlphaScale(GachaItemListPopup.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1.4f, 0.15f, delegate () {
            GachaItemListPopup.SetActive(false);
            SetDefaultAlphaScale(GachaItemListPopup);
        }));
    }

    public void ShowItemDetailPopup () {
        this.ShowBg();

        StartCoroutine(this.DoLerpAlphaScale(ItemDetailPopup.GetComponent<CanvasGroup>(), 0f, 1f, 1.4f, 1f, 0.2f, delegate () {
            
        }));   
    }

    public void HideItemDetailPopup () {
        StartCoroutine(this.DoLerpAlphaScale(ItemDetailPopup.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1.4f, 0.15f, delegate () {
            ItemDetailPopup.SetActive(false);
            SetDefaultAlphaScale(ItemDetailPopup);
			
			// Runs only after the popup has faded out and been deactivated.
			AppUtil.ReleaseMemory();
        }));
    }

    public void ShowItemGetSinglePopup () {
        this.ShowSeamlessBg();

        // Shown at whatever alpha and scale it holds, which is 1 after a previous hide's reset.
        ItemGetSinglePopup.SetActive(true);
    }

    public void HideItemGetSinglePopup () {
        this.HideSeamlessBg();

        StartCoroutine(this.DoLerpAlphaScale(ItemGetSinglePopup.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1.4f, 0.15f, delegate () {
            ItemGetSinglePopup.SetActive(false);
            SetDefaultAlphaScale(ItemGetSinglePopup);
        }));
    }

    public void ShowItemGetFivePopup () {
        this.ShowSeamlessBg();

        ItemGetFivePopup.SetActive(true);
    }

    public void HideItemGetFivePopup () {
        this.HideSeamlessBg();

        StartCoroutine(this.DoLerpAlphaScale(ItemGetFivePopup.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1.4f, 0.15f, delegate () {
            ItemGetFivePopup.SetActive(false);
            SetDefaultAlphaScale(ItemGetFivePopup);
        }));
    }

    private void SetDefaultAlphaScale (GameObject go) {
        go.GetComponent<CanvasGroup>().alpha = 1f;
        go.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
    }

    /// <summary>
    /// Lerp clamps its factor to 0..1, so the frame where timer passes time does not overshoot. For
    /// example, with time 0.15 at about 60 fps, roughly nine frames run before the exact end values
    /// are applied.
    /// </summary>
    public IEnumerator DoLerpAlphaScale (CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback) {
        float timer = 0f;
        c.gameObject.SetActive(true);

        c.alpha = fromAlpha;
        c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(fromScale, fromScale);

        // The timer advances before each lerp, so the first frame already moves away from the
        // start values.
        while (timer <= time) {
            timer += Time.deltaTime;
            c.alpha = Mathf.Lerp(fromAlpha, toAlpha, timer / time);
            c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(Mathf.Lerp(fromScale, toScale, timer / time), Mathf.Lerp(fromScale, toScale, timer / time));
            yield return null;
        }

        c.alpha = toAlpha;
        c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(toScale, toScale);

        // Called only after the final values are set, so callbacks can deactivate or reset the
        // object safely.
        if (callback != null) {
            callback();
        }
    }
}
