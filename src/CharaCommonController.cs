/*
 * Runs the shared tab bar and character-switching arrows for the story, album and profile screens,
 * and completes the first-character choice at the end of the tutorial's first turn. Start chooses
 * which button sets to show from the tutorial flag and the prologue flag. Update polls
 * Me.Instance's selected character id every frame and, when it changes, rewires the left/right
 * arrows and sets album/profile interactability. The arrows call SetPreCharaIdToMe, which writes
 * the new id back to Me.Instance, so the next Update picks up the change. The On* flags set by
 * buttonPattern decide which animator and loading delay a switch uses.
 */
using UnityEngine;
using System.Collections;
using Api;
using UnityEngine.UI;

/* CharaStoreyController
 * CharaAlbumController
 * CharaProfileController
 * で共有する
 * e.g.チュートリアル終了後の初期キャラ決定
 */
public class CharaCommonController : MonoBehaviour
{

	/// <summary>
	/// buttonPattern with 0, 1 or 2 leaves exactly one of these true; SetPreCharaIdToMe and Update
	/// read them to pick the animator to trigger and to decide whether to leave the profile tab.
	/// </summary>
	public bool OnStory, OnAlbum, OnProfile;

	/// <summary>
	/// Last id read from Me.Instance; Update compares it each frame so the arrow wiring is rebuilt
	/// only when the id actually changes.
	/// </summary>
	public string PreCharaId;

	public GameObject FirstCharaSelectBtn;
	public GameObject ButtonMenu;

	public GameObject StoryButton, AlbumButton, ProfileButton;
	public Sprite StoryOn, StoryOff;
	public Sprite AlbumOn, AlbumOff;
	public Sprite ProfileOn, ProfileOff;

	public ScrollSnapSelector2 ScrollSnap;
	public Animator CharaStoryAnimator;
	public Animator CharaAlbumAnimator;
	public Animator CharaProfileAnimator;

	public GameObject CharaButtons;
	public GameObject CharaButtonsTuto;

	public Button LeftButton;
	public Button RightButton;
	public Button LeftButtonTuto;
	public Button RightButtonTuto;

	/// <summary>
	/// Set when Start finds the tutorial unfinished; it routes arrow wiring to the tutorial
	/// buttons, which cycle through ids 1 to 5 only.
	/// </summary>
	private bool isTuto;

	//api
	private TUserAPI tUser;
	private CharaAPI CharaAPI;
	private UserStatusAPI UserStatusAPI;

	/// <summary>
	/// The API components are added here so they exist before Start or any click handler uses them;
	/// UserStatusAPI is instead added on demand by addEpisodeTalkForId.
	/// </summary>
	void Awake(){
		tUser = gameObject.AddComponent<TUserAPI>();
		CharaAPI = gameObject.AddComponent<CharaAPI>();
	}

	// Use this for initialization
	void Start()
	{
		// "0" means unfinished. With FinishPrologue set, the first-character picker and tutorial
		// arrows are shown and the tab menu is hidden; otherwise both arrow sets stay hidden.
		if (Me.Instance.getIsTutoFinish ().Equals ("0")) {//チュートリアル1ターン目の終了時
			isTuto = true;
			if (MypageSceneController.FinishPrologue) {//Flagが立っていれば
				MypagePopupController.instance.ShowFirstCharaSelect ();
				FirstCharaSelectBtn.SetActive (true);
				//これを見えなくさせるために、Me.Instance.setIsTutoFinish ("1");が必要
				ButtonMenu.SetActive (false);
				CharaButtons.SetActive (false);
				CharaButtonsTuto.SetActive (true);
			} else {//初期值として
				// Trace: the next Update sees "6" and calls extraBtnSetting(true), then
				// charaChangeBtnSetting("6"), which goes to the tutorial path where "6" matches no
				// branch, so neither arrow set gets listeners.
				Me.Instance.setPreCharaId ("6");
				isTuto = true;
				FirstCharaSelectBtn.SetActive (false);
				ButtonMenu.SetActive (true);
				CharaButtons.SetActive (false);
				CharaButtonsTuto.SetActive (false);
			}
		} else {//チュートリアル終了後の一回目の入室
			FirstCharaSelectBtn.SetActive (false);
			ButtonMenu.SetActive (true);
			CharaButtons.SetActive (true);
			CharaButtonsTuto.SetActive (false);
		}
	}

	/// <summary>
	/// Each activation returns to the story tab.
	/// </summary>
	void OnEnable()
	{
		buttonPattern (0);
	}

