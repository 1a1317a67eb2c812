/*
 * One episode row in a card's story list; it forwards taps to whichever story-card popup exists.
 */
using UnityEngine.UI;
using UnityEngine;

public class CollectionStoryList : MonoBehaviour {
	public Text Titile;
	public GameObject LockIconOn;
	public GameObject BgOff;

	public TCardEpisode episodes;

	public void SetData(TCardEpisode episode){
		Debug.Log("エピソードいれたよ" + episode.card_episode_id);
		episodes = episode;
		Titile.text = episode.episode_title;
			
		// Only can_read equal to "1" unlocks the row. Any other value shows the lock and disables
		// the button.
		if (episode.can_read.Equals ("1")) {
			LockIconOn.SetActive (false);
			gameObject.GetComponent<Button>().interactable = true;
		} else {
			LockIconOn.SetActive (true);
			BgOff.SetActive(true);
			gameObject.GetComponent<Button>().interactable = false;
		}
	}

	public void Click(){
		Debug.Log ("クリックしたよ" + episodes);
		// The two popups are checked independently, so if both exist, each receives the episode.
		if(FindObjectOfType<GiftStoryCardPopup>() != null){
			FindObjectOfType<GiftStoryCardPopup>().TappedCardStory(episodes);
		}
		if(FindObjectOfType<StoryCardPopup>() != null){
			FindObjectOfType<StoryCardPopup>().TappedCardStory(episodes);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
