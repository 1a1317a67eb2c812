/*
 * Runs the screen shown when a story episode ends. On each enable it clears the story controller's
 * dictionaries. If the episode is unread it sends the read flag, and otherwise it loads Map
 * straight away. An animation event starts the reward count-up, which then clears the saved
 * progress keys. FinishStory passes the episode id on and loads the Gift scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Api;
using UnityEngine.SceneManagement;

public class KareStoryFinishController : MonoBehaviour {

	public Text EpisodeTitleText;
	public Text EpisodeNameText;
	public Text AddPointText;

	/// <summary>
	/// 選択肢の結果台詞数をカウントし、選択した方だけの処理を行うために使用
	/// </summary>
	int Cnt;

	/// <summary>
	/// 初回クリアポイント
	/// </summary>
	const int FIRST_CLEAR_POINT = 5;

	public string ThisEpisodeId{ get; set; }
	public string ThisStillFileName{ get; set; }

	CharaEpisodeSelectAPI tCharaEpisodeAPI;
	int AddMasterPoint = 0;

	void Awake(){
		// Added in Awake, which runs before the first OnEnable, so RequestReaded already has an
		// API component to call.
		tCharaEpisodeAPI = gameObject.AddComponent<CharaEpisodeSelectAPI> ();
	}

	private void Start(){
		Debug.Log ( "選択肢 : " + PlayerPrefs.GetInt ( "selected" ));

		// Start runs once, after the first OnEnable, and reads the shared episode before
		// FinishStory sets it to null.
		EpisodeTitleText.text = KareStoryController.episode.episode_name;
		EpisodeNameText.text = KareStoryController.episode.episode_title;
	}

	void OnEnable(){
		Debug.Log ( "ストーリーフィニッシュイネーブル" );
		SingletonMonoBehaviour<KareStoryController>.Instance.ClearAllDict ();
		Debug.Log ( "イズリード" + KareStoryController.episode.is_read );
		// is_read is compared as a string, so only "0" sends the read request.
		if ( KareStoryController.episode.is_read .Equals ( "0" ) )
		{	
			Debug.Log ( "イズリード" + KareStoryController.episode.is_read );
			RequestReaded ();
		}else {
			SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime ( "Map" );
		}
	}

	IEnumerator WaitPointUpAnimation(){
		while ( SingletonMonoBehaviour<PopupManager>.Instance.IsPlayngPointUpEffect )
		{
			yield return null;
		}
		StartStoryFinishAnime ();
	}

	//読了フラグ
	public void RequestReaded(){
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading ();
		// The callback hides the mini loading indicator after either branch, so it is hidden
		// whether or not the request succeeded.
		tCharaEpisodeAPI.Readed ( ( bool isSuccess ) =>
			{
				if ( isSuccess )
				{
					SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime ( "Map" );
				}else
				{//失敗したので通信メッセージ表示
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
				}
				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
			} );
	}

	void StartStoryFinishAnime ()
	{
		GetComponent<Animator> ()
			.SetTrigger ( "StartStoryFinishAnime" );
	}

	/// <summary>
	/// クレジットリザルトアニメーションの終了時間で呼び出すメソッド
	/// </summary>
	public void StoryFinishAnimeEnd ()
	{
		StartCoroutine ( PointAnimation () );
	}

	IEnumerator PointAnimation ()
	{

		// A positive AddMasterPoint wins over the choice rewards. Otherwise the stored choice, 1
		// or 2, picks the reward string, and a missing "selected" key reads as 0 and skips
		// counting.
		if ( AddMasterPoint > 0 ) {
			for ( int i = 0; i < AddMasterPoint; i++ ) {
				AddPointText.text = "+" + ( i+1 ).ToString ();
				yield return new WaitForSeconds ( 0.1f );
			}
		} else if ( PlayerPrefs.GetInt ( "selected" ) == 1 ) {
			// With reward "3" the text shows +1, +2 and +3, each 0.025s apart. The bound is parsed
			// on every pass, and a non-numeric value throws.
			for ( int i = 0; i < int.Parse ( StoryController.episode.select1_reward ); i++ ) {
				AddPointText.text = "+" + ( i+1 ).ToString ();
				yield return new WaitForSeconds ( 0.025f );
			}
		} else if ( PlayerPrefs.GetInt ( "selected" ) == 2 ) {
			for ( int i = 0; i < int.Parse ( StoryController.episode.select2_reward ); i++ ) {
				AddPointText.text = "+" + ( i+1 ).ToString ();
				yield return new WaitForSeconds ( 0.025f );
			}
		}
		// This is reached after every branch, so the progress keys are cleared even when no points
		// were shown.
		ResetSaveData ();
	}

	void ResetSaveData ()
	{
		PlayerPrefs.DeleteKey ( "story_cnt" );
		PlayerPrefs.DeleteKey ( "selected" );
		PlayerPrefs.DeleteKey ( "save_episode_id" );
	}

	void FinishStory ()
	{
		// The static values are set before the scene change, and the episode id comes from
		// ThisEpisodeId because the shared episode is cleared here.
		MypageSceneController.FinishPrologue = true;
		CharaStoryController.EpisodeIdFromStory = ThisEpisodeId;
		KareStoryController.episode = null;
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime ( "Gift" );
	}

	public void OnClickLoadMap ()
	{
		FinishStory ();
	}
}
