/*
 * Shows one card thumbnail: SetData stores the card, records its chara and item ids, shows a small
 * loading indicator and asks a ResRequest for the card image. Tapped hands the stored card to
 * whichever collection or gift scene controller is present.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

public class CardlThum : MonoBehaviour {

    ResRequest res;
    TUserCard card;

    public Image CardImage;

    public string CharaId;
    public string CardId;

    public GameObject MiniLoading;

    public void SetData(TUserCard card_){

        card = card_;

        CharaId = card.chara_id;
        CardId = card.item_id;
        
         MiniLoading.SetActive (true);
        // The ResRequest component is added once on first use and reused on later SetData calls.
        if (res == null) {
            res = this.gameObject.AddComponent<ResRequest> ();
        }
        res.GetItemImage ( card.file_name + ".png", (isSuccess, sp) => {
            // Only a successful load swaps the sprite and hides the indicator; on failure both
            // stay as they were.
            if (isSuccess) {
                CardImage.sprite = sp;

                sp = null;

                MiniLoading.SetActive (false);
                Resources.UnloadUnusedAssets ();

            }
        });


    }

    public void Tapped(){
        if (FindObjectOfType<CollectionSceneController> () != null) {
            FindObjectOfType<CollectionSceneController> ().CardDetail.GetComponent<StoryCardPopup> ().SetData (card);
            FindObjectOfType<CollectionSceneController> ().TappedChractorCardDetail ();
        }
        if (FindObjectOfType<GiftSceneContoroller>()!=null) {
            FindObjectOfType<GiftSceneContoroller>().TappedCardPopup(card);
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
