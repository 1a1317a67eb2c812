/*
 * Handles the story's corner menu buttons: toggling an Animator's Open bool, opening settings,
 * skipping the story after a confirm dialog, hiding the UI and showing the log. A confirmed skip
 * is routed by story type to the matching popup controller's ShowStoryFinish with an empty still
 * file name, so the story ends through the normal finish panel. Each frame the menu deactivates
 * itself while the tutorial flag reads "0".
 */
using UnityEngine;

/// <summary>
/// ストーリー内での右上ステップボタンのコントローラー
/// </summary>
public class StorySlidingMenuController : MonoBehaviour {

	[SerializeField]
	private GameObject SettingPopup;
	public Animator anime;

	//スライド時のスピード
	private float SlideSpeed = -50.0f;

	//フラグ
	private bool IsOpen = false;
	private bool IsClose = false;
	private bool Sliederflg = false;

	public void TappedOpen() {
		Debug.Log("TappedOpen #####");
		// Flips the current value, so taps alternate between open and closed.
		if (anime.GetBool("Open")) {
			anime.SetBool("Open", false);
		}
		else {
			anime.SetBool("Open", true);
		}
	}

	void Update() {
		if (SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish().Equals("0")) {
			// Once the object is deactivated, Update stops running, so the menu stays hidden until
			// something else reactivates it.
			gameObject.SetActive(false);
		}
	}

	public void OnClickSettingMenuHead() {

		// Sliederflg alternates which flag a tap sets: the first tap sets IsOpen, the next sets
		// IsClose. The guard passes while at least one of them is false.
		if (!IsOpen || !IsClose) {
			Debug.Log("click");

			if (!Sliederflg) {
				Debug.Log("click2");
				//右にスライド
				IsOpen = true;
				Sliederflg = true;
			}
			else {
				Debug.Log("click3");
				//左にスライド
				IsClose = true;
				Sliederflg = false;
			}
		}
	}

	/// <summary>
	/// 設定ポップアップを表示する
	/// </summary>
	public void OnClickSettingBtn() {
		SingletonMonoBehaviour<CommonPopupManager>.Instance.viewSettingPopup();
	}

	/// <summary>
	/// 音声のオン／オフを切り替え
	/// </summary>
	public void OnClickSoundBtn() {

	}

	/// <summary>
	/// ストーリーのスキップを行う
	/// </summary>
	public void OnClickSkipBtn(int storytype) {
		PrologueSkip(storytype);
	}

	/// <summary>
	/// ストーリーのスキップを行う
	/// </summary>
	/// <param name="storytype">Storytype.</param>
	void PrologueSkip(int storytype) {
		SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect(
			"スキップ",
			"スキップします。\nよろしいですか？\n\n" +
			"※後で読むこともできます。", "いいえ", "はい",
			(isSuccess) => {
				// storytype 1, 2 and 3 pick main, character and card stories, and any other value
				// does nothing. The matching static episode must be non-null here.
				if (isSuccess) {
					//オーナー作品ストーリー
					if (storytype == 1) {
						SingletonMonoBehaviour<StoryPopupController>.Instance.ShowStoryFinish(StoryController.episode.episode_id, string.Empty);
					}
					//キャラクターストーリー
					if (storytype == 2) {
						SingletonMonoBehaviour<KareStoryPopupController>.Instance.ShowStoryFinish(KareStoryController.episode.chara_episode_id, string.Empty);
					}
					//カードストーリー
					if (storytype == 3) {
						SingletonMonoBehaviour<CardStoryPopupController>.Instance.ShowStoryFinish(CardStoryController.episode.card_episode_id, string.Empty);
					}

				}

			}
		);
	}

	/// <summary>
	/// UIのオン／オフを行う
	/// </summary>
	public void OnClickHiddenBtn() {
		SingletonMonoBehaviour<StoryUIController>.Instance.HiddenUI();
	}

	/// <summary>
	/// ストーリーのログを表示する
	/// </summary>
	public void OnClickLogBtn() {

		// オーナー作品ストーリーのログを表示
		if (SingletonMonoBehaviour<StoryPopupController>.Instance != null) {
			SingletonMonoBehaviour<StoryPopupController>.Instance.ShowLog();
		}

		// カードストーリーのログを表示
		if (SingletonMonoBehaviour<CardStoryPopupController>.Instance != null) {
			SingletonMonoBehaviour<CardStoryPopupController>.Instance.ShowLog();

		}
		// キャラクターストーリーのログを表示
		if (SingletonMonoBehaviour<KareStoryPopupController>.Instance != null) {
			SingletonMonoBehaviour<KareStoryPopupController>.Instance.ShowLog();

		}
	}
}
