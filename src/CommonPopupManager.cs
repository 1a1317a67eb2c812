using System.Collections;
using UnityEngine;

/// <summary>
/// Opens and closes the popups shared by every scene (profile, news, web pages, settings, help,
/// shop, gifts...) over one dimmed background, Bg. Kept across scene loads. Each view* activates
/// its popup and lets the popup's own OnEnable/Start do its work; each hidden* fades it out and
/// deactivates it.
/// </summary>
public class CommonPopupManager : SingletonMonoBehaviour<CommonPopupManager> {

	/// <summary>
	/// The live manager; one is made on a new GameObject when none lives, as Instance does.
	/// </summary>
	public static CommonPopupManager instance {
		get { return Instance; }
	}

	public GameObject Bg;
	public GameObject GrobalMenu;
	public GameObject OtherPopupObj;
	public GameObject ProfileSettingPopupObj;
	public GameObject NameEditPopupObj;
	public GameObject BirthdaySettingPopupObj;
	public GameObject FavColorPopupObj;
	public GameObject InformationPopupObj;
	public GameObject WebInformationPopupObj;
	public GameObject SettingPopupObj;
	public GameObject HelpPopupObj;
	public GameObject ShopCoinPopupObj;
	public GameObject ShopItemPopupObj;
	public GameObject GiftPopupObj;
	public GameObject RestorePopupObj;
	public GameObject AgeConfirmPopupObj;

	/// <summary>
	/// Shown by WebInformationPopup while its page loads.
	/// </summary>
	public GameObject WebViewLoading;

	/// <summary>
	/// Set when the web page was opened from the restore popup, so closing the page goes back to it.
	/// </summary>
	public bool fromRestore = false;

	protected override void Awake() {
		base.Awake();

		if (Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		// Every popup starts closed; opening one runs its OnEnable.
		GameObject[] popups = new GameObject[] {
			Bg, GrobalMenu, OtherPopupObj, ProfileSettingPopupObj, NameEditPopupObj, BirthdaySettingPopupObj,
			FavColorPopupObj, InformationPopupObj, WebInformationPopupObj, SettingPopupObj, HelpPopupObj,
			ShopCoinPopupObj, ShopItemPopupObj, GiftPopupObj, RestorePopupObj, AgeConfirmPopupObj, WebViewLoading
		};
		for (int i = 0; i < popups.Length; i++) {
			popups[i].SetActive(false);
		}
	}

	#region 共通アニメーション

	public IEnumerator DoLerpAlphaScale(CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, PopupManager.Action callback) {
		return SingletonMonoBehaviour<PopupManager>.Instance.DoLerpAlphaScale(c, fromAlpha, toAlpha, fromScale, toScale, time, callback);
	}

	public void LerpAlphaScale(CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, PopupManager.Action callback) {
		StartCoroutine(DoLerpAlphaScale(c, fromAlpha, toAlpha, fromScale, toScale, time, callback));
	}

	/// <summary>
	/// Fades the object in over 0.5 seconds.
	/// </summary>
	public void OpenLerpAlphaScale(GameObject c, PopupManager.Action callback) {
		StartCoroutine(DoLerpAlphaScale(c.GetComponent<CanvasGroup>(), 0f, 1f, 1f, 1f, 0.5f, callback));
	}

	/// <summary>
	/// Fades the object out over 0.5 seconds; the callback decides whether it is deactivated.
	/// </summary>
	public void CloseLerpAlphaScale(GameObject c, PopupManager.Action callback) {
		StartCoroutine(DoLerpAlphaScale(c.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.5f, callback));
	}

	/// <summary>
	/// Popups open shrinking from 1.4x to 1x over 0.2 seconds.
	/// </summary>
	private void OpenPopup(GameObject popup) {
		popup.SetActive(true);
		StartCoroutine(DoLerpAlphaScale(popup.GetComponent<CanvasGroup>(), 0f, 1f, 1.4f, 1f, 0.2f, null));
	}

	/// <summary>
	/// Popups close growing to 1.4x over 0.15 seconds and are deactivated at the end. A closed
	/// popup stays closed.
	/// </summary>
	private void ClosePopup(GameObject popup) {
		if (!popup.activeSelf) {
			return;
		}
		StartCoroutine(DoLerpAlphaScale(popup.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1.4f, 0.15f, () => {
			popup.SetActive(false);
		}));
	}

	private T GetPopup<T>(GameObject popup) where T : Component {
		T component = popup.GetComponent<T>();
		if (component == null) {
			component = popup.AddComponent<T>();
		}
		return component;
	}

	#endregion

	#region 背景

	/// <summary>
	/// Bg fades in only when inactive, so a second popup reuses the background already showing.
	/// </summary>
	private Coroutine bgHideRoutine;

	public void viewBg() {
		if (bgHideRoutine != null) {
			StopCoroutine(bgHideRoutine);
			bgHideRoutine = null;
			Bg.SetActive(false);
		}
		if (!Bg.activeSelf) {
			Bg.SetActive(true);
			StartCoroutine(DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 0f, 1f, 1f, 1f, 0.2f, null));
		}
	}

