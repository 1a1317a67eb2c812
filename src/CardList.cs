/*
 * Shows one card's title, skill name and image in a list row and, when tapped, asks the Game to
 * swap that card into the deck by its user_card_id.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

///========================================
///カードリスト
///========================================
public class CardList : MonoBehaviour {

    private ResRequest res;
    private TUserCard card;
    public Text Title, Skill;
    public Image CardImage;

    /// <summary>
    /// SetData must have run first, since the card is read from the stored field.
    /// </summary>
    public void TappedChenge()
    {
        FindObjectOfType<Game>().ChengeDeck(card.user_card_id);
    }

    public void SetData(TUserCard card_)
    {
        card = card_;
        Title.text = card.title;
        Skill.text = card.card_skill_name;

        // The request component is added once and reused on later SetData calls.
        if (res == null)
        {
            res = gameObject.AddComponent<ResRequest>();
        }

        res.GetItemImage(card.file_name + ".png", delegate (bool isSuccess, Sprite sp)
        {
            if (isSuccess)
            {
                CardImage.sprite = sp;

                sp = null;
                Destroy(sp);

                Resources.UnloadUnusedAssets();

            }
        });

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
