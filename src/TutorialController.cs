/*
 * Drives a step-by-step tutorial whose steps are the GameObjects in Tutorials, indexed by
 * DataManeger.TutorialID. On scene start, Start reads the stored ID, moves some IDs forward, and
 * either shows the matching step or loads the Map scene. Button handlers update the ID, hide the
 * previous step and show the new one; index 23 acts as an overlay that several handlers hide or
 * show. Other handlers open gifts, run a ten-pull gacha, show character profiles, and save the
 * chosen character or the tutorial's end through server calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {

	/// <summary>
	/// Indexed directly up to 23 and by TutorialID, so it needs an entry for every index used.
	/// </summary>
	public GameObject[] Tutorials;
	public GameObject Popup09;
	public ProfilePopup profilePopup;

	/// <summary>
	/// These arrays run in parallel by character id: TappedChractorDetail reads each one at the
	/// same index, so every array needs an entry for every selectable id.
	/// </summary>
	public Sprite[] Charactors;
	public Sprite[] CharactorTitles;
	public string[] Names;
	public string[] SchoolYears;
	public string[] Heights;
	public string[] Weights;
	public string[] Bloods;
	public string[] Constellations;
	public string[] BirthDays;
	public string[] Likes;
	public string[] Bads;
	public string[] Familys;
	public string[] Skills;
	public string[] Remarks;
	public string[] VoiceActor;

	/// <summary>
	/// Set when a profile is opened, and sent to the server by TappedComfirm and TappedFinish.
	/// </summary>
	public int SelectedCharactor = 0;

	public Image CharaDetailCharaImage;

	/// <summary>
	/// The API components are added on first use and then kept in these fields.
	/// </summary>
	Api.TMypageAPI tMypageAPI;
	Api.TUserAPI UserAPI;

    // Onload
    void Awake ()
    {
        // チュートリアルを実行しているかを判定
		if(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish().Equals("1")){
            // Once the tutorial is reported finished and the BEGINNER_FIRST key exists, the
            // controller destroys its own GameObject.
            if (PlayerPrefs.HasKey("BEGINNER_FIRST")) {
                Destroy(this.gameObject, 0.0f);
                return;
            }
		}
	}
	
	public void TappedStory(){
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Map");
	}

	public void BeginnerMission(){
		Tutorials[22].SetActive(true);
	}

	public void TappedFinish(){

		// A non-null UserAPI means a finish request was already sent, so repeated taps do nothing.
		if(UserAPI == null){
			UserAPI = this.gameObject.AddComponent<Api.TUserAPI>();

			UserAPI.TutoFinish(SelectedCharactor.ToString(), "1", (isSuccess) => {

				if(isSuccess){
					SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Top");
				}
				
			});
		}
	}

	public void TappedReceiveAllGift(){
		FindObjectOfType<GiftPopup>().ReceiveAll();
	}

	public void TappedGift(){
		Tutorials[23].SetActive(true);
		// Shows overlay 23, hides the current step, then opens the gift box.
		Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(false);
		FindObjectOfType<FooterButtonController>().OnClickShowGiftBox();
	}

	public void TappedGacha(){
		Debug.Log("TappedGacha");
		foreach(Transform obj in FindObjectOfType<GachaSceneController>().Grid.gameObject.transform){
			Debug.Log("TappedGacha :: "+ obj.gameObject.GetComponent<GachaSelectViewController>().gacha_id);
			// Only the gacha with id "1" is used. Coin is set to 100 before Gacha10, then the
			// current step is hidden and SetTutorialID is called.
			if(obj.gameObject.GetComponent<GachaSelectViewController>().gacha_id.Equals("1")){
				SingletonMonoBehaviour<Me>.Instance.setCoin("100");
				obj.gameObject.GetComponent<GachaSelectViewController>().Gacha10();
				Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(false);
				SingletonMonoBehaviour<DataManeger>.Instance.SetTutorialID();
				break;
			}
		}
	}

	// 確認ボタンをタップ
	public void TappedComfirm(){

		SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect(
			"確認", 
			"カレでよろしいですか？\n"+
			"推しカレは後からも変更可能です\n"+ 
			"※プレゼントの制服アバターは変更出来ません。", 
			"キャンセル", 
			"決定", 
			(isSuccess) => {

				if(isSuccess){

					// The component is reused, so confirming again sends another request on the
					// same instance.
					if(tMypageAPI == null){
						tMypageAPI = this.gameObject.AddComponent<Api.TMypageAPI>();
					}

						tMypageAPI.RequestMyPageSetting(SelectedCharactor.ToString(), (isSuccess2, _users) => {
							
							if(isSuccess2){
								SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage = _users[0];
								Debug.Log("ひとり設定成功"+SingletonMonoBehaviour<DataManeger>.Instance.t_user_mypage);

								// Sets the ID to 11; once the star transition has faded out, step
								// 9 is hidden and the step at the current ID (11) is shown.
								SingletonMonoBehaviour<DataManeger>.Instance.SetTutorialID(11);
								SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut((isFedeOuted) => {
									Tutorials[9].SetActive(false);
									Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(true);
								} );
							}
						});

				}

			}
		);

	}

	public void CloseChractorDetail(){
	
		SingletonMonoBehaviour<CommonPopupManager>.Instance.CloseLerpAlphaScale(this.profilePopup.gameObject, ()=>{
			this.profilePopup.gameObject.SetActive(false);
		});
	}

	public void TappedChractorDetail(int charactorId){

		SelectedCharactor = charactorId;

		CharaProfile _charaProfile = new CharaProfile();
		_charaProfile.charaId = SelectedCharactor;
		_charaProfile.name = Names[SelectedCharactor];
		_charaProfile.schoolYear = SchoolYears[SelectedCharactor];
		_charaProfile.height = Heights[SelectedCharactor];
		_charaProfile.weight = Weights[SelectedCharactor];
		_charaProfile.blood = Bloods[SelectedCharactor];
		_charaProfile.constellation = Constellations[SelectedCharactor];
		_charaProfile.birthday = BirthDays[SelectedCharactor];
		_charaProfile.like = Likes[SelectedCharactor];
		_charaProfile.bad = Bads[SelectedCharactor];
		_charaProfile.family = Familys[SelectedCharactor];
		_charaProfile.skill = Skills[SelectedCharactor];
		// Remarks store line breaks as a backslash followed by n; they become real newlines here.
		_charaProfile.remark = Remarks[SelectedCharactor].Replace("\\n","\n");
		_charaProfile.voice_avtor = VoiceActor[SelectedCharactor];

		profilePopup.SetData (_charaProfile);

		SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(this.profilePopup.gameObject, ()=>{
			this.profilePopup.gameObject.SetActive(true);
		});
	}

	public void Tapped09(){
		Popup09.SetActive(false);
	}

	public void TappedNext(){

		// SetTutorialID() updates the ID first, and every check below uses the new value.
		SingletonMonoBehaviour<DataManeger>.Instance.SetTutorialID();
		Debug.Log("DataManeger.Instance.TutorialID  :: "+ SingletonMonoBehaviour<DataManeger>.Instance.TutorialID);

		// ミッションで小説を開くチュートリアル
		if(SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(7) && FindObjectOfType<StoryScrollViewController>() != null){
			foreach(Transform obj in FindObjectOfType<StoryScrollViewController>().gameObject.transform){
				if(obj.gameObject.GetComponent<StoryScrollContetController>().storyId == 2){
					obj.gameObject.GetComponent<StoryScrollContetController>().TutoSelectStory();
					return;
				}
			}
		}

		// プロフィールで小説を選択するチュートリアル
		if(SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(6) && FindObjectOfType<StoryScrollViewController>() != null){
			foreach(Transform obj in FindObjectOfType<StoryScrollViewController>().gameObject.transform){
				if(obj.gameObject.GetComponent<StoryScrollContetController>().storyId == 1){
					obj.gameObject.GetComponent<StoryScrollContetController>().TutoSelectStory();
					return;
				}
			}
		}

		Tutorials[23].SetActive(false);
		// This guard stops ID 0 from hiding index -1. Example: if the ID is now 5, step 4 is
		// hidden and step 5 is shown.
		if (SingletonMonoBehaviour<DataManeger>.Instance.TutorialID >= 1) {
			Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID - 1].SetActive(false);
		}
		Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(true);
	}

	/// <summary>
	/// Hides overlay 23 and shows the current step again.
	/// </summary>
	public void TappedSpace(){
		Tutorials[23].SetActive(false);
		Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(true);
	}

	// Use this for initialization
	void Start () {

		Debug.Log("START DataManeger.Instance.TutorialID  :: "+ SingletonMonoBehaviour<DataManeger>.Instance.TutorialID);

		// Checks run in order on the live ID, so a change made by one could match a later check;
		// 18 becomes 19, 12 becomes 13 and 2 becomes 3, and none of these values is tested further
		// down.
		if(SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(18)){
			SingletonMonoBehaviour<DataManeger>.Instance.SetTutorialID(19);
			Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(true);
		}

		if(SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(17)){
			// ID 17 shows step 19 without changing the ID.
			Tutorials[19].SetActive(true);
		}

		if(SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(15)){
			Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(true);
		}

		if(SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(12)){
			Tutorials[23].SetActive(true);
			SingletonMonoBehaviour<DataManeger>.Instance.SetTutorialID(13);
			Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(true);
		}

		if(SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(0)){
			// Needs an active object named Characters; GameObject.Find returns null otherwise.
			GameObject.Find("Characters").SetActive(false);
			Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(true);
		}
	
		// IDs 2, 6, 7, 9 and 10 are shown only in the Map scene; in any other scene Map is loaded
		// instead. In Map, ID 2 first becomes 3.
		if(SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(2)){
			
			Scene scene = SceneManager.GetActiveScene();

			if(scene.name.Equals("Map")){
				SingletonMonoBehaviour<DataManeger>.Instance.SetTutorialID(3);
				Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(true);
			}else{
				SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Map");
			}
		}

		if(SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(6)){

			Scene scene = SceneManager.GetActiveScene();

			if(scene.name.Equals("Map")){
				Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(true);
			}else{
				SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Map");
			}
		}

		if(SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(7) ||
			SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(9) ||
			SingletonMonoBehaviour<DataManeger>.Instance.TutorialID.Equals(10))
		{
			
			Scene scene = SceneManager.GetActiveScene();
			
			if(scene.name.Equals("Map")){
				Tutorials[SingletonMonoBehaviour<DataManeger>.Instance.TutorialID].SetActive(true);
			}else{
				SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("Map");
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
