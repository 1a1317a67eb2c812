/*
 * Shows a story card popup with its image, its food (level) progress and its episode list. SetData
 * must be called before the object is enabled, because OnEnable reads the stored card. OnEnable
 * loads the image and requests the card detail, and that reply fills foods, which drives the food
 * counter, the give-food button, the read area, the current episode label and both scroll views.
 * Giving food asks for confirmation and sends a request whose reply refreshes the same parts. The
 * foods value is also passed to the detail panel and read by TappedGiveFood, so those expect the
 * detail reply to have arrived.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class StoryCardPopup : MonoBehaviour {
	private Api.ResRequest res;
	private Api.CollectionAPI collectionAPI;

	private TUserCard card;

	public Image CardImage;
	public Text Title;
	public Text Name;
	public Text EpisodeHas;
	public Image FoodIcon;
	public Text FoodText;

	public Sprite[] Foods;

	public Button GiveFood;

	public Food foods;

	public GameObject FoodArea;
	public GameObject FoodAreaDetail;

	public GameObject FoodGrid;
	public GameObject FoodNode;
	public GameObject EpisodeGrid;
	public GameObject EpisodeNode;

	public GameObject MiniLoading;


	public GameObject ReadArea;

	private CachingLoadAssetBundle cachingLoadAssetBundle;

	// Use this for initialization
	void Start( ) {

	}

	// Update is called once per frame
	void Update( ) {

	}

	/// <summary>
	/// Records the card, the selected character and "Collection" in DataManeger, then loads the
	/// CardStory scene with the chosen episode.
	/// </summary>
	public void TappedCardStory(TCardEpisode episodes) {
		Debug.Log("<color=yellow>" + card.chara_id + "</color>");
		SingletonMonoBehaviour<DataManeger>.Instance.CardIdBackCardStory = card.item_id;
		SingletonMonoBehaviour<DataManeger>.Instance.CharaIdBackCardStory = FindObjectOfType<CollectionSceneController>().SelectedCharactor.ToString();
		SingletonMonoBehaviour<DataManeger>.Instance.SceneBackCardStory = "Collection";
		CardStoryController.episode = episodes;
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("CardStory");
	}

	/// <summary>
	/// Passes the card and the foods loaded in OnEnable to the detail panel, so this is meant to be
	/// used after the detail request has succeeded.
	/// </summary>
	public void TappedDetail() {
		FindObjectOfType<CollectionSceneController>().TappedStoryCardDetail();
		FindObjectOfType<CollectionSceneController>().StoryCardDetail.GetComponent<StoryCardDetail>().SetData(card, foods);
	}

	/// <summary>
	/// Only the card, its title and the selected character's name are set here. The images and the
	/// progress are loaded when the object is enabled.
	/// </summary>
	public void SetData(TUserCard card_) {
		card = card_;
		FoodIcon.sprite = null;
		Title.text = card.title;
		Name.text = FindObjectOfType<CollectionSceneController>().Names[FindObjectOfType<CollectionSceneController>().SelectedCharactor];


	}


	void OnEnable() {
		FoodIcon.sprite = null;
		if (res == null) {
			res = gameObject.AddComponent<Api.ResRequest>();
		}

		res.GetImageByUrl("https://cdn.example/assets/item/696x872/",card.file_name + ".png", (isSuccess, sp) => {
			if (isSuccess) {
				CardImage.sprite = sp;
				sp = null;
			}
		});

		if (collectionAPI == null) {
			collectionAPI = gameObject.AddComponent<Api.CollectionAPI>();
		}
		// The user card id is handed to CardStoryController only once the detail request succeeds.
		collectionAPI.RequestCardDetail(card.user_card_id,(isSuccess, foods_) => {
			if (isSuccess) {
				CardStoryController.user_card_id = card.user_card_id;
				foods = foods_;

				// If the first level has no item or no next requirement, only the count is shown
				// and both the give-food button and the read area are hidden. Otherwise the text
				// is "count/next". With count 3 and next_need_count 5, for example, it reads 3/5
				// with the 3 colored.
				if (foods.t_card_level[0].t_item == null) {
					FoodText.text = "<color=#FF0A81FF>" + foods.t_card_level[0].count + "</color>";
					GiveFood.gameObject.SetActive(false);
					ReadArea.SetActive(false);
				} else if (foods.t_card_level[0].next_need_count == null) {
					FoodText.text = "<color=#FF0A81FF>" + foods.t_card_level[0].count + "</color>";
					GiveFood.gameObject.SetActive(false);
					ReadArea.SetActive(false);
				} else {
					GiveFood.gameObject.SetActive(true);
					ReadArea.SetActive(true);
					FoodText.text = "<color=#FF0A81FF>" + foods.t_card_level[0].count + "</color>/"
					+ foods.t_card_level[0].next_need_count;
				}

				// The first episode whose can_read is "0" is shown as the one being worked on. If
				// every episode is readable, or there are none, the label is cleared.
				string nexteposodes = string.Empty;
				if (foods != null && foods.card_episode != null) {
					for (int cei = 0;cei < foods.card_episode.Length;cei++) {
						if (foods.card_episode[cei].can_read.Equals("0")) {
							nexteposodes = foods.card_episode[cei].episode_title;
							break;
						}
					}
				}

				if (nexteposodes.Equals(string.Empty)) {
					EpisodeHas.text = string.Empty;
				} else {
					EpisodeHas.text = "<color=#FF0B85>" + nexteposodes + "</color> 攻略中";
				}

				GiveFood.interactable = true;
				SetFood();
				SetEpisodeScrollView();
			}
		});
	}

	private void SetEpisodeScrollView() {

		// Old nodes are destroyed before the list is rebuilt. Destroy takes effect at the end of
		// the frame, so the old and new nodes coexist briefly.
		foreach (Transform n in EpisodeGrid.transform) {
			GameObject.Destroy(n.gameObject);
		}
		if (foods != null) {
			for (int i = 0;i < foods.card_episode.Length;i++) {
				GameObject go = (GameObject)Instantiate(EpisodeNode);
				go.transform.SetParent(EpisodeGrid.transform);
				// The scale is reset to 1 after parenting, so every node keeps the prefab's size
				// whatever the grid's scale.
				go.transform.localScale = new Vector3(1f,1f,1f); ;
				go.GetComponent<CollectionStoryList>().SetData(foods.card_episode[i]);
				Debug.Log("インスタンス" + foods.card_episode[i]);
			}

		}
	}

	private void SetFood() {
		// More than one level shows the scrolling list of all levels. Exactly one level shows a
		// single food icon with its own loader.
		if (foods.t_card_level.Length > 1) {
			FoodArea.SetActive(true);
			FoodAreaDetail.SetActive(false);
			SetFoodScrollView();
		} else {
			FoodArea.SetActive(false);
			FoodAreaDetail.SetActive(true);
			MiniLoading.SetActive(true);

			// Without an item there is no icon to fetch, so the loader is hidden and the icon
			// stays cleared.
			if (foods.t_card_level[0].t_item == null) {
				MiniLoading.SetActive(false);
				return;
			}
			// This uses the request component created in OnEnable, so SetFood depends on OnEnable
			// having run first.
			res.GetItemImage(foods.t_card_level[0].t_item.file_name + ".png", (isSuccess, sp) => {
				if (isSuccess) {
					FoodIcon.sprite = sp;
					MiniLoading.SetActive(false);
					Resources.UnloadUnusedAssets();
					sp = null;
				}
			});
		}

	}



	private void RequestGiveFood() {
		collectionAPI.RequestGiveFood(card.user_card_id,(isSuccess, foods_) => {
			if (isSuccess) {
				foods = foods_;
				// The "count/next" text is written first and is then replaced by the count alone
				// if the reply has no next requirement.
				FoodText.text = "<color=#FF0A81FF>" + foods.t_card_level[0].count + "</color>/" + foods.t_card_level[0].next_need_count;
				string nexteposodes = string.Empty;
				if (foods != null && foods.card_episode != null) {
					for (int ce = 0;ce < foods.card_episode.Length;ce++) {
						if (foods.card_episode[ce].can_read.Equals("0")) {
							nexteposodes = foods.card_episode[ce].episode_title;
							break;
						}
					}
				}

				if (foods.t_card_level[0].next_need_count == null) {
					
					FoodText.text = "<color=#FF0A81FF>" + foods.t_card_level[0].count + "</color>";
					GiveFood.gameObject.SetActive(false);
					ReadArea.SetActive(false);
				} else {
					ReadArea.SetActive(true);
					GiveFood.gameObject.SetActive(true);
				}

				if (nexteposodes.Equals(string.Empty)) {
					EpisodeHas.text = string.Empty;
				} else {
					EpisodeHas.text = "<color=#FF0B85>" + nexteposodes + "</color> 攻略中";
				}

				GiveFood.interactable = true;
				// The confirmation alert appears before the food and episode views are rebuilt
				// from the new reply.
				SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("確認", "ごはんをあげました！", "OK", (isSuccess2) => {
				});
				SetFood();
				SetEpisodeScrollView();
			}
		});
	}

	/// <summary>
	/// Tappeds the give food.
	/// </summary>
	public void TappedGiveFood() {
		// When is_give_food is not "1", there is not enough food, and the dialog offers to go to
		// the Game scene instead of sending a request.
		if (!foods.is_give_food.Equals("1")) {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("ごはんをあげる", "解放に必要なごはんが足りないよ\n魔法演習で集めよう！", "キャンセル", "魔法演習へ", (isSuccess) => {
				if (isSuccess) {
					SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Game");
				}
			});
			return;

		}
		SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("ごはんをあげる", "このカードのストーリーを解放してもいいですか？", "キャンセル", "はい", (isSuccess) => {
			if (isSuccess) {
				RequestGiveFood();
			}
		});
		
	}

	/// <summary>
	/// Builds one GiftFoodNode for each card level, removing the previous nodes first.
	/// </summary>
	private void SetFoodScrollView() {

		foreach (Transform n in FoodGrid.transform) {
			GameObject.Destroy(n.gameObject);
		}
		if (foods != null) {
			for (int i = 0;i < foods.t_card_level.Length;i++) {
				GameObject go = (GameObject)Instantiate(FoodNode);
				go.transform.SetParent(FoodGrid.transform);
				go.transform.localScale = new Vector3(1f,1f,1f); ;
				go.GetComponent<GiftFoodNode>().SetData(foods.t_card_level[i]);
			}

		}
	}
}
