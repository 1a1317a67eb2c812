using UnityEngine;
using Api;

/// <summary>
/// The Gift scene, reached after a kare story: lists the story cards of the kare's character
/// (t_collection.php story_card); a card's thumbnail opens its detail popup, from which a card
/// story can be read.
/// </summary>
public class GiftSceneContoroller : MonoBehaviour {

	public GameObject	Grid;
	public GameObject	Node;
	public GameObject	NoList;
	public GameObject	CardPopup;

	CollectionAPI		collectionAPI;

	void Start() {
		collectionAPI = gameObject.AddComponent<CollectionAPI>();
		// The character of the kare story just read (the map's kare selection).
		int charaId = int.Parse(SingletonMonoBehaviour<DataManeger>.Instance.GetStoryChara());
		collectionAPI.Request("story_card", charaId, (isSuccess, collection) => {
			if (!isSuccess) {
				return;
			}
			foreach (Transform child in Grid.transform) {
				Destroy(child.gameObject);
			}
			TUserCard[] cards = collection.card;
			NoList.SetActive(cards == null || cards.Length == 0);
			if (cards == null) {
				return;
			}
			for (int i = 0; i < cards.Length; i++) {
				GameObject go = (GameObject)Instantiate(Node);
				go.transform.SetParent(Grid.transform);
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.SetActive(true);
				go.GetComponent<CardlThum>().SetData(cards[i]);
			}
		});
	}

	/// <summary>A card thumbnail was tapped: its detail popup opens.</summary>
	public void TappedCardPopup(TUserCard card) {
		// Closed first, so its OnEnable requests this card's detail even when it was open.
		CardPopup.SetActive(false);
		CardPopup.GetComponent<GiftStoryCardPopup>().SetData(card);
		CardPopup.SetActive(true);
	}

	public void TappedBack() {
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Map");
	}
}
