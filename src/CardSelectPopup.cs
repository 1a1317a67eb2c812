/*
 * Fills a popup's grid with one row per card of the first stage held by DataManeger, building the
 * rows on the first enable only.
 */
using UnityEngine;
using Api;
using LitJson;

public class CardSelectPopup : MonoBehaviour {

    public GameObject CardGrid, CardList;

    private TUserCard[] cards;

    private bool isSet;

    void OnEnable()
    {
        cards = SingletonMonoBehaviour<DataManeger>.Instance.t_stage[0].cards;
        // The cards field is read again on each enable, but rows are built only once, so later
        // enables leave the grid as it was first built.
        if(isSet == false)
        {
            SetScrollView();
        }
    }

    void SetScrollView()
    {
        for (var i = 0; i < cards.Length; i++)
        {
            Debug.Log(cards[i].title);
            GameObject card = Instantiate(CardList) as GameObject;
            card.transform.SetParent(CardGrid.transform);

            card.transform.localScale = new Vector3(1f, 1f, 1f);

            card.GetComponent<CardList>().SetData(cards[i]);

        }
        isSet = true;

    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
