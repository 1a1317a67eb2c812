/*
 * Builds the login-bonus calendar from UserStatusManager's bonus list. Each day becomes one grid
 * cell, with its stamp already shown, animated in, or hidden. A claimable day animates its stamp,
 * then opens the get popup. Confirming the popup sends UpdateLoginBonus to the server. The reply
 * may clear beginner mission "9", refreshes the badges, and can hand over to the beginner or
 * comeback bonus box.
 */
using UnityEngine;
using System;
using System.Collections;
using Api;
using UnityEngine.UI;

public class LoginBonusController : MonoBehaviour {
  public static LoginBonusController instance;
	public GameObject ItemGrid;

	public GameObject LoginBonusItem;

  public GameObject LoginBonusGetPopup;
	public Image ItemImgOnPopup;
  public Text ItemTextOnPopup;

  public Sprite CoinGetSp;
	public Sprite GachaTicket;
	public Sprite HPDrinkSp;
	public Sprite TPDrinkSp;

  public GameObject LoginBonusBeginnerBox;
  public GameObject LoginBonusComebackBox;

	private TLoginBonus[] LoginBonuses;
	private UserStatusAPI UserStatusAPI;

  public Image Bg;
  public Sprite[] BackGrounds;

  void Awake(){
    UserStatusAPI = this.gameObject.AddComponent<UserStatusAPI>();

    // 初心者ログボの時背景固定
    if (UserStatusManager.Instance.GetIsLoginBeginner().Equals("1"))
    {
      // BackGrounds[0] is kept for beginners. Random.Range(1, 7) on ints excludes 7, so others get
      // an index from 1 to 6 and the array needs at least seven sprites.
      Bg.sprite = BackGrounds[0];
    }
    else {
      var num = UnityEngine.Random.Range(1, 7);
      Bg.sprite = BackGrounds[num];
    }
  }

	// Use this for initialization
	void Start () {

    LoginBonuses = UserStatusManager.Instance.getLoginBonus ();

    // With no bonus data the whole screen removes itself, and nothing below runs.
    if(LoginBonuses == null){
      Destroy (this.gameObject);
      return;
    }

    StartLoginBonusProcess ();

    Debug.Log ("LoginBonusController :: Start");

    SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMStory("loginbonus");
	}

	public void StartLoginBonusProcess(){
		SetGrid ();
	}

	private void SetGrid(){
    for (int i = 0; i < LoginBonuses.Length;  i++) {
      var cell = Instantiate (LoginBonusItem) as GameObject;
      cell.transform.SetParent (ItemGrid.transform);
      // SetParent keeps the world transform by default, so the scale is reset to 1 to match the
      // grid.
      cell.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
      // int.Parse throws if amount is not a plain integer string.
      cell.transform.Find("CountArea").GetComponent<NumberText2Image>().SetNumber(int.Parse(LoginBonuses[i].amount));

			SetItemImg (LoginBonuses[i], cell);

      if (LoginBonuses[i].has_get.Equals("1")) {
        // Disabling the Animator shows the stamp in its final pose with no replay, for days
        // already taken.
        cell.transform.Find("Stamp").GetComponent<Animator>().enabled = false;
        cell.transform.Find("Stamp").gameObject.SetActive(true);
        cell.transform.Find("Stamp").gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
      } else if (LoginBonuses[i].can_get.Equals("1")) {
        StartCoroutine(DelayGetAnimation(cell));
        // Every claimable day writes the one shared popup, so with several the last one processed
        // sets the image and text.
        SetGetPopupItemImg(LoginBonuses[i], cell);

        // 初心者の場合は２日目にもらえるログボを受け取ったら、ミッション終了
        if (!UserStatusManager.Instance.AllClearBeginnerMission() && LoginBonuses[i].elasped_days != null && LoginBonuses[i].elasped_days.Equals("2") && LoginBonuses[i].can_get.Equals("1")) {
          UserStatusManager.Instance.ClearBeginnerMisson("9");
        }
      } else if (LoginBonuses[i].has_get.Equals("0")) {
        cell.transform.Find("Stamp").gameObject.SetActive(false);
      }
		}
  }

  /// <summary>
  /// The stamp appears 0.7 s after the call and the popup 1.2 s later, 1.9 s in all.
  /// </summary>
  private IEnumerator DelayGetAnimation(GameObject cell) {
    yield return new WaitForSeconds (.7f);
    cell.transform.Find("Stamp").gameObject.SetActive(true);
    yield return new WaitForSeconds (1.2f);

    OnClickShowLoginBonusGet ();
  }

