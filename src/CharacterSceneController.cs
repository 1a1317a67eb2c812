/*
 * Drives a character detail popup. Opening it records the selected character, picks that
 * character's background and uniform sprite, and resets the outfit toggle; SetMagical then flips
 * the portrait between the uniform and magical sprite arrays. All three sprite arrays are indexed
 * by the selected id, so each must have an entry for every id passed in.
 */
using UnityEngine;
using UnityEngine.UI;
public class CharacterSceneController : MonoBehaviour {

    public Sprite[] Uniforms;
    public Sprite[] Magicals;
    public Sprite[] BackGrounds;
    
    public Image CharactorImage;

    public Image BackGroundImage;
    public int SelectedCharactor;
    public GameObject CharaDetailPopUp;
    public bool isMagical;
    public GameObject VoiceButton;
    public GameObject ChangeButton;


    public void TappedChractorDetail(int charactorId){

        SelectedCharactor = charactorId;
        BackGroundImage.sprite = BackGrounds [SelectedCharactor];
        SetUniform ();
        isMagical = false;
        // Character 7 gets no voice or outfit change buttons; every other id shows both.
        if (charactorId == 7) {
            
            VoiceButton.SetActive(false);
            ChangeButton.SetActive(false);
        } else {
            VoiceButton.SetActive(true);
            ChangeButton.SetActive(true);
        }

        SingletonMonoBehaviour<CommonPopupManager>.Instance.LerpAlphaScale(this.CharaDetailPopUp.GetComponent<CanvasGroup>(), 1f, 1f, 1.4f, 1f, 0.15f, () => { });

    }

    public void TappedCloseChractorDetail(){
        // The popup is deactivated only in the completion callback, after the animation has
        // finished.
        SingletonMonoBehaviour<CommonPopupManager>.Instance.LerpAlphaScale(this.CharaDetailPopUp.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.15f, () => {
                CharaDetailPopUp.SetActive(false);
            });
    }


    public void SetUniform(){
        CharactorImage.sprite = Uniforms [SelectedCharactor];
    }
    public void SetMagical(){

        if (!isMagical) {
            isMagical=true;
            CharactorImage.sprite = Magicals [SelectedCharactor];
        } else {
            isMagical=false;
            CharactorImage.sprite = Uniforms [SelectedCharactor];
        }

    }


	// Use this for initialization
	void Start () {

        

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
