/*
 * Keeps the header's level, lovers-point gauge, free tickets, bought tickets and coin display in
 * step with values read from Chara.instance, Me.Instance and UserStatusManager. Awake makes the
 * first HeaderController the static instance and calls init, which adds the API components, caches
 * the current values and draws every element. After that, Update polls each frame and redraws only
 * the elements whose live value differs from the cache that initValue filled. When setLv sees the
 * level rise, it starts StartLevelUp, which may refresh character data before opening the level-up
 * popup. On the Mypage scene, Start also requests products to show a countdown for a limited-time
 * product.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Api;

public class HeaderController : MonoBehaviour {

	/// <summary>
	/// Only the first HeaderController to wake sets this; any later copy skips init, so its isInit
	/// stays false and its Update does nothing.
	/// </summary>
	public static HeaderController instance;

	public GameObject LevelUpPopup;

	private void Awake(){
		if(instance == null){
			instance = this;
			init();
		}
	}

	private void Start(){
		GetProducts();
		EnabledBtnByIsTutorial();
	}

	private string _CharaId;
	/// <summary>
	/// These cached strings are written only by initValue; Update compares them with the live
	/// values to decide which element to redraw.
	/// </summary>
	private string _LoversPoint;
	private string _FreeTicket;
	private string _BuyTicket;
	private string _Coin;

	public Button LoversLvBtn;
	public Button TicketBtn;
	public Button CoinBtn;
	public Image LvBg;
	public Text Lv;
	public Image Gauge;
	public Button LvPlus;
	public GameObject[] FreeTicket;
	public Text BuyTicket;
	public Button TicketPlus;
	public GameObject NoTicket;
	public Text Coin;
	public Button CoinPlus;
	public Sprite[] LvBgImage;
	public GameObject RemainTimeBalloon;
	public Text RemainTime;

	private Api.CharaAPI CharaData;
	private TUserAPI tUser;
	private TProductAPI tProductAPI;
	/// <summary>
	/// Gates Update, so polling starts only after init has drawn every element once.
	/// </summary>
	private bool isInit = false;
	public bool SettedLv = false;

	public delegate void Action();
	private TProduct[] products;

	/// <summary>
	/// Each API component is added only if it is missing, and isInit is set last so that Update
	/// never runs against undrawn elements.
	/// </summary>
	private void init(){
		if(CharaData == null){
			CharaData = this.gameObject.AddComponent<Api.CharaAPI>();
		}
		if(tUser == null){
			tUser = this.gameObject.AddComponent<TUserAPI>();
		}
		if(tProductAPI == null){
			tProductAPI = gameObject.AddComponent<TProductAPI>();
		}
		this.initValue();
		this.setLvBgImage();
		this.setLv();
		this.setGauge();
		this.setFreeTicket();
		this.setBuyTicket();
		this.setCoin();
		this.isInit = true;
	}

	public void initValue(){
		this._LoversPoint = Chara.instance.getLoversPoint();
		this._FreeTicket = Me.Instance.getFreeTicket();
		this._BuyTicket = Me.Instance.getBuyTicket();
		this._Coin = Me.Instance.getCoin();
	}

	private void Update(){
		if(this.isInit){
			// The level text follows the master level; setLv celebrates a rise.
			if(!this.Lv.text.Equals(UserStatusManager.Instance.GetMasterLevel())){
				this.setLv();
			}
			if(!this._LoversPoint.Equals(Chara.instance.getLoversPoint())){
				this.setGauge();
			}
			if(!_FreeTicket.Equals(Me.Instance.getFreeTicket())){
				this.setFreeTicket();
			}
			if(!_BuyTicket.Equals(Me.Instance.getBuyTicket())){
				this.setBuyTicket();
			}
			if(!_Coin.Equals(Me.Instance.getCoin())){
				this.setCoin();
			}
		}
	}

	/// <summary>
	/// This switches the Button components' enabled flag, so the buttons stay visible but ignore
	/// clicks until isFinishTutorial returns true.
	/// </summary>
	private void EnabledBtnByIsTutorial()
	{
		if (Me.Instance.isFinishTutorial()){
			LoversLvBtn.enabled = true;
			TicketBtn.enabled = true;
			CoinBtn.enabled = true;
		} else {
			LoversLvBtn.enabled = false;
			TicketBtn.enabled = false;
			CoinBtn.enabled = false;
		}
	}

	private void setLvBgImage(){
		// While getIsTutoFinish returns "0", the background uses LvBgImage[5]; otherwise the
		// sprite set in the scene is kept.
		if(Me.Instance.getIsTutoFinish().Equals("0")){
			this.LvBg.sprite = this.LvBgImage[5];
		}
	}

	private void setLv(){
		if(Me.Instance.getIsTutoFinish().Equals("0")){
			this.Lv.text = string.Empty;
			return;
		}
		// The first level set (again after a character change clears SettedLv) is the baseline;
		// a higher level after it starts the level-up popup.
		string level = UserStatusManager.Instance.GetMasterLevel();
		// Example: with SettedLv true, Lv.text "4" and a master level of "5", the popup coroutine
		// starts and the text then becomes "5"; an equal or lower level only updates the text.
		if(this.SettedLv && int.Parse(level) > int.Parse(this.Lv.text)){
			StartCoroutine(StartLevelUp());
		}
		this.Lv.text = level;
		this.SettedLv = true;
	}

	public IEnumerator StartLevelUp(){

		if (int.Parse(UserStatusManager.Instance.GetMasterLevel()) >= 3) {
			
		}

		// The CharaUpdate callback clears this flag, and the loop below polls it each frame. On
		// failure it stays true, so the error dialog shows, the mini loading stays up and the
		// popup does not open.
		var isDownloading = true;
		LoadingManager.Instance.ShowMiniLoading ();

		// Character data is refreshed only when IsClearLoveEndCondition holds; on success, an open
		// CharaStoryController resets its scroll and reloads its story data.
		if (Chara.instance.IsClearLoveEndCondition()) {
			CharaData.CharaUpdate(delegate(bool isSuccess) {
				if (isSuccess) {
					if (FindObjectOfType<CharaStoryController> () != null) {
						FindObjectOfType<CharaStoryController> ().InitScrollPosition ();
						FindObjectOfType<CharaStoryController> ().SetStoryData ();
					}

					isDownloading = false;
					Debug.Log ("Chara Update Success!");

				} else {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
				}
			});
		} else {
			isDownloading = false;
			// With no refresh needed, the popup still waits half a second behind the loading
			// indicator.
			yield return new WaitForSeconds(0.5f);
		}


		// Wait until data acquisition is complete.
		while (isDownloading) {
			yield return null;
		}
		LoadingManager.Instance.HideMiniLoading ();

		CommonMenuPopupAdapter.Instance.ShowLevelUpPopup ();

	}

	public IEnumerator FinishTutorial() {
		LoadingManager.Instance.ShowMiniLoading ();

		// The tutorial-finish request is sent only once LevelUpPopup is active, so its
		// LevelUpController can be reached in the callback.
		while (!LevelUpPopup.activeSelf) {
			yield return null;
		}

		// A new TUserAPI component is added for this request, and the field now points to it
		// instead of the one added by init.
		tUser = this.gameObject.AddComponent<TUserAPI>();
		tUser.TutoFinish(Me.Instance.getPreCharaId(), "4",
			delegate(bool isUserUpdateSuccess){

				LoadingManager.Instance.HideMiniLoading ();
				// On success, AddClickEvent makes the close button also open the first level-up
				// popup; on failure, OnClickTutorialAllFinish is called at once and loads Mypage.
				if(isUserUpdateSuccess) {
					LevelUpPopup.GetComponent<LevelUpController>().AddClickEvent();
				} else {
					LevelUpPopup.GetComponent<LevelUpController>().OnClickTutorialAllFinish();
				}
			}
		);
	}

	private void setGauge(){
		if(Me.Instance.getIsTutoFinish().Equals("0")){
			this.Gauge.fillAmount = 0f;
		} else {
			this.Gauge.fillAmount = this.calGaugeAmount();
		}
	}

	/// <summary>
	/// Raises the fill by 0.02 every 0.01 seconds, tinted red, until it reaches calGaugeAmount,
	/// then restores the original color; from 0.5 to 0.6 this takes about five steps.
	/// </summary>
	private IEnumerator gaugeAnimation(){
		var color = this.Gauge.color;

		while (this.Gauge.fillAmount < this.calGaugeAmount()) {
			this.Gauge.fillAmount += 0.02f;
			this.Gauge.color = new Color(1, 0, 0, 1);
			yield return new WaitForSeconds (0.01f);
		}

		this.Gauge.color = color;
	}

	private void setFreeTicket(){
		// Tickets fill the slots from index 2 down to 0, and NoTicket shows only at zero. Counts
		// outside 0 to 3 leave the slots unchanged, and a non-numeric string makes Int32.Parse
		// throw.
		switch(Int32.Parse(Me.Instance.getFreeTicket())){
		case 0:
			this.FreeTicket[0].SetActive(false);
			this.FreeTicket[1].SetActive(false);
			this.FreeTicket[2].SetActive(false);
			this.NoTicket.SetActive(true);
			break;
		case 1:
			this.FreeTicket[0].SetActive(false);
			this.FreeTicket[1].SetActive(false);
			this.FreeTicket[2].SetActive(true);
			this.NoTicket.SetActive(false);
			break;
		case 2:
			this.FreeTicket[0].SetActive(false);
			this.FreeTicket[1].SetActive(true);
			this.FreeTicket[2].SetActive(true);
			this.NoTicket.SetActive(false);
			break;
		case 3:
			this.FreeTicket[0].SetActive(true);
			this.FreeTicket[1].SetActive(true);
			this.FreeTicket[2].SetActive(true);
			this.NoTicket.SetActive(false);
			break;
		}
	}

	private void setBuyTicket(){
		// Pads the count to four digits with grey zeros: "25" gives loopCnt 2, so the text reads
		// "+" then a grey "00" then "25".
		int loopCnt = 4 - Me.Instance.getBuyTicket().Length;
		string zeros = ZeroCountUpReturn(loopCnt);
		this.BuyTicket.text = "+<color=#666666>" + zeros + "</color>" + Me.Instance.getBuyTicket();
	}

	private void setCoin(){
		// Same padding to six digits: a coin value of "1234" gets a grey "00" in front; values of
		// six or more digits get no zeros.
		int loopCnt = 6 - Me.Instance.getCoin().Length;
		string zeros = ZeroCountUpReturn(loopCnt);
		this.Coin.text = "<color=#666666>" + zeros + "</color>" + Me.Instance.getCoin();
	}

	private string ZeroCountUpReturn(int cnt){
		string zeros = string.Empty;
		// A count of zero or less, which happens when the value is already at or over the width,
		// yields no padding.
		if (cnt <= 0) {
			return zeros;
		} 
		for(int i = 0; i < cnt; i++){
 			zeros += "0";
		}
		return zeros;
	}

	private float calGaugeAmount(){
		float sum = Int32.Parse(Chara.instance.getNextNecessaryPoint());
		float from = Int32.Parse(Chara.instance.getPastNecessaryPoint());
		float current = Int32.Parse(Chara.instance.getLoversPoint());
		// This is the fraction of the way from the past threshold to the next one: past 100, next
		// 200, current 150 gives 1 - 50/100 = 0.5.
		float nValue = sum - from;
		float mValue = sum - current;
		float a_TaiValue = (1f - (float)mValue / (float)nValue);
		return a_TaiValue;
	}

	public void tappedShowShopCoinPopup(){
		CommonPopupManager.instance.viewShopCoinPopup ();
	}

	public void tappedShowShopItemPopup(){
		CommonPopupManager.instance.viewShopItemPopup ();
	}

	public void tappedCloseShopPopup(){
		CommonPopupManager.instance.hiddenShopPopup ();
	}

	public void OnClickLoversPlusBtn()
	{
		// The popup opens only if a CommonMenuPopupAdapter singleton exists; otherwise the tap
		// does nothing.
		if(SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance != null)
		{
			SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.ShowUseCandyPopup();
		}
	}

	private void GetProducts()
	{
		// Products are requested only after the tutorial is finished and only on the Mypage scene.
		// Before the tutorial ends, the balloon is hidden; on other scenes it is left as it is.
		if (Me.Instance.isFinishTutorial())
		{
			if (LoadingManager.Instance.IsMatchSceneName("Mypage"))
			{
				tProductAPI.RequestAll(delegate (bool isSuccess, TProduct[] products_) {
					if (isSuccess)
					{
						products = products_;
						ShowRemainTimeLimitedProduct();
					}
				});
			}
		} else {
			RemainTimeBalloon.SetActive (false);
		}
	}

	private void ShowRemainTimeLimitedProduct(){
		// The first product with a non-empty second_span shows the balloon and starts the timer
		// with that many seconds. If no product has one, the last check leaves the balloon hidden;
		// an empty array changes nothing.
		for (int i = 0; i < products.Length; i++)
		{
			if (StringUtil.isNotNullOrNotEmpty(products[i].second_span))
			{
				RemainTimeBalloon.SetActive(true);
				RemainTime.GetComponent<TimerText>().StartTimer(int.Parse(products[i].second_span));
				break;
			} else {
				RemainTimeBalloon.SetActive(false);
			}
		}
	}
}
