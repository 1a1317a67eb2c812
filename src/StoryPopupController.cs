/*
 * Scene singleton that opens and closes the story's log, settings, reward and finish panels. Log
 * and settings fade and scale through DoLerpAlphaScale, and only the hide calls deactivate the
 * panel, in the callback once the fade ends. The reward panel toggles instantly. ShowStoryFinish
 * hands the episode ID and still file name to the panel's StoryFinishController before activating
 * it.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections;
using Api;

/// <summary>
/// ストーリーモーダルのコントローラー
/// </summary>
public class StoryPopupController : SingletonMonoBehaviour<StoryPopupController> {
	[SerializeField]
	private GameObject Log;
	[SerializeField]
	private GameObject Setting;
	[SerializeField]
	private GameObject StoryFinish;

	//ポップアップ
	[SerializeField]
	private GameObject RewardPopup;
	[SerializeField]
	private Sprite CoinGetSp;
	[SerializeField]
	private Sprite TicketGetSp;
	[SerializeField]
	private Sprite CandyGetSp;

	//アイテム
	[SerializeField]
	private GameObject ItemImg;
	[SerializeField]
	private GameObject ItemGrid;

	protected override void Awake() {
		base.Awake();
	}

	/// <summary>
	/// ログモーダルを表示する
	/// </summary>
	public void ShowLog() {
		Log.SetActive(true);
		// Showing scales down from 1.4 to 1.0 while alpha rises 0 to 1 over 0.2 s. Hiding reverses
		// this in 0.15 s.
		StartCoroutine(DoLerpAlphaScale(Log.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1.0f, 0.2f, () => {
		}));
	}

	/// <summary>
	/// ログモーダルを非表示にする
	/// </summary>
	public void HideLog() {
		StartCoroutine(DoLerpAlphaScale(Log.GetComponent<CanvasGroup>(), 1, 0, 1.0f, 1.4f, 0.15f, () => {
			Log.SetActive(false);
		}));
	}

	/// <summary>
	/// 設定モーダルを表示する
	/// </summary>
	public void ShowSetting() {
		Setting.SetActive(true);
		StartCoroutine(DoLerpAlphaScale(Setting.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1.0f, 0.2f, () => {
		}));
	}

	/// <summary>
	/// 設定モーダルを非表示にする
	/// </summary>
	public void HideSetting() {

		StartCoroutine(DoLerpAlphaScale(Setting.GetComponent<CanvasGroup>(), 1, 0, 1.0f, 1.4f, 0.15f, () => {
			Setting.SetActive(false);
		}));
	}

	/// <summary>
	/// 報酬モーダルを表示
	/// </summary>
	public void ShowRewardPopup() {
		RewardPopup.SetActive(true);
	}

	/// <summary>
	/// 報酬モーダルを非表示
	/// </summary>
	public void HideRewardPopup() {
		RewardPopup.SetActive(false);
	}


	/// <summary>
	/// ストーリーフィニッシュ時のモーダルを表示
	/// </summary>
	public void ShowStoryFinish(string episode_id, string still_file) {
		// Both values must be set before SetActive, because activation runs
		// StoryFinishController.OnEnable, which can send them to the read API.
		StoryFinish.GetComponent<StoryFinishController>().ThisEpisodeId = episode_id;
		StoryFinish.GetComponent<StoryFinishController>().ThisStillFileName = still_file;
		StoryFinish.SetActive(true);
	}

	//モーダルのフェード演出
	public delegate void Action();
	/// <summary>
	/// Each frame sets alpha and scale by lerping with timer/time. Mathf.Lerp clamps t, so the last
	/// frame cannot overshoot, and the assignments after the loop pin the exact end values before
	/// the callback runs. Example: time 0.2 at 60 fps runs about 12 frames.
	/// </summary>
	public IEnumerator DoLerpAlphaScale(CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback) {
		float timer = 0f;
		// The panel is activated first so a hidden panel can fade in. The coroutine runs on this
		// controller, so it keeps going when the callback deactivates the panel.
		c.gameObject.SetActive(true);
		c.alpha = fromAlpha;
		c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(fromScale, fromScale);
		while (timer <= time) {
			timer += Time.deltaTime;
			c.alpha = Mathf.Lerp(fromAlpha, toAlpha, timer / time);
			c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(Mathf.Lerp(fromScale, toScale, timer / time), Mathf.Lerp(fromScale, toScale, timer / time));
			yield return null;
		}
		c.alpha = toAlpha;
		c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(toScale, toScale);
		if (callback != null) callback();
	}
}
