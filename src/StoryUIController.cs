/*
 * Holds references for hiding and restoring the story UI and for highlighting one of two choice
 * buttons. HiddenUI and OnClickFullScreen swap the UIShow and UIHide objects. At start the skip
 * button is switched on only while the tutorial flag is "0".
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// ストーリー中の非表示ボタンをタップした時の処理
/// </summary>
public class StoryUIController : SingletonMonoBehaviour<StoryUIController> {
	public GameObject SkipBtn;
	public Button HiddenBtn;
	public GameObject UIShow;
	public GameObject UIHide;
	public Button SoundBtn;
	public Button LogBtn;
	public Button SettingBtn;
	public Slider OpacitySlider;
	public Image Select01BgImg;
	public Image Select02BgImg;
	public Sprite SelectOffBg;
	public Sprite SelectOnBg;

	private bool is01Select;
	private bool is02Select;

	public float MoveDistance = 1f;

	void Start() {
		if (Me.Instance.getIsTutoFinish().Equals("0")) {
			// This only turns the button on; in any other case it keeps the state it has in the
			// scene.
			SkipBtn.SetActive(true);
		}
	}

	void Init() {

	}

	public void HiddenUI() {
		UIShow.SetActive(false);
		UIHide.SetActive(true);
	}

	public void OnClickFullScreen() {
		UIShow.SetActive(true);
		UIHide.SetActive(false);
	}

	void Update() {
	}

	public void OnClickSelect01() {

		// Switches only when choice 2 is selected or neither is, so tapping choice 1 again changes
		// nothing. The two flags are never both true after either handler.
		if (is02Select || (!is01Select && !is02Select)) {
			is01Select = true;
			is02Select = false;
			Select01BgImg.sprite = SelectOnBg;
			Select02BgImg.sprite = SelectOffBg;
		}

	}

	public void OnClickSelect02() {


		if (is01Select || (!is01Select && !is02Select)) {

			is01Select = false;
			is02Select = true;
			Select01BgImg.sprite = SelectOffBg;
			Select02BgImg.sprite = SelectOnBg;

		}
	}

	public void OnClickSelectDecision() {
		if (!is01Select && is02Select) {

		}

	}
}
