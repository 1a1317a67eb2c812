/*
 * Lists the chat episodes of the character selected in the CollectionSceneController each time the
 * panel is enabled. It clears the chat badge, shows the name, requests the chat collection and
 * rebuilds the grid with one ChatList row per talk.
 */
using UnityEngine;
using Api;
using UnityEngine.UI;

public class CollectionChatList : MonoBehaviour {
    
    CollectionAPI collectionAPI;

    public GameObject NoItem;
    public GameObject Grid;
    public GameObject Node;
    public Text Name;

    TUserEpisodeTalk[] chat;

    void OnEnable (){
        SingletonMonoBehaviour<DataManeger> .Instance.DeleteCharaBadge( FindObjectOfType<CollectionSceneController>().SelectedCharactor.ToString(), "chat");
        Name.text = FindObjectOfType<CollectionSceneController> ().Names [FindObjectOfType<CollectionSceneController> ().SelectedCharactor];

        if (collectionAPI == null) {
            collectionAPI = this.gameObject.AddComponent<CollectionAPI> ();
        }

        // On a failed request nothing changes, so the grid keeps the rows from the previous
        // enable.
        collectionAPI.Request("chat", FindObjectOfType<CollectionSceneController> ().SelectedCharactor,(isSuccess, collection) => {
            if (isSuccess) {
                chat = collection.chat;

                SetScrollView();
            }
        });
    }

    void SetScrollView(){
        foreach (Transform child in Grid.transform)
        {
            Destroy(child.gameObject);
        }

        // Null and empty results both show the no-item notice and leave the grid empty, since the
        // rows were already removed above.
        if (chat == null || chat.Length < 1) {
            NoItem.SetActive(true);
            return;
        }
        NoItem.SetActive(false);

        for (int i = 0; i < chat.Length; i++) {
            GameObject node = Instantiate (Node);
            node.transform.SetParent (Grid.transform);
            node.transform.localScale = new Vector3 (1f, 1f, 1f);

            node.GetComponent<ChatList> ().SetData (chat [i]);
        }
    }


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