	/// <summary>
	/// 0 is story, 1 album, 2 profile; the selected tab gets its On sprite and its Button component
	/// is disabled so it cannot be clicked again, while other values change nothing.
	/// </summary>
	public void buttonPattern(int pattern){
		Image StoryImage = StoryButton.GetComponent<Image> (),
			  AlbumImage = AlbumButton.GetComponent<Image> (),
			  ProfileImage = ProfileButton.GetComponent<Image> ();
		Button StoryButtonF = StoryButton.GetComponent<Button> (),
			   AlbumButtonF = AlbumButton.GetComponent<Button> (),
			   ProfileButtonF = ProfileButton.GetComponent<Button> ();
		switch (pattern) {
		case 0:
			OnStory = true;
			OnAlbum = false;
			OnProfile = false;
			StoryImage.sprite = StoryOn;
			AlbumImage.sprite = AlbumOff;
			ProfileImage.sprite = ProfileOff;

			StoryButtonF.enabled = false;
			AlbumButtonF.enabled = true;
			ProfileButtonF.enabled = true;

			break;
		case 1:
			OnStory = false;
			OnAlbum = true;
			OnProfile = false;
			StoryImage.sprite = StoryOff;
			AlbumImage.sprite = AlbumOn;
			ProfileImage.sprite = ProfileOff;

			StoryButtonF.enabled = true;
			AlbumButtonF.enabled = false;
			ProfileButtonF.enabled = true;

			break;
		case 2:
			OnStory = false;
			OnAlbum = false;
			OnProfile = true;
			StoryImage.sprite = StoryOff;
			AlbumImage.sprite = AlbumOff;
			ProfileImage.sprite = ProfileOn;

			StoryButtonF.enabled = true;
			AlbumButtonF.enabled = true;
			ProfileButtonF.enabled = false;

			break;
		}

	}

	// Update is called once per frame
	void Update()
	{
		// Ids other than "1" to "6" only update the cached value and leave the arrows and tabs as
		// they were.
		if (this.PreCharaId != Me.Instance.getPreCharaId()) {
			this.PreCharaId = Me.Instance.getPreCharaId();
			if (this.PreCharaId.Equals ("1")) {
				extraBtnSetting (false);
				charaChangeBtnSetting ("1");
			} else if (this.PreCharaId.Equals ("2")) {
				extraBtnSetting (false);
				charaChangeBtnSetting ("2");
			} else if (this.PreCharaId.Equals ("3")) {
				extraBtnSetting (false);
				charaChangeBtnSetting ("3");
			} else if (this.PreCharaId.Equals ("4")) {
				extraBtnSetting (false);
				charaChangeBtnSetting ("4");
			} else if (this.PreCharaId.Equals ("5")) {
				extraBtnSetting (false);
				charaChangeBtnSetting ("5");
			} else if (this.PreCharaId.Equals ("6")) {
				// Id 6 always makes the profile button non-interactable, so an open profile tab is
				// switched to story before that happens.
				if (OnProfile) {
					FooterController.instance.activeCharaStory ();
					buttonPattern(0);
				}
				extraBtnSetting (true);
				charaChangeBtnSetting ("6");
			}
		}
	}
		

	/// <summary>
	/// Uses interactable, separate from the enabled flag that buttonPattern sets. For id 6 the
	/// album opens only after the tutorial is finished and the profile is always locked; other ids
	/// open both.
	/// </summary>
	private void extraBtnSetting(bool isExtra){
		if (isExtra) {
			if (Me.Instance.isFinishTutorial ()) {
				AlbumButton.GetComponent<Button> ().interactable = true;
				ProfileButton.GetComponent<Button> ().interactable = false;
			} else {
				AlbumButton.GetComponent<Button> ().interactable = false;
				ProfileButton.GetComponent<Button> ().interactable = false;
			}

		} else {
			AlbumButton.GetComponent<Button> ().interactable = true;
			ProfileButton.GetComponent<Button> ().interactable = true;
		}
	}