  private void SetItemImg(TLoginBonus lb, GameObject cell){
    // An item_kind outside "1", "3", "17" and "18" leaves the prefab's icon unchanged.
    // SetGetPopupItemImg uses the same codes.
    switch (lb.item_kind) {
    case "1":
      cell.transform.Find("Icon").GetComponent<Image> ().sprite = CoinGetSp;
      break;
    case "3":
      cell.transform.Find("Icon").GetComponent<Image> ().sprite = GachaTicket;
      break;
    case "17":
      cell.transform.Find("Icon").GetComponent<Image> ().sprite = HPDrinkSp;
      break;
    case "18":
      cell.transform.Find("Icon").GetComponent<Image> ().sprite = TPDrinkSp;
      break;
    }
 }

  private void SetGetPopupItemImg(TLoginBonus lb, GameObject cell) {
    switch (lb.item_kind)
    {
      case "1":
        ItemImgOnPopup.sprite = CoinGetSp;
        ItemTextOnPopup.text = "ジュエルx" + lb.amount + "GET！";
        break;
      case "3":
        ItemImgOnPopup.sprite = GachaTicket;
        ItemTextOnPopup.text = "ガチャチケットx" + lb.amount + "GET！";
        break;
      case "17":
        ItemImgOnPopup.sprite = HPDrinkSp;
        ItemTextOnPopup.text = "パワードリンクx" + lb.amount + "GET！";
        break;
      case "18":
        ItemImgOnPopup.sprite = TPDrinkSp;
        ItemTextOnPopup.text = "スキップドリンクx" + lb.amount + "GET！";
        break;
    }
  }

  private void SetBonusText(TLoginBonus lb){

  }

  public void OnClickShowLoginBonusGet(){
    LoginBonusGetPopup.SetActive(true);
  }

	public void OnClickGetPopupOk(){

    // The mini loading overlay is hidden in the callback on success and failure alike.
    SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
    UserStatusAPI.UpdateLoginBonus(
      (bool isSuccess, UserStatus us) =>{
        if (isSuccess)
        {
          Debug.Log("###########################################OnClickGetPopupOk");
          if (us != null)
          {
            for (var i = 0; i < us.t_login_bonus.Length; i++) {
              // Any received bonus with need_days of 2 or more clears mission "9". The break keeps
              // it from being cleared twice.
              if (int.Parse(us.t_login_bonus[i].need_days) >= 2 && us.t_login_bonus[i].has_get.Equals("1")) {
                UserStatusManager.Instance.ClearBeginnerMisson("9");
                break;
              }
            }
          }
          SingletonMonoBehaviour<UserStatusManager>.Instance.UpdateBadges();

          // The beginner box takes priority over the comeback box. If neither exists, this screen
          // stays active.
          if (UserStatusManager.Instance.getLoginBonusBeginner() != null)
          {
              LoginBonusBeginnerBox.SetActive(true);
              this.gameObject.SetActive(false);
          }
          else if (UserStatusManager.Instance.getLoginBonusComeback() != null)
          {
              LoginBonusComebackBox.SetActive(true);
              this.gameObject.SetActive(false);
          }
        }
        else
        {
          SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
        }

        SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
      }
    );
  }

	public void ActiveLoginBonus(){
		this.gameObject.transform.Find("Bg").gameObject.SetActive(true);
	}

	public void InActiveLoginBonus(){
		this.gameObject.transform.Find("Bg").gameObject.SetActive(false);
	}

	private void RegistTicketLocalNorification(){
		NativeReciver.Instance.CancelLocalNotificationById (1);
    // The code counts seconds until the next 22:00 local time. At 23:30, seconds is 84600, so
    // resultTime = 86400 − 84600 + 79200 = 81000, which is 22.5 hours. Notification id 1 is
    // cancelled first, so only one stays pending.
    var seconds = DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;
    var RegistHour = 22;
    var RegistMinute = 00;
    var RegistSecond =  00;
    var RegistSeconds = RegistHour * 3600 + RegistMinute * 60 + RegistSecond;
    var margeTime = 5*3600;
    var dayTime = 24 * 3600;
    var resultTime = 0;
    if (seconds < RegistSeconds) {
      resultTime = RegistSeconds - seconds;
    } else {
      resultTime = dayTime - seconds + RegistSeconds;
    }
		NativeReciver.Instance.RegistLocalNotification (1, "今日の無料チケットはもう使った？？", "気になるストーリーの続きを今すぐCHECK★", resultTime);
	}
}
