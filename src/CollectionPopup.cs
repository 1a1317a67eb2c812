/*
 * Fades the collection screen's overlays in and out through the CommonPopupManager coroutine and
 * routes both story buttons to the map scene. Each view method fades its target from transparent
 * to opaque only when it is inactive. Each hidden method fades its target out and deactivates it
 * in the completion callback. The profile popup brings its dim background in with it and takes it
 * away after its own fade-out.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionPopup : MonoBehaviour {

    public static CollectionPopup instance;

    public GameObject Bg;
    public GameObject BgPopUp;
    public GameObject ProfilePopup; 




    // Use this for initialization
    void Start () {
        // The static instance is set in Start, so it stays null until Start runs.
        instance = this;
	}

    public void TappedMainStory(){
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Map");
    }

    public void TappedHisStory(){
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Map");
    }

    public void viewProfilePopup() {
        if (ProfilePopup.activeSelf == false) {
            viewBgPopup ();
            // The coroutine runs on this component, so deactivating its GameObject stops the fade
            // partway.
            StartCoroutine( SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale(ProfilePopup.GetComponent<CanvasGroup>(), 0f, 1f, 1f, 1f, 0.2f, () => {
                // Action afterAction    
            }));
        }
    }

    public void hiddenProfilePopup() {
        StartCoroutine( SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale(ProfilePopup.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.15f, () => {
            // The background fade-out starts only after the profile has finished fading.
            hiddenBgPopUp ();
            ProfilePopup.SetActive (false);
        }));
    }

    public void viewBgPopup() {
        if (BgPopUp.activeSelf == false) {     
            StartCoroutine( SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale(BgPopUp.GetComponent<CanvasGroup>(), 0f, 1f, 1f, 1f, 0.2f, () => {
                // Action afterAction    
            }));
        }
    }
    
    public void hiddenBgPopUp() {
            StartCoroutine( SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale(BgPopUp.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.15f, () => {
            BgPopUp.SetActive (false);
        }));
    }

    public void viewBg() {
        if (Bg.activeSelf == false) {     
            StartCoroutine( SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 0f, 1f, 1f, 1f, 0.2f, () => {
                // Action afterAction    
            }));
        }
    }
    
    public void hiddenBg() {
            StartCoroutine( SingletonMonoBehaviour<CommonPopupManager>.Instance.DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.15f, () => {
            Bg.SetActive (false);
        }));
    }

    // Update is called once per frame
    void Update () {
	
	}
}
