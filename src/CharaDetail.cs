/*
 * Sets up a character detail menu each time it is enabled, reading the selected character from the
 * scene's CollectionSceneController. Character 0 gets only the still and main story entries, while
 * any other character gets voice, chat, story card and still; the history story entry is hidden in
 * both cases.
 */
using UnityEngine;
using Api;


public class CharaDetail : MonoBehaviour {

    public GameObject Voice;
    public GameObject ChatTalk;
    public GameObject StoryCard;
    public GameObject Still;
    public GameObject HisStory;
    public GameObject MainStory;

    public CharaKindBadge VoiceBagde;
    public CharaKindBadge ChatBagde;
    public CharaKindBadge CardBagde;

    void OnEnable(){

        // Every badge is refreshed with this id and its kind in both branches, even when its
        // matching entry is hidden.
        string charaId = FindObjectOfType<CollectionSceneController> ().SelectedCharactor.ToString ();

        if (FindObjectOfType<CollectionSceneController> ().SelectedCharactor == 0) {
            Voice.SetActive (false);
            VoiceBagde.SetData (charaId, "voice");
            ChatTalk.SetActive (false);
            ChatBagde.SetData (charaId, "chat");
            StoryCard.SetActive (false);
            CardBagde.SetData (charaId, "card");
            Still.SetActive (true);
            HisStory.SetActive (false);
            MainStory.SetActive (true);
        } else {
            Voice.SetActive(true);
            VoiceBagde.SetData (charaId, "voice");
            ChatTalk.SetActive(true);
            ChatBagde.SetData (charaId, "chat");
            StoryCard.SetActive(true);
            CardBagde.SetData (charaId, "card");
            Still.SetActive(true);
            HisStory.SetActive(false);
            MainStory.SetActive(false);

        }

    }



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
