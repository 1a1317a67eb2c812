/*
 * Lists the selected character's voices in the collection scene and shows a typed-out line of
 * voice text. Enabling it clears the character's voice badge, shows the name and requests the
 * voice list, and the reply rebuilds the grid with one CollectionVoice node per entry.
 * SetVoiceText restarts the typing coroutine, which reveals the text and then hides the popup once
 * VoicePlayer stops playing. The other public methods work on the grid's children or send a
 * request to set the voice used on my page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class VoiceList : MonoBehaviour {
	
	private Api.CollectionAPI collectionAPI;
	private string messageTxt = string.Empty;

	public GameObject NoItem;

	public GameObject Grid;
	public GameObject Node;
	public Text Name;

	private TUserEpisodeTalk[] voice;
	public Text VoiceText;
	public GameObject VoiceTextPopup;

	// Use this for initialization
	void Start( ) {
	}

	// Update is called once per frame
	void Update( ) {

	}

	public void SetVoiceText(string txt) {
		// Start and stop both use the method name, so the stop ends a typing pass that is still
		// running before the new text begins.
		StopCoroutine("MessageRendering");
		VoiceTextPopup.SetActive(true);
		messageTxt = txt;
		StartCoroutine("MessageRendering");
	}

	public IEnumerator MessageRendering() {
		yield return new WaitForSeconds(0.07f);
		// The loop runs to Length inclusive, so the full text is shown. "abc", for example, shows
		// "", "a", "ab" and "abc", one every 0.15 seconds.
		for (int i = 0;i <= messageTxt.Length;i++) {
			VoiceText.text = messageTxt.Substring(0,i);
			yield return new WaitForSeconds(0.15f);
		}

		// The popup stays open until the shared voice player finishes, even when typing ends
		// first.
		while (VoicePlayer.instance.As.isPlaying) {
			yield return null;
		}
		VoiceTextPopup.SetActive(false);
	}

	public int StopVoice() {
		int play = 0;

		// Every playing AudioSource on the grid's nodes is stopped, which assumes each node has
		// one.
		foreach (Transform n in Grid.transform) {
			if (n.gameObject.GetComponent<AudioSource>().isPlaying) {
				n.gameObject.GetComponent<AudioSource>().Stop();
			}
		}
		return play;
	}

	public int CheckVoiceCount() {
		int set = 0;

		foreach (Transform n in Grid.transform) {
			// A node counts as set when its IsSet marker is active in the hierarchy.
			if (n.gameObject.GetComponent<CollectionVoice>().IsSet.activeInHierarchy) {
				set++;
			}
		}
		return set;
	}

	public void TappedSetMyPageVoice(string user_item_id,int on) {
		collectionAPI.SetMyPageVoice(user_item_id,on,(isSuccess, userStatus) => {
			if (isSuccess) {
				// The first my page entry from the reply replaces DataManeger's stored entry.
				SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage = userStatus.t_user_mypage[0];
				Debug.Log("設定したよ");
			}
		});
	}


	void OnEnable( ) {

		VoiceTextPopup.SetActive(false);
		// The voice badge for the selected character is cleared as soon as the list is opened,
		// before the request is made.
		SingletonMonoBehaviour<DataManeger>.Instance.DeleteCharaBadge(FindObjectOfType<CollectionSceneController>().SelectedCharactor.ToString(),"voice");
		Name.text = FindObjectOfType<CollectionSceneController>().Names[FindObjectOfType<CollectionSceneController>().SelectedCharactor];
		if (collectionAPI == null) {
			collectionAPI = gameObject.AddComponent<Api.CollectionAPI>();
		}
		collectionAPI.Request("voice",FindObjectOfType<CollectionSceneController>().SelectedCharactor,(isSuccess, collection) => {
			if (isSuccess) {
				voice = collection.voice;
				SetScrollView();
			}
		});
	}

	private void SetScrollView() {
		foreach (Transform n in Grid.transform) {
			GameObject.Destroy(n.gameObject);
		}
		// An empty reply shows NoItem and leaves the grid empty, with the old nodes already queued
		// for destruction.
		if (voice.Length < 1) {
			NoItem.SetActive(true);
			return;
		} else {
			NoItem.SetActive(false);
		}
		for (int i = 0;i < voice.Length;i++) {
			GameObject go = (GameObject)Instantiate(Node);
			go.transform.SetParent(Grid.transform);
			go.transform.localScale = new Vector3(1f,1f,1f); ;
			go.GetComponent<CollectionVoice>().SetData(voice[i]);
		}
	}
}
