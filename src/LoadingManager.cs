using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes and the loading indicators shown over every scene. Kept across scene loads; the
/// fade and star transitions themselves are SceneLoader's, which also loads the scene.
/// </summary>
public class LoadingManager : SingletonMonoBehaviour<LoadingManager> {

	[SerializeField] private SceneLoader sceneLoader;

	//ローディング表示
	public GameObject MiniLoading;
	public GameObject NetWorkLoading;
	public GameObject ClearLoading;

	//ダウンロード進捗
	public GameObject Progress;
	public Image ProgressBar;
	public Text ProgressText;

	protected override void Awake() {
		base.Awake();

		// A copy placed in a later scene removes itself, so the first one keeps running the
		// transition it started.
		if (Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		// Every indicator starts hidden; each is shown only while its caller waits.
		MiniLoading.SetActive(false);
		NetWorkLoading.SetActive(false);
		ClearLoading.SetActive(false);
		Progress.SetActive(false);
	}

	/// <summary>
	/// 黒フェードでシーン遷移
	/// </summary>
	public void LoadLevelFade(string sceneName) {
		sceneLoader.LoadFadeInOut(sceneName);
	}

	/// <summary>
	/// 星のアニメーションでシーン遷移
	/// </summary>
	public void LoadLevelAnime(string sceneName) {
		sceneLoader.LoadStarRotateInOut(sceneName);
	}

	/// <summary>
	/// Star transition that keeps the mask down after the load until the new scene calls
	/// LoadAnimeWaitFinish.
	/// </summary>
	public void LoadLevelAnimeWait(string sceneName) {
		sceneLoader.SetIsLoaded(false);
		sceneLoader.LoadWaitStarRotateInOut(sceneName);
	}

	/// <summary>
	/// 遷移先のシーンの準備ができたら呼ぶ
	/// </summary>
	public void LoadAnimeWaitFinish() {
		sceneLoader.SetIsLoaded(true);
	}

	/// <summary>
	/// The star mask covers the screen, the callback swaps the content, then the mask opens again.
	/// No scene is loaded.
	/// </summary>
	public void PopUpStarRotateInOut(SceneLoader.CallBack callback) {
		sceneLoader.PopUpStarRotateInOut(callback);
	}

	public bool IsMatchSceneName(string sceneName) {
		return SceneManager.GetActiveScene().name.Equals(sceneName);
	}

	public void ShowMiniLoading() {
		MiniLoading.SetActive(true);
	}

	public void HideMiniLoading() {
		MiniLoading.SetActive(false);
	}

	public void ShowNetWorkLoading() {
		NetWorkLoading.SetActive(true);
	}

	public void HideNetWorkLoading() {
		NetWorkLoading.SetActive(false);
	}

	/// <summary>
	/// 透明なローディング（タップだけを止める）
	/// </summary>
	public void ShowClearLoading() {
		ClearLoading.SetActive(true);
	}

	public void HideClearLoading() {
		ClearLoading.SetActive(false);
	}

	public void ShowProgress() {
		Progress.SetActive(true);
	}

	public void HideProgress() {
		Progress.SetActive(false);
	}

	/// <summary>
	/// progress is the bar value from 0 to 1; text is shown as given.
	/// </summary>
	public void SetProgress(float progress, string text) {
		ProgressBar.fillAmount = progress;
		ProgressText.text = text;
	}
}
