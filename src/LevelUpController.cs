/*
 * Fills the level-up popup each time it is enabled, showing the previous and current level and
 * saving the current level in PlayerPrefs for next time. Its handlers close the popup, add the
 * first-level-up step, finish the tutorial by loading Mypage, or switch to the gift popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

public class LevelUpController : MonoBehaviour {

	public static string isGetLevelUpTalk = "0";

	public Text LvLargeText;
	public Text LvSmallText;
	public Button CloseBtn;
	public GameObject FirstLevelUpPopup;

	private TUserAPI tUser;
	private UserStatusAPI UserStatusAPI;

	private void OnEnable()
	{
		LvLargeText.text = UserStatusManager.Instance.GetMasterLevel();
		// The "before" value is whatever the line below stored when the popup was last enabled.
		LvSmallText.text = PlayerPrefs.GetString("before_levelup_lovers_point") + " → " + UserStatusManager.Instance.GetMasterLevel();
		PlayerPrefs.SetString("before_levelup_lovers_point", UserStatusManager.Instance.GetMasterLevel());
		SoundEffectPlayer.Instance.PlayLevelUp();
	}

	/// LevelUpPopupの「閉じる」ボタン
	public void OnClickClose()
	{
		SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.HideLevelUpPopup();
	}

	public void AddClickEvent(){
		// AddListener adds to any listeners already on the button, so closing both hides this
		// popup and opens the first level-up popup. um is static, so all instances share the same
		// delegate.
		this.CloseBtn.onClick.AddListener(um);
	}

	static UnityEngine.Events.UnityAction um = () => 
	{
		SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.ShowFirstLevelUpPopup ();
		SoundEffectPlayer.Instance.PlayPopupOpen();
	};
		
	public void OnClickTutorialAllFinish()
	{
		SocketIOManager.Instance.CustomEventSetting ();
		LoadingManager.Instance.LoadLevelFade("Mypage");
	}

	/// 「うーん…。（お礼をあげる）」ボタンの押下処理
	/// GiftPopupを表示
	public void OnClickShowGiftPopup()
	{
		SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.HideLevelUpPopup();

		if(CommonPopupManager.instance != null) {
			CommonPopupManager.instance.viewGiftPopup();
		}
	}

}
