/*
 * Drives the collection screen for one selected character: a grid (Content) leads to a character
 * detail panel, and the still, voice, card, chat and story-card panels open from that detail
 * panel. Panel swaps run either inside LoadingManager's star transition callback or through
 * CommonPopupManager's fade-scale popups, and TappedBack unwinds them one level per tap.
 * SelectedCharactor and chraProfile are the shared state, and other components read
 * SelectedCharactor through FindObjectOfType to request data for the right character. Start also
 * places seven chibi models and can jump straight back to a card after a card story.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Api;
using UnityEngine.UI;

public class CollectionSceneController : MonoBehaviour {
	public GameObject PopupBg;
	public GameObject Content;
	public GameObject CharaDetail;
	public GameObject StillList;
	public GameObject StillDetail;
	public GameObject VoiceList;
	public GameObject CardList;
	public GameObject CardDetail;
	public GameObject ChatList;
	public GameObject StoryCardDetail;

	/// <summary>
	/// Indexed by character id, including id 0, so each array needs an entry for every id passed to
	/// TappedChractorDetail.
	/// </summary>
	public Sprite[] Charactors;
	public Sprite[] CharactorTitles;

	public Image CharaDetailCharaImage;
	public Image VoiceCharaImage;
	public Image CharaDetailCharaName;
	public Image StillListCharaName;
	public Text VoiceListCharaName;
	public Image CardListCharaName;
	public Text ChatListCharaName;

	/// <summary>
	/// Profile text arrays share the character id index with Charactors. They are only read for ids
	/// other than 0, but each must still reach the largest id.
	/// </summary>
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

	public ProfilePopup profilePopup;

	public GameObject ProfileButton;
	public Animator ChangeAnime;
	/// <summary>
	/// Id of the character whose detail is open. Both TappedChractorDetail methods set it, and
	/// other components read it to choose whose albums, cards or voices to request.
	/// </summary>
	public int SelectedCharactor;
	/// <summary>
	/// Reused profile object. Start creates it, and each detail tap refills it before handing it to
	/// profilePopup.
	/// </summary>
	public CharaProfile chraProfile;

	public GameObject Talk;


	public GameObject CharactorChange;
	/// <summary>
	/// Added lazily in Start, and only when returning from a card story.
	/// </summary>
	CollectionAPI collectionAPI;

	/// <summary>
	/// Slots that each receive one instantiated chibi model in Start, for ids 1 to 7 in this order.
	/// </summary>
	public GameObject Kaito;
	public GameObject Sakuya;
	public GameObject Mika;
	public GameObject Niki;
	public GameObject Arata;
	public GameObject Rin;
	public GameObject Yuu;

	/// <summary>
	/// Animates Talk's CanvasGroup through CommonPopupManager. The empty callback means nothing
	/// else changes after the tween.
	/// </summary>
	public void ShowTalk(){
		SingletonMonoBehaviour<CommonPopupManager>.Instance.LerpAlphaScale(Talk.GetComponent<CanvasGroup>(), 1.0f, 1.0f, 1.4f, 1.0f, 0.15f, delegate () {
		});
	}
	
	/// <summary>
	/// Talk is deactivated only in the completion callback, so it stays visible while the fade
	/// runs.
	/// </summary>
	public void HideTalk(){
		SingletonMonoBehaviour<CommonPopupManager>.Instance.LerpAlphaScale(Talk.GetComponent<CanvasGroup>(), 1.0f, 0.0f, 1.0f, 1.1f,0.15f, delegate () {
				Talk.SetActive(false);
		});
	}

	/// <summary>
	/// Flips the animator's isOpen flag to open or close the character-change menu.
	/// TappedChractorDetail forces it back to false.
	/// </summary>
	public void TappedChange(){

		if (ChangeAnime.GetBool("isOpen")) {
			ChangeAnime.SetBool("isOpen", false);
		} else {
			ChangeAnime.SetBool("isOpen", true);
		}
	}

	/// <summary>
	/// Loads the scene whose name is stored under the BEFORESCENE PlayerPrefs key.
	/// </summary>
	public void TappedBackBefore(){
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime(PlayerPrefs.GetString("BEFORESCENE"));
	}

	/// <summary>
	/// Panels are checked deepest-first, and only the first active one is closed inside the star
	/// transition. The early returns mean a single tap never unwinds two levels. Every sub-panel
	/// goes straight back to CharaDetail plus the change menu, and CharaDetail goes back to the
	/// Content grid. If none of these panels is active, the tap does nothing.
	/// </summary>
	public void TappedBack(){
		Debug.Log("TappedBack");

		// The story card closes directly to the character detail, skipping CardDetail and
		// CardList.
		if (StoryCardDetail.activeInHierarchy) {
			SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
				StoryCardDetail.SetActive (false);
				//次に表示してほしいものを表示
				CharaDetail.SetActive (true);
				CharactorChange.SetActive (true);
			});
			return;
		}

		if (ChatList.activeInHierarchy) {
			SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
				ChatList.SetActive (false);
				//次に表示してほしいものを表示
				CharaDetail.SetActive (true);
				CharactorChange.SetActive (true);
			});
			return;
		}
		if (CardDetail.activeInHierarchy) {
			SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
				CardDetail.SetActive (false);
				//次に表示してほしいものを表示
				CharaDetail.SetActive (true);
				CharactorChange.SetActive (true);
			});
			return;
		}
		if (CardList.activeInHierarchy) {
			SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
				CardList.SetActive (false);
				//次に表示してほしいものを表示
				CharaDetail.SetActive (true);
				CharactorChange.SetActive (true);
			});
			return;
		}

		if (VoiceList.activeInHierarchy) {
			SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
				// Playback stops before the list is hidden, so a clip does not keep playing behind
				// the detail panel.
				VoicePlayer.instance.StopVoice();
				VoiceList.SetActive (false);
				//次に表示してほしいものを表示
				CharaDetail.SetActive (true);
				CharactorChange.SetActive (true);
			});
			return;
		}

		if (StillDetail.activeInHierarchy) {
			SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
				StillDetail.SetActive (false);
				//次に表示してほしいものを表示
				CharaDetail.SetActive (true);
				CharactorChange.SetActive (true);
			});
			return;
		}

		if (StillList.activeInHierarchy) {
			SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
				StillList.SetActive (false);
				//次に表示してほしいものを表示
				CharaDetail.SetActive (true);
				CharactorChange.SetActive (true);
			});
			return;
		}

		if (CharaDetail.activeInHierarchy) {
			SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
				Content.SetActive (true);
				CharaDetail.SetActive (false);
				CharactorChange.SetActive (false);
				// Also hides the popup background that TappedChractorDetail turned on with viewBg.
				CollectionPopup.instance.hiddenBg ();
			});
			return;
		}
	}
	
	/// <summary>
	/// Same grid-to-detail swap as the end of TappedChractorDetail, but without loading any
	/// character data.
	/// </summary>
	public void ViewCharaDetail(){
		SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
			Content.SetActive(false);
			CharaDetail.SetActive(true);
			CharactorChange.SetActive(true);
		});
	}

	/// <summary>
	/// Inverse of ViewCharaDetail. Unlike TappedBack, it leaves the popup background unchanged.
	/// </summary>
	public void HiddenCharaDetail(){
		SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
			Content.SetActive(true);
			CharaDetail.SetActive(false);
			CharactorChange.SetActive(false);
		});
	}
	
	public void TappedChractorChatList(){
		SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
			ChatList.SetActive(true);
			CharaDetail.SetActive(false);
			CharactorChange.SetActive(false);
		});
	}
	
	/// <summary>
	/// Card detail opens as a fade-scale popup instead of a star transition. CardList is hidden
	/// only after the open animation completes.
	/// </summary>
	public void TappedChractorCardDetail(){
		SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(CardDetail, delegate () {
			CardList.SetActive(false);
		});
	}

	public void HiddenChractorCardDetail(){
		SingletonMonoBehaviour<CommonPopupManager>.Instance.CloseLerpAlphaScale(CardDetail, delegate () {
			CardDetail.SetActive(false);
			CardList.SetActive(true);
		});
	}

	/// <summary>
	/// The story card is stacked as another popup, and CardDetail is hidden and PopupBg shown once
	/// it has opened. HideStoryCardDetail reverses all three states.
	/// </summary>
	public void TappedStoryCardDetail(){
		SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(StoryCardDetail, delegate () {
			CardDetail.SetActive(false);
			PopupBg.SetActive(true);
		});
		
	}
	/// <summary>
	/// Voice stops before the close animation starts, so it does not continue during the fade.
	/// </summary>
	public void HideStoryCardDetail(){
		//停止
		VoicePlayer.instance.StopVoice();
		SingletonMonoBehaviour<CommonPopupManager>.Instance.CloseLerpAlphaScale(StoryCardDetail, delegate () {
			CardDetail.SetActive(true);
			StoryCardDetail.SetActive(false);
			PopupBg.SetActive(false);
		});
	}

	public void TappedChractorCardList(){
		
		SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
			CharaDetail.SetActive(false);
			CharactorChange.SetActive(false);
			CardList.SetActive(true);
		});
	}
	
	/// <summary>
	/// Only hides CardList; no other panel is shown in its place.
	/// </summary>
	public void HiddenChractorCardList(){
		SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
			CardList.SetActive(false);
		});
	}
	
	public void TappedChractorVoiceList(){
		SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
			CharaDetail.SetActive(false);
			CharactorChange.SetActive(false);
			VoiceList.SetActive(true);
		});
	}
	
	public void TappedChractorStillDetail(){
		SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
			CharaDetail.SetActive(false);
			CharactorChange.SetActive(false);
			StillDetail.SetActive(true);
		});
	}
	
	public void CloseChractorStillDetail(){
		SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
			CharaDetail.SetActive(false);
			CharactorChange.SetActive(false);
			StillDetail.SetActive(false);
		});
	}
	
	public void TappedChractorStillList(){
		SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
			CharaDetail.SetActive(false);
			CharactorChange.SetActive(false);
			StillList.SetActive(true);
		});
	}

	/// <summary>
	/// Fills in one character and opens its detail. Sprites and title are set for any id, but id 0
	/// hides the profile button and leaves the name texts and profile untouched. Example: id 3 sets
	/// both images to Charactors[3], the title to CharactorTitles[3], both names to Names[3], and
	/// passes a profile with charaId 3 to profilePopup.
	/// </summary>
	public void TappedChractorDetail(int charactorId) {

		SelectedCharactor = charactorId;

		CharaDetailCharaImage.sprite = Charactors[SelectedCharactor];
		VoiceCharaImage.sprite = Charactors[SelectedCharactor];
		// Turns on the popup background that TappedBack hides again when leaving the detail.
		CollectionPopup.instance.viewBg ();
		CharaDetailCharaName.sprite = CharactorTitles[SelectedCharactor];
		
		if(charactorId != 0){
			ProfileButton.SetActive(true);
			VoiceListCharaName.text = Names[SelectedCharactor];
			ChatListCharaName.text = Names[SelectedCharactor];
			
			chraProfile.charaId = SelectedCharactor;
			chraProfile.name = Names[SelectedCharactor];
			chraProfile.schoolYear = SchoolYears[SelectedCharactor];
			chraProfile.height = Heights[SelectedCharactor];
			chraProfile.weight = Weights[SelectedCharactor];
			chraProfile.blood = Bloods[SelectedCharactor];
			chraProfile.constellation = Constellations[SelectedCharactor];
			chraProfile.birthday = BirthDays[SelectedCharactor];
			chraProfile.like = Likes[SelectedCharactor];
			chraProfile.bad = Bads[SelectedCharactor];
			chraProfile.family = Familys[SelectedCharactor];
			chraProfile.skill = Skills[SelectedCharactor];
			chraProfile.remark = Remarks[SelectedCharactor];
			chraProfile.voice_avtor = VoiceActor[SelectedCharactor];

			profilePopup.SetData(chraProfile);
		}else{
			ProfileButton.SetActive(false);
		}

		// Closes the character-change menu so it is not left open after switching characters.
		ChangeAnime.SetBool("isOpen", false);

		// Deactivating first makes the activation inside the transition re-run OnEnable on
		// CharaDetail's components, even if it was already showing.
		CharaDetail.SetActive(false);
		SingletonMonoBehaviour<LoadingManager>.Instance.PopUpStarRotateInOut (delegate (bool isFedeOuted) {
			Content.SetActive(false);
			CharaDetail.SetActive(true);
			CharactorChange.SetActive(true);
		});
	}

	/// <summary>
	/// When isPush is set, the Talk overlay replaces the grid on entry.
	/// </summary>
	void Start () {
		if(SingletonMonoBehaviour<DataManeger>.Instance.isPush) {
			Talk.SetActive (true);
			Content.SetActive (false);
		}
		chraProfile = new CharaProfile();
		// The change menu stays hidden until a character detail is opened.
		CharactorChange.SetActive (false);

		// Ids 1 to 7 index DataManeger.CharaAssete, and each model is parented under its matching
		// slot object.
		AddChibiChara (1, Kaito);
		AddChibiChara (2, Sakuya);
		AddChibiChara (3, Mika);
		AddChibiChara (4, Niki);
		AddChibiChara (5, Arata);
		AddChibiChara (6, Rin);
		AddChibiChara (7, Yuu);



		// Returning from a card story: reopens that character's detail and the card with the
		// stored id, then clears the three return fields so the next visit starts at the grid. If
		// no card matches, or the request fails, the loading indicator is hidden, the grid is
		// shown again and the fields are cleared.
		if (SingletonMonoBehaviour<DataManeger>.Instance.CardIdBackCardStory != null && !SingletonMonoBehaviour<DataManeger>.Instance.CardIdBackCardStory.Equals (String.Empty)) {
			SingletonMonoBehaviour<LoadingManager>.Instance.ShowNetWorkLoading ();
			Content.SetActive (false);
			// Sets SelectedCharactor before the request below reads it, so cards are fetched for
			// the stored character. This call fills in data but does not switch panels.
			TappedChractorDetailFromStory (int.Parse (SingletonMonoBehaviour<DataManeger>.Instance.CharaIdBackCardStory));
			if (collectionAPI == null) {
				collectionAPI = gameObject.AddComponent<Api.CollectionAPI> ();
			}
			collectionAPI.Request ("story_card", FindObjectOfType<CollectionSceneController> ().SelectedCharactor, delegate (bool isSuccess, Collection collection) {
				bool found = false;
				if (isSuccess) {
					for (int i = 0; i < collection.card.Length; i++) {
						// Compares item_id as a string against the stored card id; the first match
						// wins and ends the loop.
						if (collection.card [i].item_id.Equals (SingletonMonoBehaviour<DataManeger>.Instance.CardIdBackCardStory)) {
							FindObjectOfType<CollectionSceneController> ().CardDetail.GetComponent<StoryCardPopup> ().SetData (collection.card [i]);
							FindObjectOfType<CollectionSceneController> ().TappedChractorCardDetail ();
							FindObjectOfType<CollectionPopup> ().Bg.SetActive (true);
							SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading ();
							found = true;
							break;
						}
					}
				}
				if (!found) {
					SingletonMonoBehaviour<LoadingManager>.Instance.HideNetWorkLoading ();
					Content.SetActive (true);
					CollectionPopup.instance.hiddenBg ();
				}
				SingletonMonoBehaviour<DataManeger>.Instance.CardIdBackCardStory = null;
				SingletonMonoBehaviour<DataManeger>.Instance.CharaIdBackCardStory = null;
				SingletonMonoBehaviour<DataManeger>.Instance.SceneBackCardStory = null;
			});
		}
			

	}

	/// <summary>
	/// Same data setup as TappedChractorDetail, including the id-0 branch. It does not close the
	/// change menu or run a panel transition.
	/// </summary>
	public void TappedChractorDetailFromStory(int charactorId) {
		
		SelectedCharactor = charactorId;
		
		CharaDetailCharaImage.sprite = Charactors[SelectedCharactor];
		VoiceCharaImage.sprite = Charactors[SelectedCharactor];
		CollectionPopup.instance.viewBg ();
		CharaDetailCharaName.sprite = CharactorTitles[SelectedCharactor];
		
		if(charactorId != 0){
			ProfileButton.SetActive(true);
			VoiceListCharaName.text = Names[SelectedCharactor];
			ChatListCharaName.text = Names[SelectedCharactor];
			
			chraProfile.charaId = SelectedCharactor;
			chraProfile.name = Names[SelectedCharactor];
			chraProfile.schoolYear = SchoolYears[SelectedCharactor];
			chraProfile.height = Heights[SelectedCharactor];
			chraProfile.weight = Weights[SelectedCharactor];
			chraProfile.blood = Bloods[SelectedCharactor];
			chraProfile.constellation = Constellations[SelectedCharactor];
			chraProfile.birthday = BirthDays[SelectedCharactor];
			chraProfile.like = Likes[SelectedCharactor];
			chraProfile.bad = Bads[SelectedCharactor];
			chraProfile.family = Familys[SelectedCharactor];
			chraProfile.skill = Skills[SelectedCharactor];
			chraProfile.remark = Remarks[SelectedCharactor];
			chraProfile.voice_avtor = VoiceActor[SelectedCharactor];
			
			profilePopup.SetData(chraProfile);
		}else{
			ProfileButton.SetActive(false);
		}

	}

	/// <summary>
	/// The loop keeps the last name from GetAllAssetNames, so only that asset is instantiated from
	/// the preloaded bundle.
	/// </summary>
	void AddChibiChara(int index , GameObject obj){
		AssetBundle Bundle = SingletonMonoBehaviour<DataManeger>.Instance.CharaAssete [index];
		string name = string.Empty;
		foreach (var n in Bundle.GetAllAssetNames()) {
			name = n;
		}
		GameObject obj_ = Instantiate(Bundle.LoadAsset<GameObject> (name));
		// Passing false keeps local values, so the scale of 4 and the y offset of -1000 below are
		// relative to the slot object.
		obj_.transform.SetParent (obj.transform, false);
		obj_.transform.localScale = new Vector3 (4.0f, 4.0f, 1.0f);
		obj_.transform.localPosition = new Vector3 (0.0f, -1000.0f, 0.0f);
		// Puts every child SpriteRenderer of the model on Layer01.
		SetSortingLayer(obj_, "Layer01");
		Bundle = null;
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Objects returned by GetAllChildren.GetAll that have no SpriteRenderer are skipped.
	/// </summary>
	public  void SetSortingLayer(GameObject go, string sortingLayer){
		List<GameObject> children = GetAllChildren.GetAll (go);
		foreach (GameObject obj in children) {
			if(obj.GetComponent<SpriteRenderer>() != null){
				obj.GetComponent<SpriteRenderer>().sortingLayerName = sortingLayer;
			}
		}
	}

	void Update () {
	
	}
}
