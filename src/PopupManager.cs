/*
 * Runs a persistent UI canvas that shows one-button alerts, two-button confirm dialogs and
 * point-gain effects, and routes each dialog's answer to a stored callback. Each Show helper fills
 * in the texts and passes a lambda to ShowAlert or ShowSelect. That lambda runs from
 * OnPressAcceptBtn with true or from OnPressCancelBtn with false. Open and close animations go
 * through DoLerpAlphaScale, whose end callbacks update SelectedPopup and isClick: this shared
 * state picks which of the two confirm panels to use and ignores repeated presses. Several dialogs
 * end by reloading the Splash scene, some after DestroySingletonObjects tears down the persistent
 * game objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Api;
using System.Collections.Generic;

public class PopupManager : SingletonMonoBehaviour<PopupManager> {

	/// <summary>
	/// Receives true when OnPressAcceptBtn runs it and false when OnPressCancelBtn runs it.
	/// </summary>
	public delegate void PopupCallBack(bool isSuccess);

	/// <summary>
	/// Single slot for the answer handler of the dialog shown last; each ShowAlert or ShowSelect
	/// call overwrites it, so only the most recent dialog's handler can run.
	/// </summary>
	private PopupCallBack btnCallback = null;
	public GameObject Alert;
	public Text AlertTitle;
	public Text AlertBody;
	public Text AlertBtn;


	public GameObject Select;
	public Text SelectTitle;
	public Text SelectBody;
	public Text SelectCancelBtn;
	public Text SelectAcceptBtn;


	/// <summary>
	/// Second confirm panel, used when a confirm dialog opens while Select or Alert is current, so
	/// a follow-up question does not reuse the panel that is still fading out.
	/// </summary>
	public GameObject Select2;
	public Text Select2Title;
	public Text Select2Body;
	public Text Select2CancelBtn;
	public Text Select2AcceptBtn;

	public GameObject LoversEffect;
	public GameObject LoversEffectHalf;
	public GameObject EventLoversEffect;
	public GameObject EventLoversEffectHalf;
	public GameObject EventGemEffect;
	public GameObject EventGemEffectHalf;

	/// <summary>
	/// Set true by ShowPointUpEffect; this class never sets it back to false.
	/// </summary>
	public bool IsPlayngPointUpEffect{ get; set;}

	/// <summary>
	/// Press guard: set after a press runs a handler and cleared only when a show animation
	/// finishes, so presses between a dialog closing and the next one finishing its 0.2 s open are
	/// ignored.
	/// </summary>
	private bool isClick = false;
	/// <summary>
	/// The dialog that is currently current; assigned when its open animation ends, and set to null
	/// on a button press before the close animation starts.
	/// </summary>
	private GameObject SelectedPopup = null;

	public GameObject MentePopup;


	/// <summary>
	/// Added in init and used for the name update and candy requests.
	/// </summary>
	private TUserAPI tUser;

	void Update(){
		// The canvas survives scene loads, so its camera reference goes null once a scene's camera
		// is destroyed; it is then looked up again by the object name Main Camera.
		if (gameObject.GetComponent<Canvas>().worldCamera == null) {
			gameObject.GetComponent<Canvas>().worldCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		}
		// Checked every frame, so any UniWebView stays hidden for as long as the maintenance popup
		// is active.
		if(MentePopup.activeInHierarchy && FindObjectOfType<UniWebView>() != null){
			FindObjectOfType<UniWebView>().Hide();
		}
	}

	protected override void Awake(){
		base.Awake ();
		// Keeps the dialogs, and the tUser component added by init, alive across scene changes.
		DontDestroyOnLoad (gameObject);
		init ();
	}

	void init(){
		tUser = gameObject.AddComponent<TUserAPI> ();
	}

	/// <summary>
	/// Activates the full-size heart effect, writes the gain into its Heart (15)/Text child (25
	/// becomes +25) and plays the power-up sound; the effect is only switched on here, never off.
	/// </summary>
	public void ShowPointUpEffect(int addPoint){
		IsPlayngPointUpEffect = true;
		var ue = LoversEffect.gameObject;
		ue.SetActive (true);
		ue.transform.Find("Heart (15)/Text").GetComponent<Text>().text = "+"+addPoint;
		SoundEffectPlayer.Instance.PlayPowerUp ();
	}

	public void ShowPointUpEffectHalf(int addPoint){
		var ue = LoversEffectHalf.gameObject;
		ue.SetActive (true);
		ue.transform.Find("Heart (15)/Text").GetComponent<Text>().text = "+"+addPoint;
		SoundEffectPlayer.Instance.PlayPowerUp ();
	}

	/// <summary>
	/// Event variants also switch off the New child under the heart.
	/// </summary>
	public void ShowEventLoversEffect(int addEventLoversPoint){
		var ue = EventLoversEffect.gameObject;
		ue.SetActive (true);
		ue.transform.Find("Heart (15)/Text").GetComponent<Text>().text = "+"+addEventLoversPoint;
		ue.transform.Find ("Heart (15)/New").gameObject.SetActive (false);
		SoundEffectPlayer.Instance.PlayPowerUp ();


	}

	public void ShowEventLoversEffectHalf(int addEventLoversPoint){
		var ue = EventLoversEffectHalf.gameObject;
		ue.SetActive (true);
		ue.transform.Find("Heart (15)/Text").GetComponent<Text>().text = "+"+addEventLoversPoint;
		ue.transform.Find ("Heart (15)/New").gameObject.SetActive (false);
		SoundEffectPlayer.Instance.PlayPowerUp ();
	}

	/// <summary>
	/// Gem effects write into Text/Text, hide the Stars child and play the item-get sound instead.
	/// </summary>
	public void ShowEventGemEffect(int addEventLoversPoint){
		var ue = EventGemEffect.gameObject;
		ue.SetActive (true);
		ue.transform.Find("Text/Text").GetComponent<Text>().text = "+"+addEventLoversPoint;
		ue.transform.Find ("Stars").gameObject.SetActive (false);
		SoundEffectPlayer.Instance.PlayItemGet ();
	}

	public void ShowEventGemEffectHalf(int addEventLoversPoint){
		var ue = EventGemEffectHalf.gameObject;
		ue.SetActive (true);
		ue.transform.Find("Text/Text").GetComponent<Text>().text = "+"+addEventLoversPoint;
		ue.transform.Find ("Stars").gameObject.SetActive (false);
		SoundEffectPlayer.Instance.PlayItemGet ();
	}


	public void ShowNetWorkErrDialog(){
		// Any running download is stopped first, since the only way out of this alert is a restart
		// from the Splash scene.
		if(FindObjectOfType<DownLoadSceneController>() !=null){
			FindObjectOfType<DownLoadSceneController>().StopDownLoad();
		}
		SoundEffectPlayer.Instance.PlayPopupOpen ();
		ShowAlert ("通信エラー", "アプリを再起動します。", "再起動"
			, (bool isSuccess) => {
				SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Splash");
				return;
			});
	}


	public void TappedTwitter(){
		Application.OpenURL("https://twitter.com/dearmagi");
	}

	public void ReLoadSplash(){
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Splash");

	}

	public void ShowNowMaintenanceDialog(){
		MentePopup.SetActive(true);
	}

	/// <summary>
	/// The button opens the store page and then reloads Splash.
	/// </summary>
	public void ShowAppUpdateDialog(){
		ShowAlert ("アップデート", "新しいバージョンがあります。\nストアへ移動します。", "ストアへ"
			, (bool isSuccess) => {
				Application.OpenURL( "https://play.google.com/store/apps/details?id=com.dordazo.dearmagi");
				SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Splash");
				return;
		});
	}

	public void ShowDateChangeDialog(){
		// Shown only when NoticeTime is not above RemainTime and the tutorial progress parses to 4
		// or more; a non-numeric progress string makes int.Parse throw. Confirming destroys the
		// persistent singletons before reloading Splash.
		if(GameManager.Instance.NoticeTime <= GameManager.Instance.RemainTime && int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) >= int.Parse("4")){
			ShowAlert ("日付変更のお知らせ", "日付が変わりました。\nタイトルへ戻ります。", "OK"
				, (bool isSuccess) => {
					DestroySingletonObjects();
					SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Splash");
					return;
				});
		}
	}

	public void ShowNewYearDialog(){
		// Same alert and teardown as ShowDateChangeDialog, gated by IsShowNewYearDialog instead of
		// the time check.
		if(GameManager.Instance.IsShowNewYearDialog && int.Parse(SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish()) >= int.Parse("4")){
			ShowAlert ("日付変更のお知らせ", "日付が変わりました。\nタイトルへ戻ります。", "OK"
				, (bool isSuccess) => {
					DestroySingletonObjects();
					SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Splash");
					return;
				});
		}
	}

	/// <summary>
	/// Notices like this pass a handler that does nothing, so the button only closes the popup.
	/// </summary>
	public void ShowAlertUnRelase(TEpisode _episode){
		ShowAlert ( _episode.episode_name +" "+ _episode.episode_title, "まだ解放できません。", "閉じる"
			, (bool isSuccess) => {
				return;
			});
	}

	public void ShowAlertChangeCharaComplete(string newCharaId){
		ShowAlert ( "キャラクター変更完了", "キャラクターを " + Chara.instance.getCharaName() + " に変更しました。", "閉じる"
			, (bool isSuccess) => {
				// Closing this result also closes the character-change popup if it is still open.
				if(SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.CharaChangePopup.activeSelf) {
					SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.HideCharaChangePopup();
				}
				return;
			});
	}

	public void ShowAlertEventEpisodeCommingSoon(){
		ShowAlert ( "Comming Soon!", "今後のイベント開催をお楽しみに！", "閉じる"
			, (bool isSuccess) => {
				return;
			});
	}

	public void ShowEventUpdateDialog(){
	}

	public void ShowSelectCacheClear(){
		ShowSelect ( "ダウンロードデータの削除", "ダウンロードデータおよびトーク履歴を削除します。\n(削除完了まで時間がかかる場合があります)"
			, (bool isSuccess) => {
				// On acceptance the setting, other and global menu popups are closed and the
				// Splash load is started before Caching.CleanCache empties the cached downloaded
				// asset data.
				if(isSuccess){
					FindObjectOfType<CommonPopupManager>().hiddenSettingPopup();
					FindObjectOfType<CommonPopupManager>().hiddenOtherPopup();
					FindObjectOfType<CommonPopupManager>().hiddenGrobalMenu();
					SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
					SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
					SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Splash");
					Caching.CleanCache();
				}
				return;
			});
	}

	public void ShowSelectNameSetting(string lastName, string firstName){
		ShowSelect ( "名前設定", lastName + "  " + firstName + "\nでよろしいですか？\n\n※名前は後から変更できます。\n※他のユーザーには公開されません。"
			, (bool isSuccess) => {
				if(isSuccess){
					SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
					// The name is sent only after the user confirms. Success fires the sign-up and
					// login analytics hooks and hides the mini loading indicator; failure shows
					// the restart alert.
					tUser.UserUpdateName(lastName, firstName, (bool isUserUpdateSuccess) => {
						if(isUserUpdateSuccess){
							FabricUtil.OnSignUp();
							FabricUtil.OnLogin();
							MobileInsightUtil.OnSignUp();
							MobileInsightUtil.OnLogIn();
							Debug.Log("User Update Success!");
							SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
						}else{
							ShowNetWorkErrDialog();
						}
						return;
					});
				}
				return;
			});
	}

	public void ShowSelectCharaChange(string preCharaId){
		ShowSelect ( "キャラクター変更", "<size=43>キャラクターを【" + Chara.instance.getCharaName (preCharaId) + "】に変更します。\nよろしいですか？\n\n※現在選択しているキャラクターの親密度、ストーリー、GAOトーク、スチル、アイテム等は失われません。</size>"
			, (bool isSuccess) => {
				if(isSuccess){
					// The id passed in is the character to switch to; CharaStoryController
					// performs the change.
					FindObjectOfType<CharaStoryController>().ChangeCharaId(preCharaId);
				}
				return;
			});
	}


	/// <summary>
	/// Accepting goes straight to ConsumeTicket with no ticket count check, unlike the paid episode
	/// dialogs.
	/// </summary>
	public void ShowSelectPrologue(MapCell _episode){
		ShowSelect ( _episode.episode_name +" "+ _episode.episode_title, "ストーリーを開始しますか？\n※プロローグではチケットは消費されません。"
			, (bool isSuccess) => {
				if(isSuccess){
					FindObjectOfType<CharaStoryController>().ConsumeTicket(_episode);
				}
				return;
			});
	}

	/// <summary>
	/// The saved episode (save_episode_id) was paid for when it was opened, so resuming it uses no
	/// ticket. It is one of the characters' story-tab episodes, or else a map episode
	/// (MapConfirmTicketController saves those under the same key), looked up in map.php;
	/// declining, or an episode in neither, opens the story list.
	/// </summary>
	public void ShowSelectHaveSaveEpisode(){
		// GetInt returns 0 when nothing was saved, giving "0"; ids are compared as strings against
		// episode_id.
		string savedId = PlayerPrefs.GetInt("save_episode_id").ToString();
		MapCell saved = null;
		// A null Status skips the search. There is no break, so if an id repeats the last matching
		// episode wins.
		for (int i = 0; Chara.instance.Status != null && i < Chara.instance.Status.Length; i++)
			foreach (MapCell e in Chara.instance.Status[i].t_episode)
				if (e.episode_id.Equals(savedId)) saved = e;
		ShowSelect ( "ストーリーの再開", "読みかけのストーリーがあります。\n続きから読みますか？"
			, (bool isSuccess) => {
				// Only an accepted resume with no local match makes a map request. The lambda
				// assigns the captured saved variable, so a failed request (isMap false) or no
				// match leaves it null and the story list opens.
				if(isSuccess && saved == null){
					gameObject.AddComponent<MapAPI>().RequestInit((bool isMap, Map map) => {
						for (int i = 0; isMap && i < map.chapter.Length; i++)
							foreach (MapCell e in map.chapter[i].map_cell)
								if (e.episode_id.Equals(savedId)) saved = e;
						ResumeSaveEpisode(saved);
					});
				}else{
					// Declining passes null, so the story list opens even when the episode was
					// found.
					ResumeSaveEpisode(isSuccess ? saved : null);
				}
				return;
			});
	}

	/// <summary>
	/// Writes the episode and its flag saved under save_is_special into StoryController's static
	/// fields, then loads the Story scene; null opens the character story tab through
	/// FooterController instead.
	/// </summary>
	void ResumeSaveEpisode(MapCell saved){
		if(saved != null){
			StoryController.isSpecial = PlayerPrefs.GetInt("save_is_special");
			StoryController.episode = saved;
			SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Story");
		}else{
			FooterController.instance.activeCharaStory();
		}
	}

	public void ShowSelectReadEpisode(MapCell _episode){
		ShowSelect ( _episode.episode_name +" "+ _episode.episode_title, "チケットを"+_episode.ticket+"枚消費して\nストーリーを開始しますか？"
			, (bool isSuccess) => {
				if(isSuccess){
					// Plain episodes reset the special flag to 0 before any ticket check.
					StoryController.isSpecial = 0;
					// Free and bought ticket counts are checked separately, not added together.
					// With 2 free, 2 bought and a cost of 3, neither test passes, ConsumeTicket is
					// not called and the dialog simply closes.
					if(int.Parse(SingletonMonoBehaviour<Me>.Instance.getFreeTicket()) >= int.Parse(_episode.ticket) || int.Parse(SingletonMonoBehaviour<Me>.Instance.getBuyTicket()) >= int.Parse(_episode.ticket)){
						FindObjectOfType<CharaStoryController>().ConsumeTicket(_episode);
					}
				}
				return;
			});
	}

	public void ShowSelectReadSpecialEpisode(MapCell _episode){
		string txt = string.Empty;
		// An is_special of 1 or 2 chooses the body text; any other value leaves the body empty.
		if(_episode.is_special.Equals("1")){
			txt = "チケットを"+_episode.ticket+"枚消費して\nボイス付きストーリーを開始しますか？";
		}else if(_episode.is_special.Equals("2")){
			txt = "チケットを"+_episode.ticket+"枚消費して\nスチル＆ボイス付きストーリーを開始しますか？";
		}
		ShowSelect ( _episode.episode_name +" "+ _episode.episode_title, txt
			, (bool isSuccess) => {
				if(isSuccess){
					// The flag is parsed from is_special, so a non-numeric value throws here.
					StoryController.isSpecial = int.Parse( _episode.is_special );
					if(int.Parse(SingletonMonoBehaviour<Me>.Instance.getFreeTicket()) >= int.Parse(_episode.ticket) || int.Parse(SingletonMonoBehaviour<Me>.Instance.getBuyTicket()) >= int.Parse(_episode.ticket)){
						FindObjectOfType<CharaStoryController>().ConsumeTicket(_episode);
					}
				}
				return;
			});
	}

	public void ShowSelectBuyItem(){
		// Supplies its own button labels through the five-argument ShowSelect.
		ShowSelect ( "チケットが足りません", "チケットが不足しています。\nSHOPでチケットを購入しますか？", "いいえ", "チケット購入へ"
			, (bool isSuccess) => {
				if(isSuccess){
					CommonPopupManager.instance.viewShopItemPopup();
				}
				return;
			});
	}

	public void ShowSuccessBuyTicket( string ticketAmount, MapCell _episode ){
		ShowSelect ( "チケットを購入完了", "チケットを"+ticketAmount+"枚購入しました。\n\n「"+_episode.episode_name+" "+_episode.episode_title+"」を読みますか？"
			, (bool isSuccess) => {
				if(isSuccess){
					FindObjectOfType<CharaStoryController>().ConsumeTicket(_episode);
				}
				return;
			});
	}

	public void ShowSelectBuyCoin(){
		ShowSelect ( "ジュエルが足りません", "ジュエルが不足しています。\nジュエルを購入しますか？", "閉じる", "ジュエル購入へ"
			, (bool isSuccess) => {
				if(isSuccess){
					FindObjectOfType<CommonPopupManager>().viewShopCoinPopup();
				}
				return;
			});
	}

	public void ShowSelectBuyCandy(){
	}

	public void ShowSelectUseCandy(string amount, int effectAmount){
		ShowSelect ( string.Empty, "キャンディを"+amount+"個使います。\nよろしいですか？", "いいえ", "はい"
			, (bool isSuccess) => {
				if(isSuccess){
					SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
					// The new total is sent, not the amount used: with 5 candies and amount 3, the
					// value 2 is sent.
					int changeCandyAmount = int.Parse(SingletonMonoBehaviour<Me>.Instance.getCandy()) - int.Parse(amount);
					tUser.UseCandy( changeCandyAmount, (bool isUserUpdateSuccess) => {
						// The mini loading indicator is hidden before the result is checked, on
						// both paths.
						SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
						if(isUserUpdateSuccess){
							// Points scale with the count used: effectAmount 10 and amount 3 add
							// 30 through UserStatusManager.
							int totalEffect = effectAmount * int.Parse(amount);
							SingletonMonoBehaviour<UserStatusManager>.Instance.AddPoint(totalEffect);
						}else{
							ShowNetWorkErrDialog();
						}
						return;
					});
				}
				return;
			});
	}

	public void ShowSelectDontHaveCandy(){
		ShowSelect ( "キャンディが足りません", "キャンディが不足しています。\nSHOPでキャンディを購入しますか？", "いいえ", "キャンディ購入へ"
			, (bool isSuccess) => {
				if(isSuccess){
					CommonPopupManager.instance.viewShopItemPopup();
				}
				return;
			});
	}

	public void ShowSelectDontHaveEventCandy(){
	}

	/// <summary>
	/// The callback and texts are set at once, but SelectedPopup and isClick change only when the
	/// 0.2 s fade-in and 1.4-to-1 scale finish.
	/// </summary>
	public void ShowAlert(string title, string body, string btnLabel, PopupCallBack callback){
		btnCallback = callback;
		AlertTitle.text = title;
		AlertBody.text = body;
		AlertBtn.text = btnLabel;

		StartCoroutine( DoLerpAlphaScale( Alert.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, delegate() {
			SelectedPopup = Alert;
			isClick = false;
			return; 
		}));
	}

	/// <summary>
	/// Chooses the panel from SelectedPopup: with nothing current or Select2 current it opens
	/// Select; with Select or Alert current it opens Select2.
	/// </summary>
	public void ShowSelect(string title, string body, PopupCallBack callback){
		if(SelectedPopup == Select2 || SelectedPopup == null){
			ShowSelect( title, body, "いいえ", "はい", callback );
		}else{
			ShowSelect2( title, body, "いいえ", "はい", callback );
		}
	}

	/// <summary>
	/// If Select is current, the request moves to Select2. ShowSelect2 sends requests made while
	/// Select2 is current back here, where SelectedPopup is then not Select, so the two methods
	/// hand off at most once.
	/// </summary>
	public void ShowSelect(string title, string body, string noLabel, string yesLabel, PopupCallBack callback){
		if(SelectedPopup == Select){
			ShowSelect2( title, body, noLabel, yesLabel, callback );
		}else{
			btnCallback = callback;
			SelectTitle.text = title;
			SelectBody.text = body;
			SelectCancelBtn.text = noLabel;
			SelectAcceptBtn.text = yesLabel;
			StartCoroutine( DoLerpAlphaScale( Select.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, delegate() {
				SelectedPopup = Select;
				isClick = false;
				return; 
			}));
		}
	}

	private void ShowSelect2(string title, string body, string noLabel, string yesLabel, PopupCallBack callback){
		if(SelectedPopup == Select2){
			ShowSelect( title, body, noLabel, yesLabel, callback );
		}else{
			btnCallback = callback;
			Select2Title.text = title;
			Select2Body.text = body;
			Select2CancelBtn.text = noLabel;
			Select2AcceptBtn.text = yesLabel;
			StartCoroutine( DoLerpAlphaScale( Select2.GetComponent<CanvasGroup>(), 0, 1, 1.4f, 1, 0.2f, delegate() {
				SelectedPopup = Select2;
				isClick = false;
				return; 
			}));
		}
	}

	/// <summary>
	/// The handler runs before SelectedPopup is cleared, so a dialog opened from inside it sees the
	/// closing panel as current and uses the other one. That dialog's open animation then resets
	/// isClick.
	/// </summary>
	public void OnPressAcceptBtn(){
		if(isClick)return;

		if (btnCallback != null) {
			btnCallback(true);
			isClick = true;
		}
		if (SelectedPopup != null) {
			GameObject popup = SelectedPopup;
			HiddenPopup(popup);
			SelectedPopup = null;
		}
	}

	/// <summary>
	/// Runs the handler with false and then empties the slot.
	/// </summary>
	public void OnPressCancelBtn(){
		if(isClick)return;

		if (btnCallback != null) {
			btnCallback(false);
			btnCallback = null;
			isClick = true;
		}
		if (SelectedPopup != null) {
			GameObject popup = SelectedPopup;
			HiddenPopup(popup);
			SelectedPopup = null;
		}
	}

	/// <summary>
	/// Reverses the open animation over 0.2 s: alpha goes from 1 to 0 while the scale grows from 1
	/// to 1.4, then the object is deactivated.
	/// </summary>
	public void HiddenPopup(GameObject obj){	
		StartCoroutine( DoLerpAlphaScale( obj.GetComponent<CanvasGroup>(), 1, 0, 1f, 1.4f, 0.2f, delegate() {
			obj.SetActive(false);
			return; 
		}));
	}

	public delegate void Action();

	/// <summary>
	/// Activates the object and applies the start values. Each frame it adds Time.deltaTime and
	/// lerps alpha and uniform scale, with Mathf.Lerp clamping t at 1. At the end it snaps to the
	/// final values and runs the callback. At 60 frames per second, 0.2 s takes about 12 to 13
	/// frames.
	/// </summary>
	public IEnumerator DoLerpAlphaScale( CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback )
	{
		float timer = 0;
		c.gameObject.SetActive( true );
		c.alpha = fromAlpha;
		c.gameObject.GetComponent<RectTransform>().localScale = new Vector2( fromScale, fromScale );
		while (timer <= time)
		{
			timer += Time.deltaTime;
			c.alpha = Mathf.Lerp( fromAlpha, toAlpha, timer / time );
			c.gameObject.GetComponent<RectTransform>().localScale = new Vector2( Mathf.Lerp( fromScale, toScale, timer / time ), Mathf.Lerp( fromScale, toScale, timer / time ) );
			yield return null;
		}
		c.alpha = toAlpha;
		c.gameObject.GetComponent<RectTransform>().localScale = new Vector2( toScale, toScale );
		if(callback != null) 
			callback();
	}

	/// <summary>
	/// Destroys the GameObjects of whichever persistent singletons exist, then clears
	/// DataDownloader.isFinishDL. The date-change dialogs call this before returning to Splash.
	/// </summary>
	public void DestroySingletonObjects(){
		if (SingletonMonoBehaviour<Me> .Instance != null)
			Destroy (SingletonMonoBehaviour<Me> .Instance.gameObject);
		if (Chara .instance != null)
			Destroy (Chara .instance.gameObject);
		if (SingletonMonoBehaviour<UserStatusManager> .Instance != null)
			Destroy (SingletonMonoBehaviour<UserStatusManager> .Instance.gameObject);
		if (!SingletonMonoBehaviour<SocketIOManager>.HasInstance && SingletonMonoBehaviour<SocketIOManager> .Instance != null)
			Destroy (SingletonMonoBehaviour<SocketIOManager> .Instance.gameObject);
		if (GameManager .Instance != null)
			Destroy (GameManager .Instance.gameObject);
		if (NativeReciver.Instance != null)
			Destroy (NativeReciver.Instance.gameObject);


		DataDownloader.isFinishDL = false;
	}
}
