/*
 * Runs the gacha screen: each time it is enabled it asks Gacha2API for the lineup, item and sample
 * data, then turns on the draw buttons, candy texts and coin badges according to the flags and
 * prices in gacha[0], the only lineup entry read. It also starts the rotating banner images and a
 * self-repeating voice sample loop. A draw goes from a confirmation popup through a local coin
 * check, the draw request and sequential thumbnail downloads, then through a tap-by-tap reveal
 * animation, to a result popup. Closing that popup clears the result state and calls GachaSetting
 * again. flagGachaType is set on tap and read by the draw, result and close steps, and drewItems
 * and DrewSprites are index-aligned arrays that the reveal walks with itemIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Api;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GachaController : MonoBehaviour
{	
	public GameObject GachaObj;
	public Button fiveGachaBtn;
	public Button SingleGachaButton;

	public Text FiveGachaPrice;
	public Text SingleGachaPrice;

	//ガチャトップ画面背景
	public GameObject GachaMain;
	public GameObject GachaMainImg;
	/// <summary>
	/// Set to true once at least one banner image is on screen, so later GachaSetting calls (for
	/// example after closing a result popup) do not download and instantiate the banners again; it
	/// stays false when no image loaded, so the next call retries.
	/// </summary>
	private bool isShowMain;

	//フェード時間
	private const float FADE_TIME = 5.0f;

	//１回ガチャ結果ポップアップ
	#region
	public GameObject SingleResultPopup;
	public Text SingleItemKindText;
	public Text SingleItemGetText;
	public Image SingleItemImg;
	public GameObject SingleCandyText;
	#endregion

	//５連ガチャ結果ポップアップ
	#region
	public GameObject FiveResultPopup;
	public Text FiveItemKindText;
	public Text FiveItemGetText;
	public GameObject FiveCandyText;
	public GameObject FiveItemList;
	#endregion

	//ガチャ排出リストポップアップ
	#region
	public GameObject AvatarTab;
	public GameObject VoiceTab;
	public GameObject StampTab;

	public Image ItemDetailImg;
	public Text ItemDetailName;
	public Text ItemDetailDescription;
	public GameObject GachaItemList;
	#endregion

	//ガチャ演出
	public GameObject GachaAnime;

	//ガチャの種類（１回⇒１、５回⇒５）
	private int flagGachaType;
	//ガチャの種類を判断する為の定数
	private const int IS_ONE = 1;
	/// <summary>
	/// flagGachaType is compared with IS_ONE and IS_FIVE, and its value is also sent as a string to
	/// RequestDraw, so the server receives "1" or "5".
	/// </summary>
	private const int IS_FIVE = 5;

	//ガチャフラグ（1で引ける）
	private const string PROPATY_CAN_DRAW = "1";

	//ガチャ結果表示用の画像格納場所（演出用）
	public Image itemImage;
	//ガチャ演出用カウンタ
	private int itemIndex;
	//ガチャ引いて帰ってきた情報格納用
	private TItem[] drewItems;

	#region
	/// <summary>
	/// Each Grid is the parent that item rows are placed under, and each List is the template that
	/// tappedShowGachaItemList instantiates once per matching item.
	/// </summary>
	public GameObject GachaAvatorGrid;
	public GameObject GachaAvatorList;

	public GameObject GachaVoiceGrid;
	public GameObject GachaVoiceList;

	public GameObject GachaStampGrid;
	public GameObject GachaStampList;
	#endregion

	/// <summary>
	/// Assigned to images when they are reset, so they show nothing instead of the previous result.
	/// </summary>
	public Sprite Transparent;
	/// <summary>
	/// Only this icon's Button is used here; it is enabled and disabled together with the five-draw
	/// button.
	/// </summary>
	public Image ChibiCharaIcon;
	public Sprite ChibiCharaIconShishio;
	public Sprite ChibiCharaIconChitose;
	public Sprite ChibiCharaIconKyosuke;
	public Sprite ChibiCharaIconShiro;
	public Sprite ChibiCharaIconYuto;

	/// <summary>
	/// Badges show how many draws the current coin count covers; SetGachaBadge fills them.
	/// </summary>
	public GameObject SingleGachaBadge;
	public GameObject FiveGachaBadge;

	//ガチャサンプル用スナップ
	public ScrollSnapSelector2 ScrollSnap;

	//ガチャ画像格納場所
	public Sprite [] DrewSprites;

	//背景変更用スクリプト
	public GachaBgColorChanger BgChanger;

	//csvから抜いた各ガチャラインナップ情報
	private TGacha[] gacha;
	//csvから抜いた全ガチャ情報
	private TItem[] allGachaItems;

	/// <summary>
	/// These three components are created in Awake on this same GameObject.
	/// </summary>
	private ResRequest resRequest;
	private Gacha2API gachaAPI;

	//ガチャが引けるかどうかのフラグ
	public bool canPlay;
	//サンプル音声ページ用素材
	#region
	public GameObject SampleVoiceBg;
	public Image SampleVoiceImg;
	public GameObject MiniLoading;
	public GameObject GaoTalkIcon;
	#endregion
	//ガチャ演出中か（演出中はサンプルストップ用）
	public bool IsPlayingGachaAnimation;

	#region
	//ガチャサンプル用カウンタ
	private int cnt;
	//ガチャサンプル用情報格納用
	private TGachaSample[] GachaSamples;
	//ガチャサンプル再生用コルーチン
	Coroutine SampleVoiceCoroutine;
	#endregion
	CachingLoadAssetBundle cachingLoadAssetBundle;

	/// <summary>
	/// Awake runs before OnEnable on the same object, so the API and loader components already
	/// exist when OnEnable calls GachaSetting.
	/// </summary>
	private void Awake()
	{
		resRequest = gameObject.AddComponent<ResRequest>();
		gachaAPI = gameObject.AddComponent<Gacha2API>();
		cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
	}
	
	private void OnEnable()
    {
		// Reports a content view each time the screen is enabled.
		FabricUtil.OnContentView("Gacha");
		//初めてガチャ画面に遷移した時軽くaler出す
		if (int.Parse(Me.Instance.getIsTutoFinish()) >= int.Parse("4") && !PlayerPrefs.HasKey("is_first_view_gacha")) {
			PopupManager.Instance.ShowAlert ("ガチャについて", "【ガチャ】では、アバター、ボイス、GAOトーク用スタンプなどがGETできるよ！\nアイテムによっては彼からのGAOトークが届くかも…？さっそくチャレンジしてみよう！", "OK", (bool isSuccess) => {
				PlayerPrefs.SetInt ("is_first_view_gacha", 1);
			});
		}	
		// Runs on every enable, so buttons, badges and samples are refreshed whenever the screen
		// is shown again.
		GachaSetting ();
    }

	private void OnDisable()
	{
		// Clears the sample coroutine handle, so OnClickSample and GachaSetting start a fresh loop
		// when the screen is shown again.
		InitSampleVoiceSetting();
	}

	//ガチャに関する初期設定
  	public void GachaSetting()
	{
		// Buttons stay disabled until a successful settings response turns them on; if the request
		// fails they remain disabled.
		fiveGachaBtn.interactable = false;
		SingleGachaButton.interactable = false;
		ChibiCharaIcon.GetComponent<Button>().interactable = false;

		SingleCandyText.SetActive (false);
		FiveCandyText.SetActive (false);
		gachaAPI.RequestSetting((bool isSuccess, TGacha[] gacha_, TItem[] items_, TGachaSample[] gachaSamples_) => {
			if (isSuccess) {
				allGachaItems = items_;
				gacha = gacha_;
				GachaSamples = gachaSamples_;
				
				// Banners are built only on the first successful response; see isShowMain.
				if(!isShowMain){
					StartCoroutine(SetGachaMainImg(gacha[0]));		
				}
				//1回ガチャの設定
				if (gacha [0].is_draw.Equals (PROPATY_CAN_DRAW)) {
					SingleGachaPrice.text = gacha [0].one_coin;
					SingleGachaButton.interactable = true;
					SingleCandyText.SetActive (true);
					PlayerPrefs.DeleteKey ("is_view_gacha_finished");
					// Badges are only updated on this branch, and both prices go through
					// int.Parse.
					SetGachaBadge (int.Parse (gacha [0].one_coin), int.Parse (gacha [0].five_coin));
				} else {
					if (!PlayerPrefs.HasKey ("is_view_gacha_finished")) {
						PlayerPrefs.SetInt ("is_view_gacha_finished", 1);
						PopupManager.Instance.ShowAlert ("コンプリート！", "全てのアイテムをゲットしたため、\n通常ガチャは引けません。", "OK", (bool isSuccessAlert) => {
							return;
						});

					}
				}
				//5回ガチャの設定
				if (gacha [0].is_draw_five.Equals (PROPATY_CAN_DRAW)) {
					FiveGachaPrice.text = gacha [0].five_coin;
					fiveGachaBtn.interactable = true;
					ChibiCharaIcon.GetComponent<Button>().interactable = true;
					FiveCandyText.SetActive (true);
				}

				//ガチャサンプルの設定
				if(ScrollSnap.GetHorizontalIndex().Equals(1) || ScrollSnap.GetHorizontalIndexMax() == 1){
					SampleVoiceCoroutine = StartCoroutine(SetSample());
				}
			}
		});
	}

	//ガチャサンプル表示用
	IEnumerator SetSample(){
		//ガチャサンプルがある場合
		if(GachaSamples != null){
			// cnt selects the current sample; the asset bundle and the asset inside it share this
			// "_sample" name.
			string sampleFileName = GachaSamples[cnt].file_name + "_sample";
			int version = int.Parse( GachaSamples[cnt].version );
			// wait stays 0 until a clip has actually started, so the loop below keeps yielding. If
			// the image or bundle load fails, or a draw animation is playing, it keeps yielding
			// until OnClickSample, StopSamplePlaying or InitSampleVoiceSetting stops the
			// coroutine.
			float wait = 0;
			MiniLoading.SetActive(true);
			SampleVoiceImg.gameObject.SetActive(false);
			resRequest.GetGachaSampleImage(GachaSamples[cnt].gacha_sample_id + ".png",(bool isSuccess, Sprite sp) => {
				if (isSuccess) {
					cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/voice/" + sampleFileName, sampleFileName, version, (bool isABSuccess, AssetBundle bundle) => {
						// No sample is shown or played while the draw animation runs.
						if (isABSuccess && !IsPlayingGachaAnimation) {
							SampleVoiceBg.SetActive(true);
							MiniLoading.SetActive(false);
							SampleVoiceImg.gameObject.SetActive(true);
							SampleVoiceImg.sprite = sp;
							AudioClip clip = bundle.LoadAsset<AudioClip>(sampleFileName);
							VoicePlayer.instance.PlayVoice(clip);
							// The clip length sets the delay before the next sample; a 3.5 s clip
							// moves on after 4.5 s (wait + 1).
							wait = clip.length;
							SampleVoiceImg.GetComponent<Animator>().SetTrigger("Play");
							sp = null;
							bundle = null;
						}
					});
				}
			});
			//GaoTalkありならアイコン出現
			if (!GachaSamples[cnt].episode_talk_id.Equals("0")){
				GaoTalkIcon.SetActive(true);					
			}else{
				GaoTalkIcon.SetActive(false);
			}
						
			while(wait <= 0){
				yield return null;
			}
			yield return new WaitForSeconds(wait + 1);

			CountUpSample();
			// The loop repeats by starting a new coroutine and storing its handle, so
			// StopCoroutine(SampleVoiceCoroutine) always targets the latest one.
			SampleVoiceCoroutine = StartCoroutine(SetSample());
		}else{ //ガチャサンプルが無い場合

			// With no sample data the whole sample area is hidden and no loop runs.
			SampleVoiceBg.SetActive(false);
		}
	}

	/// <summary>
	/// Skips to the next sample only when a loop was running; with no loop it replays the sample at
	/// the current cnt.
	/// </summary>
	public void OnClickSample(){
		if(SampleVoiceCoroutine != null){
			CountUpSample();
			StopCoroutine(SampleVoiceCoroutine);
		}
		SampleVoiceCoroutine = StartCoroutine(SetSample());
	}

	/// <summary>
	/// Wraps cnt around the array: with 3 samples it goes 0, 1, 2, 0.
	/// </summary>
	void CountUpSample(){
		if (cnt >= GachaSamples.Length -1) { //gcshの数超えたら初期化
			cnt = 0;
		} else {
			cnt++;
		}
	}

	/// <summary>
	/// Unlike InitSampleVoiceSetting, this also stops the voice that is currently playing; it is
	/// called before the draw animation and before opening the web info popup.
	/// </summary>
	public void StopSamplePlaying(){
		if(SampleVoiceCoroutine != null){
			StopCoroutine(SampleVoiceCoroutine);
		}
		SampleVoiceCoroutine = null;
		VoicePlayer.instance.StopVoice();
	}

	public void InitSampleVoiceSetting(){
		if(SampleVoiceCoroutine != null){
			StopCoroutine(SampleVoiceCoroutine);
		}
		SampleVoiceCoroutine = null;
	}

	//ガチャトップ画像読み込み＆フェードスイッチ
	IEnumerator SetGachaMainImg(TGacha gachaInfo){			

		//素材名をカンマで分割してリストに格納
		if (gachaInfo.file_name != null){
			// file_name is a comma-separated list; "a,b" downloads "a.png" and then "b.png".
			string[] fileList = gachaInfo.file_name.Split(',');
			bool isDownloading = false;//UniRx使わないで管理してるので、そろそろスタック回避のために作成したフラグ
			
			GameObject[] gachaMainImgList = new GameObject[fileList.Length];
			//リストに格納されている素材のダウンロード
			if(fileList.Length > 0){
				// Downloads run one at a time. The while loop below waits for each callback before
				// i advances, so the lambda, which captures the shared i, writes into the right
				// slot.
				for(int i = 0; i < fileList.Length; i++){	
					isDownloading = true;
					//DLして、GachaMain配下にインスタンス化＆格納
					resRequest.GetGachaMainImage(fileList[i] + ".png",(bool isSuccess, Sprite sp) => {
						if (isSuccess) {
							gachaMainImgList[i] = Instantiate(GachaMainImg);
							gachaMainImgList[i].transform.SetParent(GachaMain.transform);
							gachaMainImgList[i].transform.GetComponent<RectTransform>().localPosition = new Vector2(0,0);
							gachaMainImgList[i].transform.GetComponent<RectTransform>().localScale = new Vector2(1,1);
							gachaMainImgList[i].GetComponent<Image>().sprite = sp;
							gachaMainImgList[i].SetActive(false);
							// Each new banner is moved behind its siblings under GachaMain, so the
							// first one downloaded ends up drawn on top.
							gachaMainImgList[i].transform.SetAsFirstSibling();
							sp = null;
						}
						//ループを抜けるためのDLフラグをfalseに切り替え
						isDownloading = false;
					});

					while(isDownloading){
						yield return null;
					}
				}
			}		
			
			// Slots whose download failed stay null and are dropped here before counting.
			gachaMainImgList = Array.FindAll(gachaMainImgList, img => img != null);
			//格納した素材数が２枚以上ならフェードでの切り替えを開始
			if(gachaMainImgList.Length >	1){
				Debug.Log(gachaMainImgList.Length);
				StartCoroutine(GachaMainFadeSwitch(gachaMainImgList));
				isShowMain = true;
			}else if(gachaMainImgList.Length == 1){ //素材が一枚しかなかったら切り替えはしない
				gachaMainImgList[0].SetActive(true);	
				isShowMain = true;
			}		
		}else{
			// A null file_name is treated as a network error.
			PopupManager.Instance.ShowNetWorkErrDialog();
		}	
		yield return null;			
	}

	//格納した素材をフェードしながら一定時間毎に切り替える
	IEnumerator GachaMainFadeSwitch(GameObject[] gachaMainImgList){
		int index = 0;
		float timer = 0;
		// ex is shared by every fade callback. It is only reassigned every FADE_TIME seconds,
		// while a fade lasts 1 second, so each callback still sees the image it faded.
		GameObject ex = null;
		gachaMainImgList[index].SetActive(true);//素材リストの最初は即時表示
		// The rotation ends on its own once GachaObj is deactivated.
		while(GachaObj.activeSelf){
			timer += Time.deltaTime;
			if(timer > FADE_TIME){
				timer = 0;
				ex = gachaMainImgList[index];
				// The current image sits above the next one, so fading it out over 1 second
				// reveals the next image. Afterwards its alpha is restored and it is sent to the
				// back, which keeps the stacking order rotating.
				StartCoroutine(DoLerpAlphaScale(ex.GetComponent<CanvasGroup>(), 1f, 0f, 1f, () => {
					ex.SetActive(false);
					ex.GetComponent<CanvasGroup>().alpha = 1f;
					ex.transform.SetAsFirstSibling();
				}));
		
				index++;
				// Wraps the index: with 3 images, index 2 steps to 3, which is past the end, so it
				// goes back to 0.
				if(index > gachaMainImgList.Length - 1){
					index = 0;
				}
				
				gachaMainImgList[index].SetActive(true);
			}
			yield return null;
		}
	}

	//ガチャの素材をフェードさせる
	IEnumerator DoLerpAlphaScale(CanvasGroup c, float fromAlpha, float toAlpha, float time, Action callback) {
 		float timer = 0;
        c.gameObject.SetActive(true);
		c.alpha = fromAlpha;

		while ( timer <= time)	{
			timer += Time.deltaTime;
			// Linear fade: from 1 to 0 over 1 s, timer 0.25 gives alpha 0.75. Mathf.Lerp clamps t,
			// so overshooting the last frame is harmless.
			c.alpha = Mathf.Lerp(fromAlpha, toAlpha, (timer / time));
				
			yield return null;			
		}
		
		c.alpha = toAlpha;		//正確に最終数値を代入	

        if (callback != null) {
            callback();
        }
    }

	/// <summary>
	/// Badge numbers use integer division of coins by price: 1000 coins at a price of 300 shows 3,
	/// and more than 99 shows "99+". The five-draw badge is only considered when a single draw is
	/// affordable.
	/// </summary>
	void SetGachaBadge(int oneCoin, int fiveCoin){
		//ガチャが引ける時バッジ表示
		if(int.Parse(Me.Instance.getCoin()) >= oneCoin){
			//ガチャが引けた回数をバッジの上に表示
			SingleGachaBadge.SetActive(true);
			int quotient = int.Parse(Me.Instance.getCoin()) / oneCoin;
			if (quotient > 99) {
				SingleGachaBadge.transform.Find ("NumText").GetComponent<Text> ().text = "<size=40>99+</size>";
			} else {
				SingleGachaBadge.transform.Find ("NumText").GetComponent<Text> ().text = string.Empty + quotient;
			}
			if(int.Parse(Me.Instance.getCoin()) >= fiveCoin){
				FiveGachaBadge.SetActive(true);
				int quotient1 = int.Parse(Me.Instance.getCoin()) / fiveCoin;
				if (quotient1 > 99) {
					FiveGachaBadge.transform.Find ("NumText").GetComponent<Text> ().text = "<size=40>99+</size>";
				} else {
					FiveGachaBadge.transform.Find ("NumText").GetComponent<Text> ().text = string.Empty + quotient1;
				}
			}else{
				FiveGachaBadge.SetActive(false);
			}
		}else{ //引けない時バッジ非表示
			SingleGachaBadge.SetActive(false);
			FiveGachaBadge.SetActive(false);
		}
	}

	//ガチャを引くボタンタップ時
	public void tappedStartGacha(int gachaType)
	{	
		// Clears the reveal image so the previous draw's item does not appear at the start of the
		// new animation.
		itemImage.sprite = Transparent;
		//ガチャの種類により確認ポップアップの文言変更
		flagGachaType = gachaType;
		// flagGachaType is stored before the confirmation, because drawGacha, showResultPopup and
		// tappedCloseResultPopup read it later; any value other than 1 or 5 does nothing.
		if(flagGachaType == IS_ONE){
			PopupManager.Instance.ShowSelect("ガチャ", gacha[0].one_coin + "ジュエル消費してガチャを引きます。\nよろしいですか？", "閉じる", "ガチャを引く",(bool isSuccess) => {
				if(isSuccess){
					drawGacha(int.Parse(gacha[0].one_coin));						
				}
			});
		}else if(flagGachaType == IS_FIVE){
			// Both branches draw five at five_coin; only the confirmation text differs, depending
			// on whether is_draw_my_chara is "1".
			if(gacha[0].is_draw_my_chara == "1"){
				PopupManager.Instance.ShowSelect("５連ガチャ", gacha[0].five_coin + "ジュエル消費して5連ガチャを引きます。\nよろしいですか？", "閉じる", "ガチャを引く",(bool isSuccess) => {
					if(isSuccess){
						drawGacha(int.Parse(gacha[0].five_coin));						
					}
				});
			}else{
				PopupManager.Instance.ShowSelect("５連ガチャ", "選択中のキャラクターのアイテムは全て入手していますがよろしいですか？", "閉じる", "ガチャを引く",(bool isSuccess) => {
					if(isSuccess){
						drawGacha(int.Parse(gacha[0].five_coin));						
					}
				});
			}
		}
	}
	//ガチャ引く時の共通処理
	void drawGacha(int neededCoin){
		//コインチェック
		if(int.Parse(Me.Instance.getCoin()) >= neededCoin){
			// The loading indicator is hidden on a failed request, or later in startAnimation
			// after the thumbnails load.
			LoadingManager.Instance.ShowMiniLoading();
			gachaAPI.RequestDraw(flagGachaType.ToString(), (bool isSuccess, TItem[] items) => {
				if (!isSuccess) {
					LoadingManager.Instance.HideMiniLoading();
					return;
				}
				drewItems = items;
				StartCoroutine(DownloadDrawImage());
			});
		}else{
			// The coin check is local against Me's cached coin value; with too few coins the
			// buy-coin prompt is shown and no request is sent.
			PopupManager.Instance.ShowSelectBuyCoin();
		}	
	}


	IEnumerator DownloadDrawImage(){
		// DrewSprites[i] matches drewItems[i]; a failed thumbnail leaves that slot null.
		DrewSprites = new Sprite[drewItems.Length];

		// As in SetGachaMainImg, each download is awaited before i advances, so the callback's
		// captured i still indexes the current item.
		for(int i = 0;i < drewItems.Length; i++){
			bool isDownloading = true;
			resRequest.GetItemThumbnailImage(drewItems[i].file_name + ".png",(bool isResRSuccess, Sprite sp) => {	
				if (isResRSuccess) {
					DrewSprites[i] = sp;
					sp = null;
				}
				isDownloading = false;
			});
			while(isDownloading){
				yield return null;
			}	
		}	
		// The sample voice is stopped before the draw animation starts.
		StopSamplePlaying();
		startAnimation();
	}

	//ガチャの演出開始
	void startAnimation()
	{
		// The flag keeps samples from starting during the animation; tappedCloseResultPopup clears
		// it.
		IsPlayingGachaAnimation = true;
		itemIndex = 0;
		LoadingManager.Instance.HideMiniLoading();
		GachaAnime.SetActive(true);
		GachaAnime.GetComponent<Animator>().SetTrigger("startGachaAnime");
	}

	//ガチャ演出画面を押した時
	public void tappedAnimation()
	{
		//まだガチャ引いた分の演出が残っている時
		if(itemIndex < drewItems.Length){
			// Disables the animation button for 1 second so taps cannot run ahead of the card-open
			// animation.
			StartCoroutine(WaitForAnimationFinish());	
			GachaAnime.GetComponent<Animator>().SetTrigger("startGachaItemGet");
			// getThumbNail reads itemIndex before the increment below, so the first tap shows
			// DrewSprites[0].
			getThumbNail();
			itemIndex++;
		}else{	//自カウンタが引いた数より多くなったら演出終わらせる
			GachaAnime.GetComponent<Animator>().SetTrigger("finish");
			StartCoroutine(HideGachaAnimeDelay());
			showResultPopup();
		}	
	}

	//カード開くアニメが終わるまで押せなくする
	IEnumerator WaitForAnimationFinish()
	{
		GachaAnime.GetComponent<Button>().interactable = false;
		yield return new WaitForSeconds(1.0f);
		GachaAnime.GetComponent<Button>().interactable = true;
	}
	//演出終了から０．２秒間は表示しておく
	IEnumerator HideGachaAnimeDelay()
	{
		yield return new WaitForSeconds(0.2f);
		itemImage.sprite = null;
		GachaAnime.SetActive(false);
	}
	//カードを開いた時に呼び出すやつ
	public void getThumbNail()
	{
		itemImage.sprite = DrewSprites[itemIndex];
	}

	//演出終了後の結果表示
	void showResultPopup()
	{	
		LoadingManager.Instance.ShowMiniLoading();
		//１回のガチャの場合
		if(flagGachaType == IS_ONE){
			// A single draw always reads index 0 of both arrays.
			SingleItemGetText.text = drewItems[0].title + "\nをゲットしたよ！";
			SingleItemKindText.text = ResultItemKind(drewItems[0].item_kind);
			SingleItemImg.sprite = DrewSprites[0];
			
			FindObjectOfType<GachaPopupController>().ShowItemGetSinglePopup();
			LoadingManager.Instance.HideMiniLoading();
			FabricUtil.OnDrawGachaOne();
		//5回のガチャの場合
		}else if(flagGachaType == IS_FIVE){
			//FiveItemList配下のオブジェクトを取得
			string allKind = string.Empty;
			List<GameObject> Gmlist = GetAllChildren.GetAll(FiveItemList);
			// Loops over the child slots of FiveItemList and fills slot n with item n. The text is
			// appended with +=, which is why tappedCloseResultPopup empties it; titles A and B
			// give "・A\n・B", and kinds 2 and 3 give "2,3".
			for (int fcnt = 0; fcnt < Gmlist.Count; fcnt++) {
				int cnt = fcnt;
				if (cnt == 0) { //カウンタが最初の時は前にメッセージ出したくない
					FiveItemGetText.text += "・" + drewItems [fcnt].title;
				} else { //２回目以降は表示前に改行
					FiveItemGetText.text += "\n・" + drewItems [fcnt].title;
				}
				if (fcnt > 0) {
					allKind += "," + drewItems [fcnt].item_kind;
				} else {
					allKind += drewItems [fcnt].item_kind;
				}
				Gmlist [cnt].gameObject.transform.GetComponent<Image> ().sprite = DrewSprites [fcnt];
                FindObjectOfType<GachaPopupController>().ShowItemGetFivePopup();

				LoadingManager.Instance.HideMiniLoading();
			}
			FiveItemKindText.text = ResultItemKind(allKind);
			FabricUtil.OnDrawGachaTen();
		}
	}

	//ガチャの結果排出アイテムとして何種類排出されたかを判定する
	string ResultItemKind(string kind)
	{
		// Each known kind code gets its label once, in order of first appearance, and unknown
		// codes are ignored. "3,2,3" gives "ボイス" at j=0, adds "・アバター" at j=1, skips the repeated
		// 3, and returns "ボイス・アバターゲット！".
		string[] kindArray = kind.Split(',');
		string kindText = string.Empty;
		bool avatar = false;
		bool voice = false;
		bool stamp = false;
		bool chatStamp = false;
		bool wallpaper = false;

		Debug.Log(kindArray.Length);
		for(int j = 0; j < kindArray.Length; j++){
			switch (kindArray[j])
			{
				case "2":
					//既にアバター判定されていないなら
					if(!avatar){
						//２回目以降は文頭に「・」をつける
						if(j > 0){kindText += "・";}
						kindText += "アバター";
						avatar = true;
					}
					break;
				case "3":
					//既にボイス判定されていないなら
					if(!voice){
						//２回目以降は文頭に「・」をつける
						if(j > 0){kindText += "・";}
						kindText += "ボイス";
						voice = true;
					}
					break;
				case "4":
					//既にスタンプ判定されていないなら
					if(!stamp){
						//２回目以降は文頭に「・」をつける
						if(j > 0){kindText += "・";}
						kindText += "スタンプ";
						stamp = true;
					}
					break;
				case "11":
					//既に会話スタンプ判定されていないなら
					if(!chatStamp){
						//２回目以降は文頭に「・」をつける
						if(j > 0){kindText += "・";}
						kindText += "会話スタンプ";
						chatStamp = true;
					}
					break;
				case "10":
					//既に壁紙判定されていないなら
					if(!wallpaper){
						//２回目以降は文頭に「・」をつける
						if(j > 0){kindText += "・";}
						kindText += "壁紙";
						wallpaper = true;
					}
					break;
			}
		}
		return kindText + "ゲット！";
	}
	//結果ポップアップを閉じる時
	public void tappedCloseResultPopup()
	{
		// The literals 1 and 5 match IS_ONE and IS_FIVE.
		if(flagGachaType == 1){
			SingleItemImg.sprite = Transparent;
			FindObjectOfType<GachaPopupController>().HideItemGetSinglePopup();
		}else if(flagGachaType == 5){		
			FiveResultPopup.SetActive(true);
			// FiveItemGetText is emptied because showResultPopup appends to it, and the slots are
			// blanked so the next result starts clean.
			FiveItemGetText.text = string.Empty;
			List<GameObject> Gmlist = GetAllChildren.GetAll(FiveItemList);
			for (int cnt = 0; cnt < Gmlist.Count; cnt++) {
				Gmlist [cnt].gameObject.transform.GetComponent<Image> ().sprite = Transparent;
			}
			FindObjectOfType<GachaPopupController>().HideItemGetFivePopup();
		}
		DrewSprites = null;
		//かんたんバッジ更新処理
		UserStatusManager.Instance.UpdateBadges();
		// Refreshes buttons and badges for the new coin count and may restart samples; banners are
		// not rebuilt because isShowMain is already true.
		GachaSetting();
		AppUtil.ReleaseMemory();
		IsPlayingGachaAnimation = false;
	}

	//ガチャ演出の最後に表示する、２回目のTALKテキストを表示させます
	public void changeDefaultText(){
		// Swaps the talk child under GachaAnime; Find returns null if either path is missing, so
		// SetActive would then throw.
		GachaAnime.transform.Find ("Item/Talk").gameObject.SetActive(false);	
		GachaAnime.transform.Find ("Item/Talk (1)").gameObject.SetActive(true);	
	}

	/// <summary>
	/// アイテム排出一覧表示＆ポップアップを押した時用
	/// </summary>
	//アイテム排出一覧用ポップアップの各部子要素を破壊して掃除する
	public void destroyPopupChild()
	{
		
		// Destroy takes effect at the end of the frame, so the old rows are still children during
		// this frame.
		foreach(Transform A in GachaAvatorGrid.transform)
		{
			Destroy(A.gameObject);
		}
		
		foreach(Transform B in GachaVoiceGrid.transform)
		{
			Destroy(B.gameObject);
		}
		
		foreach(Transform C in GachaStampGrid.transform)
		{
			Destroy(C.gameObject);
		}
		
		// All three tabs are hidden here, and tappedShowGachaItemList activates the one it needs.
		AvatarTab.SetActive(false);
		VoiceTab.SetActive(false);
		StampTab.SetActive(false);
	}
	//ガチャ排出一覧表示用
	public void tappedShowGachaItemList(string itemKind){
			// The loading indicator and the popup opening only happen on the first open; switching
			// tabs while the popup is open rebuilds the grid in place.
			if(!GachaItemList.activeSelf){
				LoadingManager.Instance.ShowMiniLoading();
			}
			destroyPopupChild();

			GameObject tabKind;
			GameObject gridContent;

			//選択された排出アイテム種類判定
			if(itemKind.Equals("2")){
				AvatarTab.SetActive(true);
				gridContent = GachaAvatorGrid;
				tabKind = GachaAvatorList;
			}else if(itemKind.Equals("3")){
				VoiceTab.SetActive(true);
				gridContent = GachaVoiceGrid;
				tabKind = GachaVoiceList;
			}else if(itemKind.Equals("4")){
				StampTab.SetActive(true);
				gridContent = GachaStampGrid;
				tabKind = GachaStampList;
			}else{
				AvatarTab.SetActive(true);
				gridContent = GachaAvatorGrid;
				tabKind = GachaAvatorList;
			}
			for(int i = 0; i < allGachaItems.Length;i++){
				//存在する全ガチャからアイテム種類が一致しているものを透明グリッド内にインスタンス化
				if(allGachaItems[i].item_kind.Equals(itemKind)){
					GameObject obj = Instantiate(tabKind);
					obj.transform.Find("Text").GetComponent<Text>().text = allGachaItems[i].title;
					// 会話スタンプが利用可能かどうか表示
					if (!allGachaItems[i].episode_talk_id.Equals("0")) {
						obj.transform.Find("MSG").gameObject.SetActive(true);
					}else{
						obj.transform.Find("MSG").gameObject.SetActive(false);
					}
					obj.transform.SetParent(gridContent.transform);
					// SetParent keeps world position by default and can change the local scale
					// under a scaled canvas, so the scale is reset to 1 afterwards.
					obj.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
					
					//一覧にあるアイテムを押した時に詳細ポップアップを開くイベント登録
					int index = i;
					obj.GetComponent<Button>().onClick.AddListener(delegate(){
						LoadingManager.Instance.ShowMiniLoading();
						resRequest.GetItemThumbnailImage(allGachaItems[index].file_name + ".png", (bool isSuccess, Sprite sp) => {
							ItemDetailImg.sprite = sp;
							ItemDetailName.text = allGachaItems[index].title;
							string desc = string.Empty;
							// Voice items (kind "3") show their voice_text; every other kind shows
							// its description, passed through the hyphenation component.
							if(allGachaItems[index].item_kind.Equals("3")){
								desc = allGachaItems[index].voice_text;
							}else{
								desc = allGachaItems[index].description;
							}
							ItemDetailDescription.text = ItemDetailDescription.GetComponent<HyphenationJpn>().doHyphenationJpn( desc );
							FindObjectOfType<GachaPopupController>().ShowItemDetailPopup();
							sp = null;
							LoadingManager.Instance.HideMiniLoading();
						});
					});
					
					//取得済み判定
					if(allGachaItems[i].has_get.Equals("1")){
						// Owned items get a "Get" overlay whose button opens the same detail view
						// as the row.
						obj.transform.Find("Get").gameObject.SetActive(true);
						obj.transform.Find("Get").GetComponent<Button>().onClick.AddListener(delegate(){
							LoadingManager.Instance.ShowMiniLoading();
							resRequest.GetItemThumbnailImage(allGachaItems[index].file_name + ".png", (bool isSuccess, Sprite sp) => {
								ItemDetailImg.sprite = sp;
								ItemDetailName.text = allGachaItems[index].title;
								string desc = string.Empty;
								if(allGachaItems[index].item_kind.Equals("3")){
									desc = allGachaItems[index].voice_text;
								}else{
									desc = allGachaItems[index].description;
								}
								ItemDetailDescription.text = ItemDetailDescription.GetComponent<HyphenationJpn>().doHyphenationJpn( desc );
								FindObjectOfType<GachaPopupController>().ShowItemDetailPopup();
								sp = null;
								LoadingManager.Instance.HideMiniLoading();
							});						
						});
					}
				}
			}
			if(!GachaItemList.activeSelf){		
				LoadingManager.Instance.HideMiniLoading();
				FindObjectOfType<GachaPopupController>().ShowGachaItemListPopup();
				SoundEffectPlayer.Instance.PlayPopupOpen ();
			}

	}

	//排出一覧でアイテムを押した時の詳細ポップアップ用
	public void closeItemDetailPopup(){
		// Only blanks the detail image; hiding the popup is left to other code.
		ItemDetailImg.sprite = Transparent;
	}
	//アイテム排出一覧を閉じる時用
	public void tappedCloseGachaItemList(){	
		FindObjectOfType<GachaPopupController>().HideGachaItemListPopup();
	}

	public void OnClickShowWebGachaInfo() {
		StopSamplePlaying ();
		// The sample voice is stopped first, and the user's uuid is appended as a query parameter
		// to the info page address.
		CommonPopupManager.instance.viewWebInformationPopup ("https://game.example/gacha_info?uuid=" + Me.Instance.getUuId());
	}

	/// <summary>
	/// Inside this class, this parameterless delegate shadows System.Action; DoLerpAlphaScale's
	/// callback parameter uses this type.
	/// </summary>
	public delegate void Action();
}
