/*
 * Runs the end-of-story panel. On enable it frees the story controller's cached assets; an unread
 * episode is reported as read through CollectionAPI before the return scene loads, and a read one
 * loads that scene at once. Start fills the labels from the static episode. StoryFinishAnimeEnd
 * starts a coroutine that counts the point label up and then clears the saved progress keys.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using LitJson;


public class CardStoryFinishController : MonoBehaviour
{
	public Text EpisodeTitleText;
	public Text EpisodeNameText;
	public Text AddPointText;

	private int Cnt;
	private const int FIRST_CLEAR_POINT = 5;

	public string ThisEpisodeId { get; set; }
	public string ThisStillFileName { get; set; }

      private Api.CollectionAPI collectionAPI;

	int AddMasterPoint;

	void Awake() {
		collectionAPI = gameObject.AddComponent<Api.CollectionAPI>();
	}

	void Start ()
	{
		Debug.Log ("選択肢 : " + PlayerPrefs.GetInt ("selected"));
		EpisodeTitleText.text = CardStoryController.episode.episode_name;
		EpisodeNameText.text = CardStoryController.episode.episode_title;
	}

	void OnEnable() {
		Debug.Log ("ストーリーフィニッシュイネーブル");
		// 使わなくなったAssetをメモリから解放
		SingletonMonoBehaviour<CardStoryController>.Instance.ClearAllDict();

		Debug.Log("イズリード" + CardStoryController.episode.is_read);
		// "0" means unread; only then is the read call sent to the server.
		if(CardStoryController.episode.is_read.Equals("0")) {
			Debug.Log("イズリード" + CardStoryController.episode.is_read);
			RequestReaded();
		}else {
			SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime( SingletonMonoBehaviour<DataManeger>.Instance.SceneBackCardStory );
		}
	}

	IEnumerator WaitPointUpAnimation() {

		while (SingletonMonoBehaviour<PopupManager> .Instance.IsPlayngPointUpEffect) {
			yield return null;
		}

		StartStoryFinishAnime();
	}

	public void RequestReaded() {
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading ();
		// On success the return scene loads; on failure the error dialog shows; the mini loading
		// is hidden either way.
		collectionAPI.Readed ((isSuccess,callback) => {
			if (isSuccess) {
				SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime( SingletonMonoBehaviour<DataManeger>.Instance.SceneBackCardStory );	// 共通ストーリー演出
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
			}
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
		});
	}


	void StartStoryFinishAnime ()
	{
		GetComponent<Animator> ().SetTrigger ("StartStoryFinishAnime");
	}

	public void StoryFinishAnimeEnd ()
	{
		StartCoroutine (PointAnimation ());
	}

	/// <summary>
	/// If AddMasterPoint is positive, it counts 1..N in 0.1 s steps. Otherwise it counts to the
	/// chosen option's reward in 0.025 s steps, e.g. a reward of 20 takes 0.5 s. With no stored
	/// choice there is no count.
	/// </summary>
	IEnumerator PointAnimation ()
	{
		if (AddMasterPoint > 0) {
			for (int i = 0; i < AddMasterPoint; i++) {
				AddPointText.text = "+" + (i + 1).ToString ();
				yield return new WaitForSeconds (0.1f);
			}
		} else {
		
			if (PlayerPrefs.GetInt ("selected") == 1) {
				for (int i = 0; i < int.Parse (StoryController.episode.select1_reward); i++) {
					AddPointText.text = "+" + (i + 1).ToString ();
					yield return new WaitForSeconds (0.025f);
				}
			} else if (PlayerPrefs.GetInt ("selected") == 2) {
				for (int i = 0; i < int.Parse (StoryController.episode.select2_reward); i++) {
					AddPointText.text = "+" + (i + 1).ToString ();
					yield return new WaitForSeconds (0.025f);
				}
			}

		}

		ResetSaveData ();
	}

	/// <summary>
	/// Removing story_cnt and selected makes the next story's choice lines open the panel again.
	/// </summary>
	void ResetSaveData ()
	{
		PlayerPrefs.DeleteKey ("story_cnt");
		PlayerPrefs.DeleteKey ("selected");
		PlayerPrefs.DeleteKey ("save_episode_id");
	}


	//ホームへ戻るボタンが押された
	void FinishStory() { 
		// Static handoff values for the following scenes are set before the scene load.
		MypageSceneController.FinishPrologue = true; 
		CharaStoryController.EpisodeIdFromStory = ThisEpisodeId;

		KareStoryController.episode = null;
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime (SingletonMonoBehaviour<DataManeger>.Instance.SceneBackCardStory);
	}

	public void OnClickLoadMap()
	{
		FinishStory();
	}





}
