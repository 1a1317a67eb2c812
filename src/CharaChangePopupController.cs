/*
 * Lets the user pick one of five characters, highlights that choice with a frame, and enables the
 * change button only when the choice differs from the current partner. Confirming opens a dialog,
 * then asks TUserAPI to change the character id. On success, the code refreshes whichever
 * controllers are present in the current scene, either Mypage or GroupTalk, and shows a completion
 * popup. The mini loading indicator stays up during the request.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

public class CharaChangePopupController : MonoBehaviour {

	public GameObject CharaBtnList;

	public GameObject Frame1;
	public GameObject Frame2;
	public GameObject Frame3;
	public GameObject Frame4;
	public GameObject Frame5;

	public Button ChangeBtn;

	/// <summary>
	/// Character id chosen in this popup, as a string. Only "1" to "5" light a frame; any other
	/// value leaves all five frames hidden.
	/// </summary>
	public string PreCharaId;

	private TUserAPI tUser;

	void OnEnable () {
		// The API component is added once and reused on later enables.
		if(tUser == null){
			tUser = gameObject.AddComponent<TUserAPI>();
		}
		SelectedChara();
	}

	//選択しているキャラ欄にFrameを表示
	private void SelectedChara(){
		Frame1.SetActive(false);
		Frame2.SetActive(false);
		Frame3.SetActive(false);
		Frame4.SetActive(false);
		Frame5.SetActive(false);
		if(PreCharaId.Equals("1")){
			Frame1.SetActive(true);
		}
		else if(PreCharaId.Equals("2")){
			Frame2.SetActive(true);
		}
		else if(PreCharaId.Equals("3")){
			Frame3.SetActive(true);
		}
		else if(PreCharaId.Equals("4")){
			Frame4.SetActive(true);
		}
		else if(PreCharaId.Equals("5")){
			Frame5.SetActive(true);
		}
		ChangeBtnActiveBranch();
	}

	//キャラクターボタンを押下
	public void OnClickCharaBtn(int preCharaId){
		// Stored as a string so it compares directly with the id strings from Me.
		PreCharaId = preCharaId.ToString();
		SelectedChara();
	}

	//チェンジボタンを押下
	public void OnClickChangeBtn(){
		SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect("キャラクター変更","<size=43>"
			+"キャラクターを【"+Chara.instance.getCharaName(PreCharaId)+"】に変更します。\nよろしいですか？"
			+"\n\n※現在選択しているキャラクターの親密度、ストーリー、GAOトーク、スチル、アイテム等は失われません。"+"</size>",(isSuccess) => {
			if(isSuccess){
				ChangeCharaId(PreCharaId);
			}
		});
	}

	// The change button works only for a character other than the current partner.
	private void ChangeBtnActiveBranch(){
		ChangeBtn.interactable = !PreCharaId.Equals(SingletonMonoBehaviour<Me>.Instance.getPreCharaId());
	}

	//キャラクター変更
	private void ChangeCharaId(string newCharaId){
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
		tUser.ChangeCharaId(newCharaId, (isUserUpdateSuccess) => {
			if(isUserUpdateSuccess) {
                HeaderController.instance.SettedLv = false;
                // Saves the current master level under this key before the switch.
                PlayerPrefs.SetString("before_levelup_lovers_point", SingletonMonoBehaviour<UserStatusManager>.Instance.GetMasterLevel());
				SingletonMonoBehaviour<SocketIOManager>.Instance.StartConnect();
				// Each refresh runs only if its controller is found in the scene, so any screen
				// can host this popup.
				if(SingletonMonoBehaviour<LoadingManager>.Instance.IsMatchSceneName("Mypage")) {
					if (FindObjectOfType<MypageVoiceController>() != null) {
						MypageVoiceController.Instance.MakeVoiceList();
					} else {
						MypageVoiceController.Instance.UpdateVoiceListForCharaChange();
					}
					if(FindObjectOfType<AvatarLoader>() != null){
						AvatarLoader.Instance.SetDefaultAvatar();
					}
					if(FindObjectOfType<ChangeController>() != null){
						FindObjectOfType<ChangeController>().ChangeSetting();
					}
					if(FindObjectOfType<GachaController>() != null){
						FindObjectOfType<GachaController>().GachaSetting();
					}
					if(FindObjectOfType<CharaStoryController>() != null){
						FindObjectOfType<CharaStoryController>().CharaChangeBtnControl();
					}
				}
				else if(SingletonMonoBehaviour<LoadingManager>.Instance.IsMatchSceneName("GroupTalk")) {
					if (FindObjectOfType<FreeTalkController>() != null) {
						//切り替え先キャラでの会話ログがない場合
						//メッセージを削除した場合
						//キャラ変更することで親密度の加算、減産をしたかもしれないからここで切り替える
						FreeTalkController.Instance.InitCharaIcon();
						FreeTalkController.Instance.init();
					}
				}

                //チュートリアルだったらおめでとうポップアップ
                SingletonMonoBehaviour<PopupManager>.Instance.ShowAlertChangeCharaComplete(newCharaId);
                // Rechecks the button against the partner id Me now reports.
                ChangeBtnActiveBranch();
            }
            // Runs after both success and failure, so the loading indicator never stays up.
            SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
        });
	}
}