	/// <summary>
	/// Listeners are cleared first so repeated calls do not stack callbacks. Normal ring: left
	/// steps down and right steps up, wrapping between 1 and 6; from "1", left gives "6" and right
	/// gives "2". In the tutorial the normal arrows are cleared and left empty.
	/// </summary>
	private void charaChangeBtnSetting(string charaId){
		LeftButton.onClick.RemoveAllListeners ();
		RightButton.onClick.RemoveAllListeners ();
		if (isTuto) {
			charaChangeBtnSettingTuto (charaId);
		} else {
			if (charaId.Equals ("1")) {
				LeftButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("6");
				});
				RightButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("2");
				});
			} else if (charaId.Equals ("2")) {
				LeftButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("1");
				});
				RightButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("3");
				});
			} else if (charaId.Equals ("3")) {
				LeftButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("2");
				});
				RightButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("4");
				});
			} else if (charaId.Equals ("4")) {
				LeftButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("3");
				});
				RightButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("5");
				});
			} else if (charaId.Equals ("5")) {
				LeftButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("4");
				});
				RightButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("6");
				});
			} else if (charaId.Equals ("6")) {
				LeftButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("5");
				});
				RightButton.onClick.AddListener (() => {
					SetPreCharaIdToMe ("1");
				});
			}
		}
	}

	/// <summary>
	/// Tutorial ring covers 1 to 5 and wraps between 1 and 5; from "5", right gives "1" and left
	/// gives "4".
	/// </summary>
	private void charaChangeBtnSettingTuto(string charaId){
		LeftButtonTuto.onClick.RemoveAllListeners ();
		RightButtonTuto.onClick.RemoveAllListeners ();

		if (charaId.Equals ("1")) {
			LeftButtonTuto.onClick.AddListener (() => {
				SetPreCharaIdToMe ("5");
			});
			RightButtonTuto.onClick.AddListener (() => {
				SetPreCharaIdToMe ("2");
			});
		} else if (charaId.Equals ("2")) {
			LeftButtonTuto.onClick.AddListener (() => {
				SetPreCharaIdToMe ("1");
			});
			RightButtonTuto.onClick.AddListener (() => {
				SetPreCharaIdToMe ("3");
			});
		} else if (charaId.Equals ("3")) {
			LeftButtonTuto.onClick.AddListener (() => {
				SetPreCharaIdToMe ("2");
			});
			RightButtonTuto.onClick.AddListener (() => {
				SetPreCharaIdToMe ("4");
			});
		} else if (charaId.Equals ("4")) {
			LeftButtonTuto.onClick.AddListener (() => {
				SetPreCharaIdToMe ("3");
			});
			RightButtonTuto.onClick.AddListener (() => {
				SetPreCharaIdToMe ("5");
			});
		} else if (charaId.Equals ("5")) {
			LeftButtonTuto.onClick.AddListener (() => {
				SetPreCharaIdToMe ("4");
			});
			RightButtonTuto.onClick.AddListener (() => {
				SetPreCharaIdToMe ("1");
			});
		}
	}

	/// <summary>
	/// Only writes to Me.Instance; the arrows are rewired by the next Update that notices the
	/// change. Story and album also reset the scroll snap, and album uses a 0.25 s loading overlay
	/// where the others use 0.5 s.
	/// </summary>
	private void SetPreCharaIdToMe(string preCharaId){
		Debug.Log ("SetPreCharaIdToMe");
		Me.Instance.setPreCharaId (preCharaId);
		if (OnStory) {
			StartCoroutine (WaitCharaChangeLoad (0.5f));
			ScrollSnap.InitScrollPosition ();
			CharaStoryAnimator.SetTrigger ("CharaChange");
		}
		if (OnAlbum) {
			StartCoroutine (WaitCharaChangeLoad (0.25f));
			ScrollSnap.InitScrollPosition ();
			CharaAlbumAnimator.SetTrigger ("CharaChange");
		}
		if (OnProfile) {
			StartCoroutine (WaitCharaChangeLoad (0.5f));
			CharaProfileAnimator.SetTrigger ("CharaChange");
		}
		AppUtil.ReleaseMemory ();
	}

	/// <summary>
	/// Shows the small loading overlay for the given number of seconds; as a coroutine on this
	/// object, it stops if the GameObject is deactivated before the wait ends.
	/// </summary>
	private IEnumerator WaitCharaChangeLoad(float time){
		LoadingManager.Instance.ShowMiniLoading ();
		yield return new WaitForSeconds (time);
		LoadingManager.Instance.HideMiniLoading ();
	}

	/// <summary>
	/// Steps run in order and each runs only if the previous one succeeded: TutoFinish with the
	/// current id and "1", then CharaUpdate, then episode talk 1. Any failure shows the network
	/// error dialog, and the loading overlay is hidden only on full success.
	/// </summary>
	public void OnClickFirstCharaSelectBtn(){
		LoadingManager.Instance.ShowMiniLoading ();
		Debug.Log ("Me.Instance.getPreCharaId (): " + Me.Instance.getPreCharaId());
		tUser.TutoFinish (Me.Instance.getPreCharaId(), "1", (bool isUserUpdateSuccess) =>{
			if(isUserUpdateSuccess){
				CharaAPI.CharaUpdate((bool isSuccess) => {
					if(isSuccess){
						// Cleared before leaving for Mypage after the first-character choice.
						CharaStoryController.EpisodeIdFromStory = null;
						addEpisodeTalkForId (1);
					}else{ 
						PopupManager.Instance.ShowNetWorkErrDialog ();
					}
				});
			}else{
				PopupManager.Instance.ShowNetWorkErrDialog ();
			}
		});
	}

	/// <summary>
	/// Adds a new UserStatusAPI component on each call. On success it hides the loading overlay and
	/// fades to the Mypage scene.
	/// </summary>
	private void addEpisodeTalkForId(int episodeTalkId){
		UserStatusAPI = gameObject.AddComponent<UserStatusAPI> ();
		UserStatusAPI.addEpisodeTalkForIdToTutorial (1, (bool isSuccess) => {
			if (isSuccess) {
				Debug.Log ("UserStatus Update Success!");
				LoadingManager.Instance.HideMiniLoading ();
				LoadingManager.Instance.LoadLevelFade ("Mypage");
			} else {
				PopupManager.Instance.ShowNetWorkErrDialog ();
			}
		});
	}

	/// <summary>
	/// Tab clicks go through FooterController and do nothing when no instance exists.
	/// </summary>
	public void OnClickCharaAlbumBtn(){
		if (FooterController.instance != null)
			FooterController.instance.activeCharaAlbum ();
	}

	public void OnClickCharaStoryBtn(){
		if (FooterController.instance != null)
			FooterController.instance.activeCharaStory ();
	}

	public void OnClickCharaProfileBtn(){
		if (FooterController.instance != null)
			FooterController.instance.activeCharaProfile ();
	}

}
