using UnityEngine;
using UnityEngine.UI;
using Api;

///========================================
///カードリスト
///========================================
public class DeckCardList : MonoBehaviour {

    private ResRequest res;

    public int position;

    public Text Skill;

    public Image CardImage;

    public void SetData(int position_, TUserCard card)
    {
        position = position_;
        // Cleared first so an empty slot (null card) shows no leftover skill text or image from an
        // earlier call.
        Skill.text = string.Empty;
        CardImage.sprite = null;

        if (card != null)
        {

            if (res == null)
            {
                res = gameObject.AddComponent<ResRequest>();
            }

            res.GetCardThumImage(card.file_name + ".png", delegate (bool isSuccess, Sprite sp)
            {
                if (isSuccess)
                {
                    CardImage.sprite = sp;

                    sp = null;

                }

            });

            // Set right away, while the thumbnail arrives later through the callback.
            Skill.text = card.card_skill_name;

        }

    }


    public void TappedCardSelect()
    {
        // The slot position must be stored before the popup opens so the chosen card replaces this
        // slot.
        FindObjectOfType<Game>().SelectedDeckPosition = position;
        FindObjectOfType<StageSelectPopup>().viewCardSelectPopup();
    }

   

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
