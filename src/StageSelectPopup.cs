/*
 * Handles stage-select buttons, passing shop and scene changes to shared singleton managers. It
 * also fades a card-select popup and a background in and out through the manager's alpha-scale
 * coroutine.
 */
using UnityEngine;

public class StageSelectPopup : MonoBehaviour {

	public GameObject Bg;
	public GameObject CardSelectPopup;

	public void TappedShop(){
		SingletonMonoBehaviour<CommonPopupManager>.Instance.viewShopCoinPopup ();
	}

	public void TappedGacha(){
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime ("Gacha");
	}

	public void TappedTalk(){
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime ("GroupTalk");
	}

    public void viewCardSelectPopup(){
		// Skipped while the popup is already active, so repeated taps do not restart its fade-in.
		if (!CardSelectPopup.activeSelf) {
			viewBg ();
			StartCoroutine (SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale (CardSelectPopup.GetComponent<CanvasGroup> (), 0, 1, 1f, 1f, 0.2f, () => {

			}));
		}
    }

    public void hiddenCardSelectPopup(){
		// Closing also fades the background, so the two always leave together.
		hiddenBg ();
		StartCoroutine (SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale (CardSelectPopup.GetComponent<CanvasGroup> (), 1, 0, 1f, 1f, 0.15f, () => {
			// Deactivation happens in the completion callback, so the object stays active until
			// its fade-out finishes.
			CardSelectPopup.SetActive (false);
		}));
    }

    public void viewBg(){
		if (!Bg.activeSelf) {
			StartCoroutine (SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale (Bg.GetComponent<CanvasGroup> (), 0, 1, 1f, 1f, 0.2f, () => {

			}));
		}
	}

	public void hiddenBg(){
		// Unlike viewBg, this has no active check and always starts a fade-out.
		StartCoroutine (SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale (Bg.GetComponent<CanvasGroup> (), 1, 0, 1f, 1f, 0.15f, () => {
			Bg.SetActive (false);
		}));
	}
}
