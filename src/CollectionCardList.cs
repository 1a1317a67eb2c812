/*
 * Fills a grid with story card thumbnails for the character selected in the
 * CollectionSceneController each time the panel is enabled. It clears that character's card badge,
 * shows the name and requests the card collection. On success it swaps in a no-list notice or one
 * CardlThum node per card.
 */
using UnityEngine;
using Api;
using UnityEngine.UI;

public class CollectionCardList : MonoBehaviour {

    CollectionAPI collectionAPI;

    public GameObject Grid;
    public GameObject Node;
    public GameObject NoList;

    public Text Name;

    TUserCard[] cards;

    void OnEnable (){
        SingletonMonoBehaviour<DataManeger> .Instance.DeleteCharaBadge( FindObjectOfType<CollectionSceneController>().SelectedCharactor.ToString(), "card");
        Name.text = FindObjectOfType<CollectionSceneController> ().Names [FindObjectOfType<CollectionSceneController> ().SelectedCharactor];

        // The API component is added once and reused on later enables.
        if (collectionAPI == null) {
            collectionAPI = this.gameObject.AddComponent<CollectionAPI> ();
        }

        collectionAPI.Request("story_card", FindObjectOfType<CollectionSceneController> ().SelectedCharactor,(isSuccess, collection) => {
            if (isSuccess) {
                cards = collection.card;
                // Old nodes are cleared before the null check, so a character with no card data
                // never shows another character's cards.
                foreach (Transform child in Grid.transform)
                {
                    Destroy(child.gameObject);
                }

                if (cards == null) {
                    NoList.SetActive(true);
                    return;
                } else {
                    if (cards.Length == 0) {
                        NoList.SetActive(true);
                    }else {
                        NoList.SetActive(false);
                    }
                }

                SetScrollView();
            }
        });
    }
    
    void SetScrollView(){
        foreach (Transform child in Grid.transform)
        {
            Destroy(child.gameObject);
        }

        if (cards != null) {
            // An empty array creates no nodes and leaves only the notice set in OnEnable.
            for (int i = 0; i < cards.Length; i++) {
                GameObject node = Instantiate (Node);
                node.transform.SetParent (Grid.transform);
                node.transform.localScale = new Vector3 (1f, 1f, 1f);

                node.GetComponent<CardlThum> ().SetData (cards [i]);
            }
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
