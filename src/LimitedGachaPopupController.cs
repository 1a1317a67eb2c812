/*
 * Fades and scales the limited-gacha popups and their two backdrops in and out. Each Show and Hide
 * goes through DoLerpAlphaScale, which activates the panel, interpolates its CanvasGroup alpha and
 * uniform scale over a fixed time, then runs a callback; Hide callbacks deactivate the panel and
 * restore alpha and scale to 1. List and detail popups use Bg, item-get popups use SeamlessBg.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LimitedGachaPopupController : MonoBehaviour {

	public GameObject Bg;
	public GameObject SeamlessBg;
	public GameObject GachaItemListPopup;
	public GameObject ItemDetailPopup;
	public GameObject ItemDetailPopupForWP;
	public GameObject ItemGetSinglePopup;
	public GameObject ItemGetFivePopup;

	/// <summary>
	/// Parameterless completion callback taken by DoLerpAlphaScale.
	/// </summary>
	public delegate void Action ();

	//ポップアップ背景
	public void ShowBg () {
		// The activeSelf check keeps a second call from restarting an already shown backdrop at
		// alpha 0.
		if (!Bg.activeSelf) {
			StartCoroutine(DoLerpAlphaScale(Bg.GetComponent<CanvasGroup> (), 0.0f, 1.0f, 1.0f, 1.0f, 0.15f, () => {}));
		}
	}
	public void HideBg () {
		if (Bg.activeSelf) {
			StartCoroutine(DoLerpAlphaScale(Bg.GetComponent<CanvasGroup> (), 1.0f, 0.0f, 1.0f, 1.0f, 0.15f, () => {
				Bg.SetActive(false);
				SetDefaultAlphaScale(Bg);
			}));
		}
	}
	public void ShowSeamlessBg () {
		if (!SeamlessBg.activeSelf) {
			StartCoroutine(DoLerpAlphaScale(SeamlessBg.GetComponent<CanvasGroup> (), 0.0f, 1.0f, 1.0f, 1.0f, 0.15f, () => {}));
		}
	}
	public void HideSeamlessBg () {
		if (SeamlessBg.activeSelf) {
			StartCoroutine(DoLerpAlphaScale(SeamlessBg.GetComponent<CanvasGroup> (), 1.0f, 0.0f, 1.0f, 1.0f, 0.15f, () => {
				SeamlessBg.SetActive(false);
				SetDefaultAlphaScale(SeamlessBg);
			}));
		}
	}

	//ポップアップ
	public void ShowGachaItemListPopup () {
		ShowBg ();
		// Popups grow in from 1.4x scale to 1x over 0.2 seconds and shrink back to 1.4x over 0.15
		// seconds on hide.
		StartCoroutine(DoLerpAlphaScale (GachaItemListPopup.GetComponent<CanvasGroup> (), 0.0f, 1.0f, 1.4f, 1.0f, 0.2f, () => {}));
	}
	public void HideGachaItemListPopup () {
		HideBg ();
		StartCoroutine(DoLerpAlphaScale (GachaItemListPopup.GetComponent<CanvasGroup> (), 1.0f, 0.0f, 1.0f, 1.4f, 0.15f, () => {
			GachaItemListPopup.SetActive (false);
			SetDefaultAlphaScale (GachaItemListPopup);
		}));
	}

	public void ShowItemDetailPopup () {
		ShowBg ();
		StartCoroutine(DoLerpAlphaScale (ItemDetailPopup.GetComponent<CanvasGroup> (), 0.0f, 1.0f, 1.4f, 1.0f, 0.2f, () => {}));
	}
	public void HideItemDetailPopup () {
		// Unlike the list popup, hiding a detail popup leaves Bg as it is.
		StartCoroutine(DoLerpAlphaScale (ItemDetailPopup.GetComponent<CanvasGroup> (), 1.0f, 0.0f, 1.0f, 1.4f, 0.15f, () => {
			ItemDetailPopup.SetActive (false);
			SetDefaultAlphaScale (ItemDetailPopup);
			AppUtil.ReleaseMemory ();
		}));
	}

	//武器用に複製した詳細ポップアップ
	public void ShowItemDetailPopupForWP () {
		ShowBg ();
		StartCoroutine(DoLerpAlphaScale (ItemDetailPopupForWP.GetComponent<CanvasGroup> (), 0.0f, 1.0f, 1.4f, 1.0f, 0.2f, () => {}));
	}
	public void HideItemDetailPopupForWP () {
		StartCoroutine(DoLerpAlphaScale (ItemDetailPopupForWP.GetComponent<CanvasGroup> (), 1.0f, 0.0f, 1.0f, 1.4f, 0.15f, () => {
			ItemDetailPopupForWP.SetActive (false);
			SetDefaultAlphaScale (ItemDetailPopupForWP);
			AppUtil.ReleaseMemory ();
		}));
	}

	public void ShowItemGetSinglePopup () {
		ShowSeamlessBg ();
		// Item-get popups appear without a fade, relying on SetDefaultAlphaScale having left alpha
		// and scale at 1 after the previous hide.
		ItemGetSinglePopup.SetActive (true);
	}
	public void HideItemGetSinglePopup () {
		HideSeamlessBg ();
		StartCoroutine(DoLerpAlphaScale (ItemGetSinglePopup.GetComponent<CanvasGroup> (), 1.0f, 0.0f, 1.0f, 1.4f, 0.15f, () => {
			ItemGetSinglePopup.SetActive (false);
			SetDefaultAlphaScale (ItemGetSinglePopup);
		}));
	}

	public void ShowItemGetFivePopup () {
		ShowSeamlessBg ();
		ItemGetFivePopup.SetActive (true);
	}
	public void HideItemGetFivePopup () {
		HideSeamlessBg ();
		StartCoroutine(DoLerpAlphaScale (ItemGetFivePopup.GetComponent<CanvasGroup> (), 1.0f, 0.0f, 1.0f, 1.4f, 0.15f, () => {
			ItemGetFivePopup.SetActive (false);
			SetDefaultAlphaScale (ItemGetFivePopup);
		}));
	}
		
	//アルファとスケール初期化
	void SetDefaultAlphaScale (GameObject go) {
		go.GetComponent<CanvasGroup> ().alpha = 1.0f;
		go.GetComponent<RectTransform> ().localScale = new Vector2 (1.0f, 1.0f);
	}

	//ポップアップ処理
	public IEnumerator DoLerpAlphaScale (CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback) {
		float timer = 0.0f;
		c.gameObject.SetActive (true);
		c.alpha = fromAlpha;
		c.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (fromScale, fromScale);
		// Mathf.Lerp clamps its fraction to 0 to 1, so a last pass past time cannot overshoot the
		// values; time 0.15 at 0.05 second frames runs about three or four passes, and time 0
		// finishes in one because the fraction becomes infinite and clamps to 1.
		while (timer <= time) {
			timer += Time.deltaTime;
			c.alpha = Mathf.Lerp (fromAlpha, toAlpha, timer / time);
			c.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (Mathf.Lerp (fromScale, toScale, timer / time), Mathf.Lerp (fromScale, toScale, timer / time));
			yield return null;
		}
		c.alpha = toAlpha;
		c.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (toScale, toScale);
		// The callback runs only after the final values are set, so deactivating and resetting the
		// panel in it is not undone by the loop.
		if (callback != null) {
			callback ();
		}
	}
}