	private void hiddenBg() {
		if (Bg.activeSelf) {
			bgHideRoutine = StartCoroutine(DoLerpAlphaScale(Bg.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1f, 0.15f, () => {
				bgHideRoutine = null;
				Bg.SetActive(false);
			}));
		}
	}

	#endregion

	#region メニュー

	public void viewGrobalMenu() {
		viewBg();
		OpenPopup(GrobalMenu);
	}

	public void hiddenGrobalMenu() {
		hiddenBg();
		ClosePopup(GrobalMenu);
	}

	/// <summary>
	/// The menu's "other" page opens over the menu, on the menu's background.
	/// </summary>
	public void viewOtherPopup() {
		GetPopup<OtherPopup>(OtherPopupObj);
		OpenPopup(OtherPopupObj);
	}

	public void hiddenOtherPopup() {
		ClosePopup(OtherPopupObj);
	}

	/// <summary>
	/// お問い合わせページをブラウザで開く
	/// </summary>
	public void tappedContact() {
		GetPopup<OtherPopup>(OtherPopupObj).TappedContect();
	}

	#endregion

	#region プロフィール

	public void viewProfileSettingPopup() {
		GetPopup<ProfileSettingPopup>(ProfileSettingPopupObj);
		viewBg();
		OpenPopup(ProfileSettingPopupObj);
	}

	public void hiddenProfileSettingPopup() {
		hiddenBg();
		ClosePopup(ProfileSettingPopupObj);
	}

	// The three edit popups sit over the profile popup, so the background stays.
	public void hiddenNameEdit() {
		ClosePopup(NameEditPopupObj);
	}

	public void hiddenBirthdaySettingPopup() {
		ClosePopup(BirthdaySettingPopupObj);
	}

	public void hiddenFavColorPopup() {
		ClosePopup(FavColorPopupObj);
	}

	#endregion

	#region お知らせ

	/// <summary>
	/// The news list opens transparent: its OnEnable fetches the news and calls
	/// viewInformationPopupCallBack once the list is built, which fades it in.
	/// </summary>
	public void viewInformationPopup() {
		GetPopup<InformationPopup>(InformationPopupObj);
		InformationPopupObj.GetComponent<CanvasGroup>().alpha = 0;
		InformationPopupObj.SetActive(true);
	}

	public void viewInformationPopupCallBack() {
		viewBg();
		OpenPopup(InformationPopupObj);
	}

	public void viewInformationDetailPopup() {
		OpenPopup(GetPopup<InformationPopup>(InformationPopupObj).InfomationDetailPopup);
	}

	public void hiddenInformationDetailPopup() {
		ClosePopup(GetPopup<InformationPopup>(InformationPopupObj).InfomationDetailPopup);
	}

	public void hiddenInformationPopup() {
		hiddenBg();
		ClosePopup(InformationPopupObj);
	}

	/// <summary>
	/// Deactivates the news list at once, without the fade.
	/// </summary>
	public void InactiveInformationPopup() {
		InformationPopupObj.SetActive(false);
	}

	/// <summary>
	/// お知らせページを自動で表示（マイページ初回表示時）
	/// </summary>
	public void ViewInformationAuto() {
		WebInformationPopup.isShowNews = true;
		OpenWebInformationPopup().ShowInfo();
	}

	#endregion

	#region Webページ

	/// <summary>
	/// The web page popup opens transparent; WebInformationPopup calls
	/// viewWebInformationPopupCallBack when its page has loaded.
	/// </summary>
	private WebInformationPopup OpenWebInformationPopup() {
		WebInformationPopup webInformationPopup = GetPopup<WebInformationPopup>(WebInformationPopupObj);
		WebInformationPopupObj.GetComponent<CanvasGroup>().alpha = 0;
		WebInformationPopupObj.SetActive(true);
		return webInformationPopup;
	}

