/*
 * Fills the profile popup from Me and saves name, birthday and favourite colour through TUserAPI.
 * Start shows the stored values, hides the birthday edit controls once a birthday exists, and
 * pre-fills a default name when none is stored. Each tapped… handler first validates its inputs
 * and shows an alert on failure, then sends the update. On success, it refreshes the display from
 * Me after the confirmation alert closes and hides the matching sub-popup. Completing profile
 * fields can clear a beginner mission through UserStatusManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;


/// <summary>
/// プロフィール設定ポップアップ
/// 
/// </summary>
public class ProfileSettingPopup : MonoBehaviour
{

    public Text Name;
    public Text UserId;
    public Text BirthDay;
    public Text MasterLevel;

    public GameObject BirthDayEditBtn;
    public Button BirthDayAreaBtn;

    public GameObject InputFieldLastName;
    public GameObject InputFieldFirstName;
    public GameObject InputFieldBirthM;
    public GameObject InputFieldBirthD;

    private TUserAPI tUser;

    void Awake()
    {
        // The API component is added at runtime; every update call below goes through it.
        this.tUser = gameObject.AddComponent<TUserAPI>();
    }

    /// <summary>
    /// User情報の取得及び描画
    /// </summary>
    void Start()
    {
        this.Name.text = Me.Instance.getLastName() + " " + Me.Instance.getFirstName();
        this.UserId.text = Me.Instance.getUserId();
        this.MasterLevel.text = Me.Instance.getMasterLevel();

        //誕生日が登録されていたら、設定ボタンは消しておく
        if (!Me.Instance.getBirthM().Equals(string.Empty))
        {
            // Once a birthday is stored, it can no longer be edited from this popup: both the edit
            // button and the area button are disabled.
            this.BirthDay.text = Me.Instance.getBirthM() + "月" + Me.Instance.getBirthD() + "日";
            this.BirthDayEditBtn.SetActive(false);
            this.BirthDayAreaBtn.enabled = false;
        }
        else
        {
            this.BirthDay.text = string.Empty;
        }

        //名前が未登録の場合
        if (Me.Instance.getLastName().Equals(string.Empty))
        {
            //BGMを再生
            BgmPlayer.Instance.SetBGMStory("main_arrange");
            //デフォルトフルネームを設定
            this.InputFieldLastName.GetComponent<InputField>().text = "心葉";
            // Only the input fields and the displayed name get the default here; nothing is saved
            // until a name update is sent.
            this.InputFieldFirstName.GetComponent<InputField>().text = "ノア";
            this.Name.text = "心葉 ノア";

        } else {
            this.InputFieldLastName.GetComponent<InputField>().text = Me.Instance.getLastName();
            this.InputFieldFirstName.GetComponent<InputField>().text = Me.Instance.getFirstName();
        }

        // The birthday inputs are filled from Me whether or not a birthday is stored.
        this.InputFieldBirthM.GetComponent<InputField>().text = Me.Instance.getBirthM();
        this.InputFieldBirthD.GetComponent<InputField>().text = Me.Instance.getBirthD();

        //チュートリアル終了かつ初回アクセス
        if (int.Parse(Me.Instance.getIsTutoFinish()) >= int.Parse( "4" ) 
            && !PlayerPrefs.HasKey ("is_first_view_setting_profile") ) {
            // Shown only after tutorial stage 4 or later and while the PlayerPrefs key is absent.
            PopupManager.Instance.ShowAlert("自己紹介カードについて", "【自己紹介カード】を入力しておくと、いいことがあるかも…？\n誕生日には必ずログインしてね！", "OK", delegate (bool isSuccess) {
                // The key is written only when the alert is closed, so the alert keeps appearing
                // on later opens until the user dismisses it.
                PlayerPrefs.SetInt ("is_first_view_setting_profile", 1);
            });
        }

    }

    /// <summary>
    /// 好きな色を登録する
    /// </summary>
    public void tappedColorEdit(string color)
    {
        Debug.Log ("tappedColorEdit PR Color: " + color);

        // On success, the colour area, popup closing and mission check all run after the
        // confirmation alert closes; on failure, only a log line is written.
        this.tUser.UserUpdateColor (color, delegate(bool isSuccess) {
            if (isSuccess) {
                PopupManager.Instance.ShowAlert("登録完了", "好きな色の登録が完了しました。", "OK", delegate (bool isSuccessAlert) {
                    FindObjectOfType<FavColorArea>().SetColor(color);
                    FindObjectOfType<CommonPopupManager>().hiddenFavColorPopup();
                    ClearMissonProfile();
                });
            } else {
                Debug.Log("ERROR");
            }
        });
        
    }

    /// <summary>
    /// 誕生日を登録する
    /// </summary>
    public void tappedBirthDayEdit()
    {
        // Each failed check shows an alert and returns early, so at most one alert appears per
        // tap.
        if (!Validate.IsNumeric(InputFieldBirthM.GetComponent<InputField>().text))
        {
            PopupManager.Instance.ShowAlert("入力確認", "半角数字で入力してください。", "閉じる", delegate (bool isSuccess) {
                return;	
            });
            return;

        }
        if (!Validate.IsNumeric(InputFieldBirthD.GetComponent<InputField>().text))
        {
            PopupManager.Instance.ShowAlert("入力確認", "半角数字で入力してください。", "閉じる", delegate (bool isSuccess) {
                return;	
            });
            return;

        }
        // The fixed year 2016 is a leap year, so month 2 with day 29 forms 2016/2/29, which can
        // pass the date check.
        if (!Validate.IsDate("2016/" + InputFieldBirthM.GetComponent<InputField>().text + "/" + InputFieldBirthD.GetComponent<InputField>().text))
        {
            PopupManager.Instance.ShowAlert("入力確認", "正しい日付を入力してください。", "閉じる", delegate (bool isSuccess) {
                return;	
            });
            return;

        }

        this.tUser.UserUpdateBirthDay(InputFieldBirthM.GetComponent<InputField>().text, 
                InputFieldBirthD.GetComponent<InputField>().text, delegate(bool isSuccess) {
            if (isSuccess) {
                PopupManager.Instance.ShowAlert("登録完了", "誕生日を登録が完了しました。", "OK", delegate (bool isSuccessAlert) {
                    // The label is rebuilt from Me, not from the inputs, after the update
                    // succeeds.
                    this.BirthDay.text = Me.Instance.getBirthM() + "月" + Me.Instance.getBirthD() + "日";
                    this.BirthDayEditBtn.SetActive(false);
                    this.BirthDayAreaBtn.enabled = false;
                    FindObjectOfType<CommonPopupManager>().hiddenBirthdaySettingPopup();

                    //ビギナーミッションを全てクリア済みかどうか
                    if (!UserStatusManager.Instance.AllClearBeginnerMission()) {
                        UserStatusManager.Instance.ClearBeginnerMisson();
                    }
                });
            } else {
                Debug.Log("ERROR");
            }
        });

    }

    /// <summary>
    /// 名前を登録する
    /// </summary>
    public void tappedNameEdit()
    {
        var lastNameObj = this.InputFieldLastName.GetComponent<InputField>();
        var firstNameObj = this.InputFieldFirstName.GetComponent<InputField>();


        // CompareTo(string.Empty) == 0 only catches truly empty input; a field containing only
        // spaces passes.
        if (lastNameObj.text.CompareTo(string.Empty) == 0 || firstNameObj.text.CompareTo(string.Empty) == 0)
        {
            PopupManager.Instance.ShowAlert("入力確認", "未入力の項目があります。", "閉じる", delegate (bool isSuccess) {
                return;
            });
            return;
        }


        // Length counts UTF-16 characters, so the limit of 5 applies equally to half-width input;
        // for example, a 9-letter name is rejected.
        if (lastNameObj.text.Length > 5 || firstNameObj.text.Length > 5)
        {
            PopupManager.Instance.ShowAlert("入力確認", "名前は全角５文字以内で\nお願いします。。", "閉じる", delegate (bool isSuccess) {
                return;
            });
            return;
        }
			
        UpdateUser (lastNameObj.text, firstNameObj.text);
    }


    						
    void UpdateUser(string LastName, string FirstName) {
        
        // On failure, a retry alert is shown and the popup stays open.
        this.tUser.UserUpdateName(LastName, FirstName, 
                delegate (bool isSuccess) {
                    if (isSuccess)
                    {
                        PopupManager.Instance.ShowAlert("登録完了", "名前の登録が完了しました。", "OK", delegate (bool isSuccessAlert) {
                            this.Name.text = Me.Instance.getLastName() + " " + Me.Instance.getFirstName();

                            FindObjectOfType<CommonPopupManager>().hiddenNameEdit();
                            ClearMissonProfile();
                        });
                    }
                    else
                    {
                        PopupManager.Instance.ShowAlert("登録失敗", "名前の登録に失敗しました。\nもう一度お試しください。", "閉じる", delegate (bool isSuccessAlert) {
                        });
                    }
                });
    }

    void ClearMissonProfile() {
        // The mission is cleared only when StringUtil.checkEmpty returns true for all four values:
        // colour, birth day, birth month and food.
        if (StringUtil.checkEmpty(Me.Instance.getColor()) && StringUtil.checkEmpty(Me.Instance.getBirthD()) 
            && StringUtil.checkEmpty(Me.Instance.getBirthM()) && StringUtil.checkEmpty(Me.Instance.getFood())) {
            if (!UserStatusManager.Instance.AllClearBeginnerMission()) {
                UserStatusManager.Instance.ClearBeginnerMisson();
            }
        }       
    }

    public void TappedMyPage() {

        // With no stored last name, the default name is saved first, and the popup closes and the
        // scene changes only if that request succeeds.
        if(Me.Instance.getLastName().Equals(string.Empty)) {
            LoadingManager.Instance.ShowNetWorkLoading();

            this.tUser.UserUpdateName("心葉", "ノア", 
                delegate (bool isSuccess) {
                    if (isSuccess)
                    {
                        CommonPopupManager.Instance.hiddenProfileSettingPopup ();
                        LoadingManager.Instance.HideNetWorkLoading();
                        LoadingManager.Instance.LoadLevelAnime ("Mypage");
                    }
            });
        } else {
            CommonPopupManager.Instance.hiddenProfileSettingPopup ();
            LoadingManager.Instance.LoadLevelAnime ("Mypage");
        }

        // These two events are sent immediately on tap, before and regardless of the name
        // request's result.
        FabricUtil.OnSignUp();
        FabricUtil.OnLogin();
    }
}
