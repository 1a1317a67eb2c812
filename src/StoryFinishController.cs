/*
 * When the story finish panel is enabled, this clears the story dictionaries shared by every story
 * mode. If the episode's is_read flag is "0", it marks the episode read on the server first; it
 * then fires the finish animation trigger. StoryFinishAnimeEnd starts a count-up of the reward
 * text and afterwards deletes the saved progress keys. OnClickLoadMap leaves the scene.
 * ThisEpisodeId and ThisStillFileName must be set before the object is activated, as
 * StoryPopupController.ShowStoryFinish does, because OnEnable may send them straight away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Convert = System.Convert;
using LitJson;

/// <summary>
/// ストーリー終了後のフィニッシュコントローラー
/// </summary>
public class StoryFinishController : MonoBehaviour {

	public Text EpisodeTitleText;
	public Text EpisodeNameText;

	public Text AddPointText;

	//作品のエピソードID
	public string ThisEpisodeId { get; set; }
	//作品の画像ID
	public string ThisStillFileName { get; set; }
	//カウント数
	int Cnt = 0;

	//初回クリと獲得ポイント
	const int FIRST_CLEAR_POINT = 5;

	Api.TEpisodeAPI tEpisodeAPI;

	//読んだエピソード: a character story's own (CharaEpisodeController.episode) in its scene, else the main story's
	MapCell Episode {
		get { return CharaEpisodeController.HasInstance ? CharaEpisodeController.episode : StoryController.episode; }
	}

	void Awake() {
		// The API component is added in Awake so that it already exists when OnEnable runs, which
		// on first activation is right after Awake and may call RequestReaded.
		tEpisodeAPI = gameObject.AddComponent<Api.TEpisodeAPI>();
	}

	void Start() {
		Debug.Log("選択肢 : " + PlayerPrefs.GetInt("selected"));
		EpisodeTitleText.text = Episode.episode_name;
		EpisodeNameText.text = Episode.episode_title;
	}

	int AddMasterPoint;

	void OnEnable() {
		Debug.Log("ストーリーフィニッシュイネーブル");
		//全モードのストーリーで共有しているBDコントローラーを、すべてクリア
		SingletonMonoBehaviour<StoryController>.Instance.ClearAllDict();

		Debug.Log("イズリード" + Episode.is_read);

		//既読API
		if (Episode.is_read.Equals("0")) {
			Debug.Log("イズリード" + Episode.is_read);
			// Only the value "0" reaches the server. Any other value, including the "1" that
			// TopSceneController sets for the digest story, goes straight to the animation.
			RequestReaded();
		}
		else {
			StartStoryFinishAnime();
		}
	}

	IEnumerator WaitPointUpAnimation() {
		while (SingletonMonoBehaviour<PopupManager>.Instance.IsPlayngPointUpEffect) yield return null;

		StartStoryFinishAnime();
	}

	public void RequestReaded() {
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowClearLoading();
		// On failure the animation trigger is not fired, so the count-up and key deletion that
		// follow it do not happen either. The clear loading overlay is hidden in both cases.
		tEpisodeAPI.Readed(ThisEpisodeId, ThisStillFileName, (isSuccess) => {
			if (isSuccess) {
				StartStoryFinishAnime();
			}
			else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
			SingletonMonoBehaviour<LoadingManager>.Instance.HideClearLoading();
		});
	}


	//クリア演出始める
	void StartStoryFinishAnime() {
		GetComponent<Animator>().SetTrigger("StartStoryFinishAnime");
	}

	public void StoryFinishAnimeEnd() {
		StartCoroutine(PointAnimation());
	}

	IEnumerator PointAnimation() {
		// AddMasterPoint takes priority and counts at 0.1 s per step. Otherwise the chosen
		// option's reward is used. Example: selected 1 with select1_reward "30" shows +1 through
		// +30 at 0.025 s each, about 0.75 s. The reward strings must parse as integers.
		if (AddMasterPoint > 0) {
			for (int i = 0; i < AddMasterPoint; i++) {
				AddPointText.text = "+" + (i + 1).ToString();
				yield return new WaitForSeconds(0.1f);
			}
		}
		else if (PlayerPrefs.GetInt("selected") == 1) {


			for (int i = 0; i < int.Parse(Episode.select1_reward); i++) {
				AddPointText.text = "+" + (i + 1).ToString();
				yield return new WaitForSeconds(0.025f);
			}
		}
		else if (PlayerPrefs.GetInt("selected") == 2) {
			for (int i = 0; i < int.Parse(Episode.select2_reward); i++) {
				AddPointText.text = "+" + (i + 1).ToString();
				yield return new WaitForSeconds(0.025f);
			}
		}

		// The keys are deleted only after the count-up, because the branches above read
		// "selected". When no branch matches (a missing key reads as 0), deletion happens at once.
		ResetSaveData();
	}


	//キーを削除する
	void ResetSaveData() {
		PlayerPrefs.DeleteKey("story_cnt");			//どこまで読んだか
		PlayerPrefs.DeleteKey("selected");			//選択した選択肢
		PlayerPrefs.DeleteKey("save_episode_id");	//セーブしたepisodeID
	}

	void FinishStory() {
		MypageSceneController.FinishPrologue = true;
		// Hands the episode ID to the character story scene through a static field before the
		// level change.
		CharaStoryController.EpisodeIdFromStory = ThisEpisodeId;

		StoryController.episode = null;
		//心の中の君へをタップした後にシーン移動したかどうかを判定
		if (!PlayerPrefs.HasKey("DIGEST")) {
			// The first finish without a DIGEST key sets the key and goes to Top, where
			// TopSceneController may play the intro movie. Every later finish goes to Map.
			PlayerPrefs.SetInt("DIGEST", 1);
			SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Top");
		}
		else {
			SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Map");
		}

	}

	//To be continuedの演出終了後
	IEnumerator ToBeContinued() {

		SingletonMonoBehaviour<StoryController>.Instance.FadeOut.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		SingletonMonoBehaviour<StoryController>.Instance.TobeContinued.SetActive(true);

		float count = 1.0f;

		do {
			SingletonMonoBehaviour<StoryController>.Instance.ContImage.GetComponent<Image>().color = new Color(0, 0, 0, count);
			// The alpha steps 1.0, 0.9, 0.8 and so on, about ten 0.1 s waits. Float rounding can
			// add one step before count drops to zero or below.
			count -= 0.1f;
			yield return new WaitForSeconds(0.1f);
		} while (count > 0.0f);

		yield return new WaitForSeconds(0.5f);

		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Map");
	}


	public void OnClickLoadMap() {
		FinishStory();
	}
}
