/*
 * Builds two scrollable pick lists from character items, one for voices and one for avatars
 * (closet), and sends the chosen set to the character when the decide button is pressed. Each
 * cell's look and click action come from three string flags on the item: is_show decides whether a
 * cell exists, has_get whether it is owned, and is_set whether it is selected. Clicking owned
 * cells flips is_set in place and updates the shared selection state: two parallel voice lists
 * capped at three, and a single avatar item/cell pair. OnClickDecideBtn reads only that selection
 * state. Picking a voice also shows its text and plays its clip through an asset bundle load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Api;

public class ChangeController : MonoBehaviour {

	public Button VoiceBtn;
	public Button ClosetBtn;

	public GameObject VoiceScroll;
	public GameObject ClosetScroll;

	public GameObject VoiceScrollContents;
	public GameObject ClosetScrollContents;
	public GameObject VoiceList;
	public GameObject ClosetList;

	public Text VoiceText;

	public Sprite VoiceBtnOnSp;
	public Sprite VoiceBtnOffSp;
	public Sprite ClosetBtnOnSp;
	public Sprite ClosetBtnOffSp;

	public Sprite VoiceOnSp;
	public Sprite VoiceOffSp;
	public Sprite VoiceLockSp;

	public Sprite VoiceOnIconSp;
	public Sprite VoiceOffIconSp;
	public Sprite VoiceLockIconSp;

	/// <summary>
	/// Flags on these items are compared as the strings "1" and "0"; the select handlers overwrite
	/// is_set on the array elements, so after clicks the arrays hold the pending selection.
	/// </summary>
	private CharaItem[] items;
	private CharaItem[] voiceItems;
	private CharaItem[] closetItems;

	/// <summary>
	/// File names of owned avatar bundles, queued by DownloadUsersAvatarImgs; that coroutine only
	/// appends to it.
	/// </summary>
	private List<string> DLFileList;

	/// <summary>
	/// Both loaders are added as components in Awake: resRequest is handed to each closet cell for
	/// its image, and cachingLoadAssetBundle fetches avatar and voice bundles.
	/// </summary>
	private ResRequest resRequest;
	private CachingLoadAssetBundle cachingLoadAssetBundle;

	/// <summary>
	/// Once a fourth voice is picked, the oldest selected voice is dropped so no more than three
	/// stay selected.
	/// </summary>
	private const int MAX_SELECT_VOICE_CNT = 3;
	/// <summary>
	/// Kept in parallel with SelectVoiceObjs: entry i of one list is the item behind the cell at
	/// entry i of the other. Every add or remove touches both lists at the same index.
	/// </summary>
	private List<CharaItem> SelectVoiceItemData;
	private List<GameObject> SelectVoiceObjs;
	/// <summary>
	/// At most one avatar is selected; null when none, which blocks the decide button.
	/// </summary>
	private CharaItem SelectAvatarItemData;
	private GameObject SelectAvatarObj;

	void Awake(){
		// Added in Awake so they exist before OnEnable and any list building run.
		resRequest = gameObject.AddComponent<ResRequest>();
		cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();

		DLFileList = new List<string>();
	}

	void OnEnable(){
		FabricUtil.OnContentView("Closet");
		ChangeSetting ();
	}

	void OnDisable(){
		// Refreshes the voice list shown on the my page screen, if one exists, so it picks up
		// changes made here. Any voice preview still playing is then stopped.
		if(FindObjectOfType<MypageVoiceController>() != null){
			FindObjectOfType<MypageVoiceController>().UpdateVoiceList();
		}
		VoicePlayer.instance.StopVoice();
	}

	public void ChangeSetting(){
	}

    private void AddListEyes()
    {
    }

	//着せ替え画像情報を取得
	IEnumerator DownloadUsersAvatarImgs()
	{
		int index;
        if(this.closetItems.Length > 0){
            for(index = 0; index < this.closetItems.Length; index++){
				if(this.closetItems[index].has_get.Equals("1")){
					DLFileList.Add(this.closetItems[index].file_name);
				}
            }

			// The callback clears this flag when each download finishes, whether or not it
			// succeeds.
			bool isDownloading;
			// Downloads run one at a time: the coroutine yields each frame until the callback
			// clears isDownloading. For example, with three queued names the second request starts
			// only after the first callback has fired.
			for( int i = 0; i < DLFileList.Count; i++ ) {
				index = i;
				// Empty or null names are skipped without starting a request.
				if( StringUtil.isNotNullOrNotEmpty(DLFileList[index]) ) {
					isDownloading = true;
					cachingLoadAssetBundle.LoadAssetBundle("https://assets.example/assets/item/avatar/assetbundle/"+DLFileList[index], DLFileList[index], 1,(isSuccess, bundle) => {
						isDownloading = false;
						if( isSuccess ){
							bundle = null;
						}
					});
					while( isDownloading ) {
						yield return null;
					}
				}
			}
        }
		yield return null;
    }

	public void OnClickVoiceBtn(){
		// Switching tabs swaps both button sprites and both scroll views; the guard skips work
		// when the tab is already showing.
		if(!VoiceScroll.activeInHierarchy){
			this.VoiceBtn.GetComponent<Image>().sprite = VoiceBtnOnSp;
			this.ClosetBtn.GetComponent<Image>().sprite = ClosetBtnOffSp;
			VoiceScroll.SetActive(true);
			ClosetScroll.SetActive(false);
		}
	}

	public void OnClickClosetBtn(){
		if(!ClosetScroll.activeInHierarchy){
			this.VoiceBtn.GetComponent<Image>().sprite = VoiceBtnOffSp;
			this.ClosetBtn.GetComponent<Image>().sprite = ClosetBtnOnSp;
			VoiceScroll.SetActive(false);
			ClosetScroll.SetActive(true);
		}
	}

    IEnumerator WaitForAvatarHideBadge()
    {
        yield return new WaitForSeconds(1.5f);
    }

	//voice・closetの変更
	public void OnClickDecideBtn(){

		// Starts as null so the check below can tell whether any voice id was added. In C#, += on
		// a null string acts like concatenating to an empty one.
		string itemIds = null;
		bool NotSetFlag = false;

		if(SelectVoiceItemData.Count > 0){
			for(int i = 0; i < SelectVoiceItemData.Count; i++){
				// A comma goes before every id but the first. For example, voices 12 and 34 with
				// avatar 56 give "12,34,56", and no voices with avatar 56 give "56".
				if(i > 0){
					itemIds += ",";
				}
				itemIds += SelectVoiceItemData[i].item_id;
			}
		}

		// An avatar is required. Without one, an alert is shown and nothing is sent, even if
		// voices are selected.
		if(SelectAvatarItemData != null){
			if(itemIds != null){
				itemIds = itemIds + "," + SelectAvatarItemData.item_id;
			}
			else{
				itemIds = SelectAvatarItemData.item_id;
			}
		}
		else{
			NotSetFlag = true;
		}

		if(NotSetFlag){
			SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("アバター未着","アバターを着せてから\nもう一度決定してください。","OK",(isSuccess) => {

			});
			return;
		}

        Debug.Log("itemIds : " + itemIds);
        Chara.instance.ChangeCharaItem (itemIds);
	}

	//ボイス一覧セット
	private void SetVoiceScrollView(){
		// Only items with is_show "1" get a cell. Owned items appear as on (is_set "1") or off
		// (greyed text); unowned items appear locked. Items already set are added to the selection
		// lists in array order, so the earliest of them is the first one evicted later.
		if(this.voiceItems.Length > 0){
			for(int i = 0; i < this.voiceItems.Length; i++){
				if(this.voiceItems[i].is_show.Equals("1")){
					
					if(this.voiceItems[i].has_get.Equals("1")){
						if(this.voiceItems[i].is_set.Equals("1")){
							GameObject cell = Instantiate(this.VoiceList) as GameObject;
							cell.transform.SetParent(VoiceScrollContents.transform);
							cell.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
							SelectVoiceItemData.Add(this.voiceItems[i]);
							SelectVoiceObjs.Add(cell);
							cell.GetComponent<Image>().sprite = VoiceOnSp;
							cell.transform.Find("IconImg").GetComponent<Image>().sprite = VoiceOnIconSp;
							cell.transform.Find("ItemText").GetComponent<Text>().text = this.voiceItems[i].title;

							// The loop variable is copied so each listener keeps its own index;
							// otherwise every closure would see the final value of i.
							int index = i;
							cell.GetComponent<Button>().onClick.AddListener(() => {
								SelectVoiceList(index,cell);
							});
						}
						else{
							GameObject cell = Instantiate(this.VoiceList) as GameObject;
							cell.transform.SetParent(VoiceScrollContents.transform);
							cell.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
							cell.GetComponent<Image>().sprite = VoiceOffSp;
							cell.transform.Find("IconImg").GetComponent<Image>().sprite = VoiceOffIconSp;
							cell.transform.Find("ItemText").GetComponent<Text>().text = this.voiceItems[i].title;
							cell.transform.Find("ItemText").GetComponent<Text>().color = new Color(0.4f,0.4f,0.4f,1f);

							int index = i;
							cell.GetComponent<Button>().onClick.AddListener(() => {
								SelectVoiceList(index,cell);
							});
						}

					}
					else{
						GameObject cell = Instantiate(this.VoiceList) as GameObject;
						cell.transform.SetParent(VoiceScrollContents.transform);
						cell.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
						cell.GetComponent<Image>().sprite = VoiceLockSp;
						cell.transform.Find("IconImg").GetComponent<Image>().sprite = VoiceLockIconSp;
						cell.transform.Find("ItemText").GetComponent<Text>().text = this.voiceItems[i].title;

						// A locked cell never changes selection; it offers a jump to the gacha
						// screen instead.
						cell.GetComponent<Button>().onClick.AddListener(() => {
							SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect(string.Empty
								,"ボイスをGETして好きなセリフを設定しよう！\nGETしたボイスは３つまで選択できるよ♪","キャンセル","ガチャへ",(isSuccess) => {
								if(isSuccess){
									FooterController.instance.activeGacha();
								}
							});
						});

					}
				}
			}
		}
	}

	//クローゼット一覧セット
	private void SetClosetScrollView(){
		// Closet cells reuse the same three states, shown through the CheckImg and NotGetImg
		// children. If several items arrive with is_set "1", the last one in array order becomes
		// SelectAvatarItemData.
		if(this.closetItems.Length > 0){
			for(int i = 0; i < this.closetItems.Length; i++){
				if(this.closetItems[i].is_show.Equals("1")){
					if(this.closetItems[i].has_get.Equals("1")){
						if(this.closetItems[i].is_set.Equals("1")){
							GameObject cell = Instantiate(this.ClosetList) as GameObject;
							cell.transform.SetParent(ClosetScrollContents.transform);
							cell.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
							SelectAvatarItemData = this.closetItems[i];
							SelectAvatarObj = cell;
							cell.GetComponent<AvatarListLoader>().SetData(this.closetItems[i],resRequest);
							cell.transform.Find("CheckImg").gameObject.SetActive(true);
							cell.transform.Find("NotGetImg").gameObject.SetActive(false);

							int index = i;
							cell.GetComponent<Button>().onClick.AddListener(() => {
								SelectClosetList(index,cell);
							});
						}
						else{
							GameObject cell = Instantiate(this.ClosetList) as GameObject;
							cell.transform.SetParent(ClosetScrollContents.transform);
							cell.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
							cell.GetComponent<AvatarListLoader>().SetData(this.closetItems[i],resRequest);
							cell.transform.Find("CheckImg").gameObject.SetActive(false);
							cell.transform.Find("NotGetImg").gameObject.SetActive(false);

							int index = i;
							cell.GetComponent<Button>().onClick.AddListener(() => {
								SelectClosetList(index,cell);
							});
						}
					}
					else{
						GameObject cell = Instantiate(this.ClosetList) as GameObject;
						cell.transform.SetParent(ClosetScrollContents.transform);
						cell.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
						cell.GetComponent<AvatarListLoader>().SetData(this.closetItems[i],resRequest);
						cell.transform.Find("CheckImg").gameObject.SetActive(false);
						cell.transform.Find("NotGetImg").gameObject.SetActive(true);

						int index = i;
						cell.GetComponent<Button>().onClick.AddListener(() => {
							SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect(string.Empty
								,"アバターをGETして着せ替えを楽しもう！\nアバターを持っていると、トークで親密度があがりやすくなるよ♪","キャンセル","ガチャへ",(isSuccess) => {
								if(isSuccess){
									FooterController.instance.activeGacha();
								}
							});
						});
					}
				}
			}
		}
	}

	//ボイスを選択した時の処理
	private void SelectVoiceList(int index, GameObject cell){
		// The click toggles based on the item's current is_set flag, not on cell appearance.
		if(this.voiceItems[index].is_set.Equals("0")){
			SelectVoiceItemData.Add(this.voiceItems[index]);
			SelectVoiceObjs.Add(cell);
			// Eviction example: with A, B and C selected, picking D makes both lists hold four
			// entries. A's cell turns off, A.is_set becomes "0", and index 0 is removed from both
			// lists, leaving B, C, D.
			if(SelectVoiceItemData.Count > MAX_SELECT_VOICE_CNT && SelectVoiceObjs.Count > MAX_SELECT_VOICE_CNT){
				ChangeAppearSwitchVoice(SelectVoiceObjs[0],false);
				SelectVoiceItemData[0].is_set = "0";
				SelectVoiceItemData.RemoveAt(0);
				SelectVoiceObjs.RemoveAt(0);
			}
			this.voiceItems[index].is_set = "1";
			ChangeAppearSwitchVoice(cell,true);
			SetVoiceText(this.voiceItems[index]);
			PlayVoice(this.voiceItems[index]);
		}
		else{
            // Deselecting removes entries matched by item_id from both lists together, which keeps
            // them aligned.
            for (int i = 0; i < SelectVoiceItemData.Count; i++){
                if (SelectVoiceItemData[i].item_id == this.voiceItems[index].item_id){
					SelectVoiceItemData.RemoveAt(i);
					SelectVoiceObjs.RemoveAt(i);
                }
			}
			this.voiceItems[index].is_set = "0";
			ChangeAppearSwitchVoice(cell,false);
			StopVoice();
		}
	}

	//アバターを選択した時の処理
	private void SelectClosetList(int index, GameObject cell){
		// Selecting a new avatar first turns off and clears the previous one, keeping a single
		// selection. The preview is updated only if an AvatarLoader instance exists.
		if(this.closetItems[index].is_set.Equals("0")){
			if(SelectAvatarItemData != null && SelectAvatarObj != null){
				ChangeAppearSwitchAvater(SelectAvatarObj,false);
				SelectAvatarItemData.is_set = "0";
				SelectAvatarItemData = null;
				SelectAvatarObj = null;
			}
			SelectAvatarItemData = this.closetItems[index];
			SelectAvatarObj = cell;
			this.closetItems[index].is_set = "1";
			ChangeAppearSwitchAvater(cell,true);
			if(AvatarLoader.Instance != null){
				AvatarLoader.Instance.SetAvatarImg(this.closetItems[index]);
			}
		}
		else{
			// The stored selection is cleared only when the tapped item is the current one. The
			// preview then falls back to the unclothed image.
			if(SelectAvatarItemData != null && SelectAvatarItemData.item_id == this.closetItems[index].item_id){
				SelectAvatarItemData = null;
				SelectAvatarObj = null;
			}
			this.closetItems[index].is_set = "0";
			ChangeAppearSwitchAvater(cell,false);
			if(AvatarLoader.Instance != null){
				AvatarLoader.Instance.SetNakedImg();   
			}
		}
	}

	//ボイスの表示を切り替える
	private void ChangeAppearSwitchVoice(GameObject cell,bool onoff){
		if(onoff){
			cell.GetComponent<Image>().sprite = VoiceOnSp;
			cell.transform.Find("IconImg").GetComponent<Image>().sprite = VoiceOnIconSp;
			cell.transform.Find("ItemText").GetComponent<Text>().color = new Color(1f,1f,1f,1f);
		}
		else{
			cell.GetComponent<Image>().sprite = VoiceOffSp;
			cell.transform.Find("IconImg").GetComponent<Image>().sprite = VoiceOffIconSp;
			cell.transform.Find("ItemText").GetComponent<Text>().color = new Color(0.4f,0.4f,0.4f,1f);
		}
	}

	//アバターの表示を切り替える
	private void ChangeAppearSwitchAvater(GameObject cell,bool onoff){
		if(onoff){
			cell.transform.Find("CheckImg").gameObject.SetActive(true);
		}
		else{
			cell.transform.Find("CheckImg").gameObject.SetActive(false);
		}
	}

	//ボイスを再生する
	private void Set(CharaItem voice){
        if (voice.file_name != null) {
            cachingLoadAssetBundle.LoadAssetBundle("https://assets.example/assets/voice/" + voice.file_name, voice.file_name, 1, (isSuccess, bundle) => {
                if (isSuccess && bundle != null) {
                    VoicePlayer.instance.PlayVoice(bundle.LoadAsset<AudioClip>(voice.file_name));
                    bundle = null;
                }
            });
        }
    }

	/// <summary>
	/// API version 4 or above shows voice_text; earlier versions show description. A null text
	/// leaves the previous text on screen.
	/// </summary>
	private void SetVoiceText(CharaItem item){
		if (IsAPIVersionOver4()) {
			if (item.voice_text != null) {
				VoiceText.text = item.voice_text;
				StartCoroutine(VoiceText.GetComponent<TypingText>().TextTypingStartNonDelay(VoiceText.text));
			}
		} else {
			if (item.description != null) {
				VoiceText.text = item.description;
				StartCoroutine(VoiceText.GetComponent<TypingText>().TextTypingStartNonDelay(VoiceText.text));
			}
		}
	}

	/// <summary>
	/// The voice bundle is fetched by file name, and the AudioClip whose asset name equals that
	/// file name is played. A failed load or a null bundle plays nothing, and a null file_name
	/// skips the request.
	/// </summary>
	private void PlayVoice(CharaItem item){

		if(item.file_name != null){
			cachingLoadAssetBundle.LoadAssetBundle("https://assets.example/assets/voice/"+item.file_name,item.file_name, 1, (isSuccess, bundle) => {
				if(isSuccess && bundle != null){
					VoicePlayer.instance.PlayVoice(bundle.LoadAsset<AudioClip>(item.file_name));
					bundle = null;
				}
			});
		}
	}

	
	private void StopVoice(){
		VoicePlayer.instance.StopVoice();
	}

	private bool IsAPIVersionOver4(){
		// int.Parse throws if the configured version string is not an integer.
		if(int.Parse(AppConfig.GetApiVersion()) >= 4){
			return true;
		}
		return false;
	}
}
