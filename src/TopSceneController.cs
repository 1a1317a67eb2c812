/*
 * Runs the top screen. On start it requests init data, adjusts tutorial progress and copies the
 * user status into shared managers. It then either plays the intro movie or uncovers the screen,
 * starts the main BGM and lets LoadVoice play. The movie path rotates to landscape, waits until
 * Update reports a wide screen, plays the movie, rotates back and opens the profile popup.
 * StartLoadAsseteBundle needs t_asset_bundle from a successful init. It caches each bundle and
 * moves to Mypage once the number of callbacks reaches the total.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using Api;

/// <summary>
/// Top画面を管理するコントローラー
/// ページ表示時のロジック・リスナーの定義とかはここに書き込む
/// </summary>
public class TopSceneController : MonoBehaviour {
	public AudioClip[] clips;
	public string [] dordazo;

	private CachingLoadAssetBundle cachingLoadAssetBundle;
	private TAssetBundle[] t_asset_bundle;
	public GameObject RestorePopup;
	public GameObject BLACK;
	
	public Text Version;
	private bool isVoice;
	private bool iSLandScape;

	private const string MOVIE_FILE_NAME = "dearmagic_fix_l.mp4";


	float total_count;
	float loaded_count;

	void Awake() {
		cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
		// BLACK covers the screen from Awake so nothing shows before the init result decides
		// between the movie and the normal top screen.
		BLACK.SetActive(true);
	}

	void Start () {
		Debug.Log("appバージョン" + Application.version);
		Version.text = "ver." + Application.version;
		TopAPI topAPI = gameObject.AddComponent<TopAPI>();
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
		topAPI.RequestInit((isSuccess, _top) => {
			if (isSuccess) { 
				// While the tutorial is unfinished, a saved step below 14 restarts at 0. At 14 or
				// above the step becomes 15 only if badge_gift is 10 or more, and otherwise it is
				// kept. Example: step 14 with badge_gift 12 becomes 15; step 9 becomes 0.
				if (SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish().Equals("0")) {
					if (SingletonMonoBehaviour<DataManeger>.Instance.TutorialID >= 14) {
						if (_top.user_status.badges.badge_gift >= 10) {
							SingletonMonoBehaviour<DataManeger>.Instance.SetTutorialID(15);
						}
					}
					else {
						SingletonMonoBehaviour<DataManeger>.Instance.SetTutorialID(0);
					}
				}

				Debug.Log(_top.ToString());

				t_asset_bundle = _top.user_status.t_asset_bundle;

				SetTopData(_top);
				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();

				// The movie plays only when DIGEST exists and the first name is still empty. Every
				// other path, including a failed request, uncovers the screen, starts the BGM and
				// sets isVoice.
				if (PlayerPrefs.HasKey("DIGEST")) {
					if (Me.Instance.getFirstName().Equals(string.Empty)) {
						StartCoroutine(PlayMovie());
					}
					else {
						BLACK.SetActive(false);
						SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("main");
						isVoice = true;
					}
				}
				else {
					BLACK.SetActive(false);
					SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("main");
					isVoice = true;
				}
			}
			else {
				BLACK.SetActive(false);
				SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("main");
				isVoice = true;
				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
			}
        });
    }

	void Update() {

		// This runs every frame so PlayMovie can wait for the rotation to take effect. A square
		// screen counts as landscape.
		if (Screen.width < Screen.height) {
			
			iSLandScape = false ;
		}
		else {
			
			iSLandScape = true ;
		}
	}
	/// <summary>
	/// 初回起動時に動画を再生する
	/// 前後は黒くするためにブラックを敷く
	/// </summary>
	/// <returns></returns>
	IEnumerator PlayMovie() {
		SingletonMonoBehaviour<BgmPlayer>.Instance.StopBgm();
		BLACK.SetActive(true);
		Debug.Log("PlayMovie 00 iSLandScape :: " + iSLandScape);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Debug.Log("PlayMovie 001");
		// Waits until the screen size actually reflects landscape before the movie starts.
		while (!iSLandScape) {
			Debug.Log("PlayMovie 01 iSLandScape :: " + iSLandScape);
			yield return null;
		}
	

		Debug.Log("PlayMovie 02 iSLandScape :: " + iSLandScape);
		Debug.Log("PlayMovie 002");

		Debug.Log("PlayMovie 003");
		// The very first play hides the controls so it cannot be skipped and stores
		// has_not_first_access. Later plays can be cancelled by input.
		if (PlayerPrefs.HasKey("has_not_first_access")) {
			Handheld.PlayFullScreenMovie(MOVIE_FILE_NAME, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
		} else {
            Handheld.PlayFullScreenMovie(MOVIE_FILE_NAME, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill); 
            PlayerPrefs.SetString ("has_not_first_access", "1");
        }

		//iPhoneだと動画が終了後に一瞬明るくなる
		//動画の終了時間を見て、真っ暗でいさせればいい
		yield return new WaitForSeconds(4.0f);

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// Portrait is restored while BLACK still covers the screen. BLACK is then removed and the
		// profile popup asks for the user's name.
		Screen.orientation = ScreenOrientation.Portrait;
		BLACK.SetActive(false);
		SingletonMonoBehaviour<CommonPopupManager>.Instance.viewProfileSettingPopup();

		SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("main");




	}

	/// <summary>
	/// お問い合わせをタップしたときの処理
	/// </summary>
	public void Contect(){

		SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("確認", "お問い合わせページを\nブラウザで開きます", "キャンセル", "OK", (isSuccess) => {
					if (isSuccess) {
						SingletonMonoBehaviour<CommonPopupManager>.Instance.tappedContact();
					}
				});
	}

	public void LoadVoice() {
		if (isVoice) {

			// VoiceActor indexes clips, so it must fall within the array. Until the init callback
			// sets isVoice, a call such as the one from TopAnimetionFinished plays nothing.
			VoicePlayer.instance.As.clip = clips[(SoundEffectPlayer.Instance.VoiceActor)];
			VoicePlayer.instance.As.Play();
		}

	}

	

	//キャッシュ化開始
	public void StartLoadAsseteBundle() {
		// Example: with 4 bundles, progress goes 0.25, 0.5, 0.75, 1.0, and Go2MyPage runs on the
		// fourth callback. With zero bundles no callback fires and no scene change starts here.
		total_count = t_asset_bundle.Length;
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowProgress();
		SingletonMonoBehaviour<LoadingManager>.Instance.SetProgress(0, "0%");
		for (int i = 0; i < t_asset_bundle.Length; i++)

        {
			//AssetName =URLとVersionがこの中にそれぞれ入っていたときにオブジェクト化
			string url = "https://game-assets.example/" + t_asset_bundle[i].path;

			//キャッシング格納
			cachingLoadAssetBundle.LoadAssetBundle(url, t_asset_bundle[i].file_name,
			                                       int.Parse(t_asset_bundle[i].version),
			                                       (isSuccess, bundle) => {
													   // Each callback counts, whether or not its load
													   // succeeded. Each version string must parse as an
													   // integer.
													   loaded_count++;
													   SingletonMonoBehaviour<LoadingManager>.Instance.SetProgress(loaded_count / total_count, "0%");
													   if (loaded_count == total_count) {
							Go2MyPage();
						}
					});
		}
	}

	/// <summary>
	/// キャッシングが終わったらマイページに遷移させる
	/// </summary>
	public void Go2MyPage() {
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Mypage");
	}


	/// <summary>
	/// ダイジェストストーリー遷移
	/// </summary>
	void StartDidestStory() {
		// Only without a DIGEST key does this build an episode-1 MapCell and open the Story scene.
		// is_read is set to "1", so StoryFinishController skips the read API for it.
		if (!PlayerPrefs.HasKey("DIGEST")) {
			//ストーリーシーンに遷移
			MapCell mapcell = new MapCell();
			mapcell.can_read = "1";
			mapcell.chapter = "1";
			mapcell.chapter_list = "1";
			mapcell.episode_id = "1";
			mapcell.episode_name = "ダイジェストストーリー";
			mapcell.episode_title = "ブロークン";
			mapcell.is_read = "1";
			StoryController.episode = mapcell;

			SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Story");
			return;
		}
	}

	/// <summary>
	/// TOPのデータをセットする
	/// </summary>
	/// <param name="top">Top.</param>
	private void SetTopData(Top top) {
		/// ステータスをセット
		SingletonMonoBehaviour<UserStatusManager>.Instance.SetUserStatus(top.user_status);
		// The response's t_user_mypage must have at least one entry, since element 0 is read.
		SingletonMonoBehaviour<UserStatusManager>.Instance.isSetData = true;

		// データマネージャーを更新 バッジ情報
		SingletonMonoBehaviour<DataManeger>.Instance.badge = top.user_status.badges;
        // キャラクターデータ
		SingletonMonoBehaviour<DataManeger>.Instance.charaData = top.user_status.chara_data;
        // ユーザーステータス情報
        SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage = top.user_status.t_user_mypage[0];
        // アセット情報
        SingletonMonoBehaviour<DataManeger>.Instance.t_assete_bunlde = top.user_status.t_asset_bundle;
		//プッシュストーリー
		SingletonMonoBehaviour<DataManeger>.Instance.push_story_talk_data = top.user_status.push_story_talk_data;
		//誕生日
		if (SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish().Equals("1")) {
			// The birthday flag is copied only once the tutorial flag reads "1".
			SingletonMonoBehaviour<DataManeger>.Instance.is_bd_sakuya_2017 = top.user_status.is_bd_sakuya_2017;
			Debug.Log("誕生日" + SingletonMonoBehaviour<DataManeger>.Instance.is_bd_sakuya_2017);
		}
	}

	/// <summary>
	/// 復元をクリックしたときのテキスト
	/// </summary>
	public void OnClickRestoreBtn() {
		// Uses PopupManager's fade with the same show arguments as StoryPopupController: alpha 0
		// to 1 and scale 1.4 to 1.0 over 0.2 s.
		StartCoroutine(SingletonMonoBehaviour<PopupManager>.Instance.DoLerpAlphaScale(RestorePopup.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1.0f, 0.2f, () => {
		}));
	}

	/// <summary>
	/// 復元をクリックしてポップアップが表示されている状態で、閉じる時の処理
	/// </summary>
	public void OnClickRestoreCloseBtn() {
		StartCoroutine(SingletonMonoBehaviour<PopupManager>.Instance.DoLerpAlphaScale(RestorePopup.GetComponent<CanvasGroup>(), 1, 0, 1.0f, 1.4f, 0.2f, () => {
			// The popup is deactivated in the callback, after the fade back to scale 1.4 and alpha
			// 0.
			RestorePopup.SetActive(false);
		}));
	}
}