	/// <summary>
	/// Opens the given page. No load-complete handler is attached for it, so the popup is faded in
	/// straight away.
	/// </summary>
	public void viewWebInformationPopup(string url) {
		WebInformationPopup webInformationPopup = OpenWebInformationPopup();
		webInformationPopup.SetUrl(url);
		webInformationPopup.WebViewObject.gameObject.SetActive(true);
		webInformationPopup.WebViewObject.url = url;
		webInformationPopup.WebViewObject.Load();
		viewBg();
		OpenPopup(WebInformationPopupObj);
	}

	// The help and how-to-play pages, from the menu's buttons.
	public void viewHelpWebPopup() {
		OpenWebInformationPopup().ShowHelp();
	}

	public void viewPlayGamePopup() {
		OpenWebInformationPopup().ShowPlayGame();
	}

	public void viewPlayTalkPopup() {
		OpenWebInformationPopup().ShowPlayTalk();
	}

	public void viewWebInformationPopupCallBack(UniWebView webView) {
		WebViewLoading.SetActive(false);
		viewBg();
		OpenPopup(WebInformationPopupObj);
	}

	/// <summary>
	/// Closes the page but keeps the background for the popup opened next.
	/// </summary>
	public void hiddenWebInformationPopupExpectBg() {
		WebViewLoading.SetActive(false);
		GetPopup<WebInformationPopup>(WebInformationPopupObj).WebViewObject.Hide();
		ClosePopup(WebInformationPopupObj);
	}

	/// <summary>
	/// A page opened from the restore popup goes back to it (the title's, which has no
	/// background); every page closes with the background.
	/// </summary>
	public void hiddenWebInformationPopup() {
		hiddenWebInformationPopupExpectBg();
		if (fromRestore) {
			fromRestore = false;
			OpenPopup(RestorePopupObj);
		}
		hiddenBg();
	}

	/// <summary>
	/// The restore popup makes way for the transfer explanation page; the background stays.
	/// </summary>
	public void hiddenRestorePopupToInfo() {
		ClosePopup(RestorePopupObj);
	}

	#endregion

	#region 設定・ヘルプ

	public void viewSettingPopup() {
		GetPopup<SettingPopup>(SettingPopupObj);
		viewBg();
		OpenPopup(SettingPopupObj);
	}

	public void hiddenSettingPopup() {
		hiddenBg();
		ClosePopup(SettingPopupObj);
	}

	public void viewHelpPopup() {
		GetPopup<HelpPopup>(HelpPopupObj);
		viewBg();
		OpenPopup(HelpPopupObj);
	}

	public void hiddenHelpPopup() {
		hiddenBg();
		ClosePopup(HelpPopupObj);
	}

	public void viewHelpDetailPopup() {
		OpenPopup(GetPopup<HelpPopup>(HelpPopupObj).HelpDetailPopup);
	}

	public void hiddenHelpDetailPopup() {
		ClosePopup(GetPopup<HelpPopup>(HelpPopupObj).HelpDetailPopup);
	}

	#endregion

	#region ショップ・プレゼント

	/// <summary>
	/// 年齢確認（課金前）
	/// </summary>
	public void viewAgeConfirm() {
		viewBg();
		OpenPopup(AgeConfirmPopupObj);
	}

	public void hiddenAgeConfirm() {
		hiddenBg();
		ClosePopup(AgeConfirmPopupObj);
	}

	/// <summary>
	/// ジュエル（課金アイテム）のショップ
	/// </summary>
	public void viewShopCoinPopup() {
		GetPopup<ShopPopup>(ShopCoinPopupObj);
		viewBg();
		OpenPopup(ShopCoinPopupObj);
	}

	/// <summary>
	/// チケット等のショップ
	/// </summary>
	public void viewShopItemPopup() {
		GetPopup<ShopNonProductPopup>(ShopItemPopupObj);
		viewBg();
		OpenPopup(ShopItemPopupObj);
	}

	/// <summary>
	/// Closes whichever shop is open.
	/// </summary>
	public void hiddenShopPopup() {
		hiddenBg();
		ClosePopup(ShopCoinPopupObj);
		ClosePopup(ShopItemPopupObj);
	}

	public void viewGiftPopup() {
		GetPopup<GiftPopup>(GiftPopupObj);
		viewBg();
		OpenPopup(GiftPopupObj);
	}

	public void hiddenGiftPopup() {
		hiddenBg();
		ClosePopup(GiftPopupObj);
	}

	#endregion
}
