using UnityEngine;
using Api;

/// <summary>
/// The card game's stage screen: the selected deck and deck slot, the deck changes sent to the
/// server, and the score of the running game.
/// </summary>
public class Game : MonoBehaviour
{
	// 選択中のデッキ
	public int SelectedDeck;

	// 選択中のデッキ内のポジション
	public int SelectedDeckPosition;

	public Score Score;

	private int score;

	private GameAPI gameAPI;

	void Awake()
	{
		gameAPI = gameObject.AddComponent<GameAPI>();
	}

	/// <summary>
	/// メインデッキの変更. The selection moves only once the server has accepted it.
	/// </summary>
	public void ChengeSelectDeck(int deckId)
	{
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
		gameAPI.RequestChengeMainDeck(deckId, (isSuccess, stages) => {
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
			if (isSuccess) {
				SelectedDeck = deckId;
				SingletonMonoBehaviour<DataManeger>.Instance.t_stage = stages;
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		});
	}

	/// <summary>
	/// Puts the card into the selected slot of the selected deck, then closes the card list.
	/// </summary>
	public void ChengeDeck(string user_card_id)
	{
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
		gameAPI.RequestChengeDeck(SelectedDeck, SelectedDeckPosition, user_card_id, (isSuccess, stages) => {
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
			if (isSuccess) {
				SingletonMonoBehaviour<DataManeger>.Instance.t_stage = stages;
				FindObjectOfType<StageSelectPopup>().hiddenCardSelectPopup();
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		});
	}

	/// <summary>
	/// Adds a defeated target's points. isKira marks points from a star; they count the same.
	/// </summary>
	public void AddScore(int add, bool isKira)
	{
		score += add;
		Score.SetScore(score);
	}
}
