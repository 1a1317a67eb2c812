using UnityEngine;
using UnityEngine.UI;
using Api;

/// <summary>
/// The Gift scene's card detail: the card's title and its episodes (t_collection.php
/// story_card_detail); a readable episode opens the card story, which returns to Gift.
/// </summary>
public class GiftStoryCardPopup : MonoBehaviour {

	public Text			Title;
	public GameObject	EpisodeGrid;
	public GameObject	EpisodeNode;

	TUserCard			card;
	CollectionAPI		collectionAPI;

	public void SetData(TUserCard card_) {
		card = card_;
		Title.text = card.title;
	}

	void OnEnable() {
		if (card == null) {
			return;
		}
		if (collectionAPI == null) {
			collectionAPI = gameObject.AddComponent<CollectionAPI>();
		}
		collectionAPI.RequestCardDetail(card.user_card_id, (isSuccess, foods) => {
			if (!isSuccess) {
				return;
			}
			CardStoryController.user_card_id = card.user_card_id;
			foreach (Transform n in EpisodeGrid.transform) {
				Destroy(n.gameObject);
			}
			if (foods == null || foods.card_episode == null) {
				return;
			}
			for (int i = 0; i < foods.card_episode.Length; i++) {
				GameObject go = (GameObject)Instantiate(EpisodeNode);
				go.transform.SetParent(EpisodeGrid.transform);
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.SetActive(true);
				go.GetComponent<CollectionStoryList>().SetData(foods.card_episode[i]);
			}
		});
	}

	/// <summary>An episode row was tapped: the card story plays, then comes back to Gift.</summary>
	public void TappedCardStory(TCardEpisode episodes) {
		SingletonMonoBehaviour<DataManeger>.Instance.CardIdBackCardStory = card.item_id;
		SingletonMonoBehaviour<DataManeger>.Instance.CharaIdBackCardStory = card.chara_id;
		SingletonMonoBehaviour<DataManeger>.Instance.SceneBackCardStory = "Gift";
		CardStoryController.episode = episodes;
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("CardStory");
	}

	public void Close() {
		gameObject.SetActive(false);
	}
}
