/*
 * Shows the account's issued password and lets the user set their own transfer password. Awake
 * disables the set button, and Start requests the current data, enabling the button only once the
 * data arrives. OnTappedSetting checks the input for emptiness, then alphanumeric characters, then
 * length, before PasswdSetting sends it. SettingComplete confirms and may clear a beginner
 * mission.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestorePopup : MonoBehaviour {

	public Text Passwd;
	public InputField UserPasswd;
	
	public Button SetButton;

	private Api.TUserPasswordAPI tUserPasswordAPI;
	private TUserPassword[] tUserPassword;

	void Awake (){
		// The button stays disabled until Start's request succeeds, so a setting cannot be sent
		// before data is loaded.
		this.SetButton.interactable = false;

		this.tUserPasswordAPI = gameObject.AddComponent<Api.TUserPasswordAPI>();
	}
				
	void Start () {
		this.tUserPasswordAPI.Request (delegate (bool isSuccess, Restore restore_) {

				if (isSuccess) {
					this.tUserPassword = restore_.t_user_password;
					// Only the first row of t_user_password is read; an empty array would throw
					// here.
					this.Passwd.text = this.tUserPassword [0].passwd;

					// A previously set user password is pre-filled only when one exists.
					if (StringUtil.isNotNullOrNotEmpty (this.tUserPassword [0].user_passwd)) {
						this.UserPasswd.text = this.tUserPassword [0].user_passwd;
					}

					this.SetButton.interactable = true;
				} else {
					PopupManager.Instance.ShowNetWorkErrDialog ();
				}
			});
	}

	//Setting click event
	public void OnTappedSetting() {
		bool canSetting = true;

		if (UserPasswd.text.CompareTo (string.Empty) == 0){
			PopupManager.Instance.ShowAlert("入力確認。", "未入力の項目があります。", "閉じる", delegate (bool isSuccess) {
				return;	
			});
			return;
		}

		if (!Validate.IsAlphabetNumeric (UserPasswd.text)) {
			PopupManager.Instance.ShowAlert ("引き継ぎ失敗", "引き継ぎコードは\n半角英数字で入力してください。", "閉じる", delegate (bool isSuccess) {
				return;	
			});
			return;
		}


		// Accepted lengths run from 8 to 32 inclusive: 7 characters is rejected, and 8 is
		// accepted.
		if (UserPasswd.text.Length > 32 || UserPasswd.text.Length < 8) {
			PopupManager.Instance.ShowAlert("入力確認。", "パズワードは半角英数字、8文字以上32文字以内でお願いします。", "閉じる", delegate (bool isSuccess) {
				return;	
			});
			return;
		}

		if (canSetting) {
			PasswdSetting (UserPasswd.text);
		}
	}

	public void PasswdSetting (string userPasswd) {
		this.tUserPasswordAPI.Setting (userPasswd, delegate(bool isSuccess, Restore restore_) {
			if (isSuccess) {
				// The response's password rows replace the cached ones before the completion alert
				// is shown.
				this.tUserPassword = restore_.t_user_password;
				SettingComplete ();
			} else {
				PopupManager.Instance.ShowNetWorkErrDialog ();
			}
		});
	}

	public void SettingComplete () {
		PopupManager.Instance.ShowAlert ("引き継ぎ設定", "パスワードの設定が完了しました。", "閉じる", delegate (bool isSuccess) {
			//ビギナーミッションを全てクリア済みかどうか
			if (!UserStatusManager.Instance.AllClearBeginnerMission()) {
				UserStatusManager.Instance.ClearBeginnerMisson();
			}

		});
	}

	public void ShowInfo() {
		CommonPopupManager.instance.hiddenRestorePopupToInfo ();
		if (CommonPopupManager.instance != null) {
			// The current user's uuid is passed as a query parameter to the information page.
			CommonPopupManager.instance.viewWebInformationPopup ("https://app.example/takeover_info/?uuid="+Me.Instance.getUuId ());
		}
		// Marks that the information popup was opened from this restore popup.
		CommonPopupManager.instance.fromRestore = true;
	}
}
