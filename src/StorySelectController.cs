using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ストーリー内の選択したときのコントローラー
/// </summary>
public class StorySelectController : MonoBehaviour {

	[SerializeField]
	private Sprite SelectOnBg;
	[SerializeField]
	private Sprite SelectOffBg;
	[SerializeField]
	private Image Select01BgImg;
	[SerializeField]
	private Image Select02BgImg;

	[SerializeField]
	private Text SelectLabel01;
	[SerializeField]
	private Text SelectLabel02;

	/// <summary>
	/// 選択肢１をタップしたときの処理
	/// </summary>
	public void OnClickSelect01() {
		// The scene's player handles the choice first: KareStoryController in KareStory (it has no
		// choice buttons of its own), else StoryController; the sprites only show which button is
		// highlighted.
		if (SingletonMonoBehaviour<KareStoryController>.HasInstance) {
			SingletonMonoBehaviour<KareStoryController>.Instance.SelectStory01();
		} else {
			SingletonMonoBehaviour<StoryController>.Instance.SelectStory01();
		}

		Select01BgImg.sprite = SelectOnBg;
		Select02BgImg.sprite = SelectOffBg;
	}

	/// <summary>
	/// 選択肢２をタップしたときの処理
	/// </summary>
	public void OnClickSelect02() {
		// Mirrors option one with the highlight swapped.
		if (SingletonMonoBehaviour<KareStoryController>.HasInstance) {
			SingletonMonoBehaviour<KareStoryController>.Instance.SelectStory02();
		} else {
			SingletonMonoBehaviour<StoryController>.Instance.SelectStory02();
		}

		Select01BgImg.sprite = SelectOffBg;
		Select02BgImg.sprite = SelectOnBg;
	}

	/// <summary>
	/// 選択肢の決定を押したときの処理
	/// </summary>
	public void OnClickSelectDecision() {
		// Validation of whether a choice was made is left to the player.
		if (SingletonMonoBehaviour<KareStoryController>.HasInstance) {
			SingletonMonoBehaviour<KareStoryController>.Instance.SelectDecisionCheck();
		} else {
			SingletonMonoBehaviour<StoryController>.Instance.SelectDecisionCheck();
		}
	}

	/// <summary>
	/// 選択肢１のテキスト情報を入れる
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetTextSelect01(string text) {
		SelectLabel01.text = text;
	}

	/// <summary>
	/// 選択肢２のテキスト情報を入れる
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetTextSelect02(string text) {
		SelectLabel02.text = text;
	}


}
