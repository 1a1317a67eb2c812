/*
 * One row of a chat list: SetData shows a talk's title and shows a voice icon only when the talk
 * has a non-empty file name, and Tapped hands the talk over to the collection scene to be shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

public class ChatList : MonoBehaviour {

    ResRequest res;
    TUserEpisodeTalk talk;

    public Text Title;
    public GameObject VoiceIcon;

    public void SetData(TUserEpisodeTalk talk_){
        talk = talk_;


        Title.text = talk.title;
        if (talk.file_name.Equals(string.Empty)) {
            VoiceIcon.SetActive(false);
        } else {
            VoiceIcon.SetActive(true);
        }
    }

    public void Tapped(){

        Debug.Log ("Tapped :: "+talk.episode_talk_id);

        // The character name and the talk are stored on the DataManeger singleton before ShowTalk
        // is called.
        SingletonMonoBehaviour<DataManeger>.Instance.SelectedCharaName = FindObjectOfType<CollectionSceneController>().Names[ FindObjectOfType<CollectionSceneController> ().SelectedCharactor];

        SingletonMonoBehaviour<DataManeger>.Instance.t_user_episode_talk = talk;

        
        FindObjectOfType<CollectionSceneController> ().ShowTalk ();
    }


    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
