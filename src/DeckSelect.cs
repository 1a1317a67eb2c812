/*
 * Marks a deck button as selected or not by checking Game's SelectedDeck every frame, and selects
 * its DeckId through the Game when tapped.
 */
using UnityEngine;

public class DeckSelect : MonoBehaviour {

    public int DeckId;

    public GameObject On, Off;

    public void Tapped()
    {
        FindObjectOfType<Game>().ChengeSelectDeck(DeckId);

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if(FindObjectOfType<Game>().SelectedDeck == DeckId)
        {
            On.SetActive(true);
            Off.SetActive(false);
        }else
        {
            On.SetActive(false);
            Off.SetActive(true);

        }
	
	}
}
