/*
 * Drives a limited-time gacha screen. On enable it asks LimitedGachaAPI for the settings and
 * stores the gacha, item and sample arrays in fields. From them it enables the single and
 * five-draw buttons, loads rotating banner images and starts a looping voice-sample preview. A
 * draw runs from tappedStartGacha through a confirm popup to drawGacha, which requests the draw,
 * then DownloadDrawImage, which fills DrewSprites, then startAnimation; each later tap reveals one
 * item until showResultPopup runs. Closing the result clears the drawn sprites and calls
 * GachaSetting again, while the fields flagGachaType and IsPlayingGachaAnimation carry the draw
 * size and animation state between these steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Api;
using System.Collections.Generic;

public class LimitedGachaController : MonoBehaviour {

	// UI リファレンス
	public GameObject GachaObj;
	public Button fiveGachaBtn;
	public Button SingleGachaButton;
	public Text FiveGachaPrice;
	public Text SingleGachaPrice;

	public GameObject GachaMain;
	public GameObject GachaMainImg;
	/// <summary>
	/// Set once the banner images have been placed, so later GachaSetting calls, including the one
	/// after every result close, skip reloading them.
	/// </summary>
	bool isShowMain;
	/// <summary>
	/// Seconds each banner image stays up before GachaMainFadeSwitch fades it out; it must stay
	/// longer than the one-second fade, or the fade callback would act on a newer image.
	/// </summary>
	private const float FADE_TIME = 5f;

	// 単発ガチャ結果ポップアップ
	public GameObject SingleResultPopup;
	public Text SingleItemKindText;
	public Text SingleItemGetText;
	public Image SingleItemImg;
	public GameObject SingleCandyText;

	// 5連ガチャ結果ポップアップ
	public GameObject FiveResultPopup;
	public Text FiveItemKindText;
	public Text FiveItemGetText;
	public GameObject FiveCandyText;
	public GameObject FiveItemList;

	// アイテム一覧 タブ
	public GameObject AvatarTab;
	public GameObject VoiceTab;
	public GameObject StampTab;
	public GameObject WallpaperTab;

	// アイテム詳細ポップアップ参照 キャラ
	public Image ItemDetailImg;
	public Text ItemDetailName;
	public Text ItemDetailDescription;

	// アイテム詳細ポップアップ参照 壁紙
	public Image ItemDetailImgWP;
	public Text ItemDetailNameWP;
	public Text ItemDetailDescriptionWP;

	// ガチャアイテム一覧 Prefab生成先、生成元
	public GameObject GachaItemList;
	public GameObject GachaAnime;

	/// <summary>
	/// Draw size chosen by the last tap, IS_ONE or IS_FIVE; it is sent to the server as a string
	/// and later decides which result popup is filled and cleared.
	/// </summary>
	private int flagGachaType = 0;
	private const int IS_ONE = 1;
	private const int IS_FIVE = 5;

	/// <summary>
	/// Compared with is_draw_my_chara to choose between the normal five-draw confirmation and the
	/// one warning that the selected character's items are all owned.
	/// </summary>
	private const string PROPATY_CAN_DRAW = "1";

	// アニメーション用
	public Image itemImage;
	/// <summary>
	/// Position of the next item to reveal in the draw animation; startAnimation resets it to 0 and
	/// tappedAnimation advances it.
	/// </summary>
	private int itemIndex;
	/// <summary>
	/// Items returned by the last draw, kept in the same order as DrewSprites.
	/// </summary>
	private TItem[] drewItems;

	// ガチャ一覧 Prefab生成先、生成元
	public GameObject GachaAvatorGrid;
	public GameObject GachaAvatorList;
	public GameObject GachaVoiceGrid;
	public GameObject GachaVoiceList;
	public GameObject GachaStampGrid;
	public GameObject GachaStampList;
	public GameObject GachaWallpaperGrid;
	public GameObject GachaWallpaperList;
	public Sprite Transparent;

	// ちびキャラ
	public Image ChibiCharaIcon;
	public Sprite ChibiCharaIconShishio;
	public Sprite ChibiCharaIconChitose;
	public Sprite ChibiCharaIconKyosuke;
	public Sprite ChibiCharaIconShiro;
	public Sprite ChibiCharaIconYuto;

	public GameObject SingleGachaBadge;
	public GameObject FiveGachaBadge;

	// スクロールセレクタ
	public ScrollSnapSelector2 ScrollSnap;

	// ガチャ結果表示用
	public Sprite[] DrewSprites;

	// ガチャ背景色変更処理制御用スクリプト
	public GachaBgColorChanger BgChanger;

	// API
	TLimitedGacha[] gacha;
	/// <summary>
	/// Full item list from the settings request, filtered by item_kind when the item list popup is
	/// built.
	/// </summary>
	TItem[] allGachaItems;
	ResRequest resRequest;
	LimitedGachaAPI limitedGachaAPI;

	// 操作を受け付けるか判断する状態
	public bool canPlay;

	// ガチャサンプル
	public GameObject SampleVoiceBg;
	public Image SampleVoiceImg;
	public GameObject MiniLoading;
	public GameObject GaoTalkIcon;
	/// <summary>
	/// Set by startAnimation and cleared when the result popup closes; while it is true, a sample
	/// asset bundle that finishes loading is neither shown nor played.
	/// </summary>
	public bool IsPlayingGachaAnimation;

	/// <summary>
	/// Index into GachaSamples of the sample being shown; CountUpSample wraps it back to 0.
	/// </summary>
	private int cnt = 0;
	TLimitedGachaSample[] GachaSamples;
	/// <summary>
	/// Handle of the running SetSample loop, kept so the loop can be stopped before a new one
	/// starts or when the screen is disabled.
	/// </summary>
	Coroutine SampleVoiceCoroutine;

	CachingLoadAssetBundle cachingLoadAssetBundle;

	/// <summary>
	/// Parameterless callback type passed to DoLerpAlphaScale and run after a fade ends.
	/// </summary>
	public delegate void Action();

	/// <summary>
	/// The request helpers are added at runtime; Unity runs Awake before OnEnable, so they exist
	/// when GachaSetting first uses them.
	/// </summary>
	void Awake() {
		resRequest = this.gameObject.AddComponent<ResRequest>();
		limitedGachaAPI = this.gameObject.AddComponent<LimitedGachaAPI>();
		cachingLoadAssetBundle = this.gameObject.AddComponent<CachingLoadAssetBundle>();
	}

	/// <summary>
	/// Settings are fetched again every time the screen is enabled.
	/// </summary>
	void OnEnable() {
		GachaSetting();
	}

	/// <summary>
	/// Only the sample loop is stopped here; a voice already playing is left running.
	/// </summary>
	void OnDisable() {
		InitSampleVoiceSetting();
	}

	// ガチャの設定を行く関数
	public void GachaSetting() {
		// Both draw buttons and the character icon stay disabled until the settings response
		// allows drawing, so a failed request leaves them off.
		fiveGachaBtn.interactable = false;
		SingleGachaButton.interactable = false;
		ChibiCharaIcon.GetComponent<Button>().interactable = false;
		SingleCandyText.SetActive(false);
		FiveCandyText.SetActive(false);

		limitedGachaAPI.RequestSetting(
			delegate(bool isSuccess,TLimitedGacha[] gacha_,TItem[] items_, TLimitedGachaSample[] gachaSamples_)
			{
				if (isSuccess) {
					if (gacha_ != null) {
						// A gacha exists, so the scroll selector gets a second page for it; with
						// no gacha the else branch shrinks it to one page and hides this object.
						this.ScrollSnap.SetHorizontalPages(2);

						allGachaItems = items_;
						gacha = gacha_;
						GachaSamples = gachaSamples_;

						// ガチャの背景を設定
						if (!isShowMain) {
							// Only the first entry of the settings array is used anywhere in this
							// class.
							StartCoroutine(SetGachaMainImg(gacha[0]));
						}

						// 単発
						if (this.gacha[0].is_draw.Equals("1")) {
							this.SingleGachaPrice.text = this.gacha[0].one_coin;
							this.SingleGachaButton.interactable = true;
							this.SingleCandyText.SetActive(true);
							// Deleting the key whenever drawing is possible lets the completion
							// alert below appear again the next time the gacha is fully collected.
							PlayerPrefs.DeleteKey("is_view_limited_gacha_finished");
							// Badges are refreshed only when a single draw is possible; prices
							// arrive as strings and are parsed here.
							SetGachaBadge(int.Parse(this.gacha[0].one_coin), int.Parse(this.gacha[0].five_coin));
						} else {
							// The key makes the all-items-collected alert appear once per
							// completion instead of on every enable or refresh.
							if (!PlayerPrefs.HasKey("is_view_limited_gacha_finished")) {
								PlayerPrefs.SetInt("is_view_limited_gacha_finished", 1);
								SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("コンプリート！", "全てのアイテムをゲットしたため、\n期間限定ガチャは引けません。", "OK", delegate (bool isSuccessAlert) { });
							}
						}

						// 5連
						if (this.gacha[0].is_draw_five.Equals("1")) {
							this.FiveGachaPrice.text = this.gacha[0].five_coin;
							this.fiveGachaBtn.interactable = true;
							ChibiCharaIcon.GetComponent<Button>().interactable = true;
							this.FiveCandyText.SetActive(true);
						}

						// The sample preview starts only when the selector is on its first
						// horizontal page.
						if (ScrollSnap.GetHorizontalIndex().Equals(0)) {
							SampleVoiceCoroutine = StartCoroutine(SetSample());
						}
					} else {
						this.ScrollSnap.SetHorizontalPages(1);
						this.ScrollSnap.NoScroll();
						this.gameObject.SetActive(false);
					}
				}
			}
		);
	}

	/// <summary>
	/// Shows one voice sample. It fetches the sample image, then the voice asset bundle named after
	/// file_name, plays the clip and waits for its length plus one second. It then advances cnt and
	/// starts itself again, so samples loop until stopped. When GachaSamples is null the sample
	/// area is hidden and no loop starts.
	/// </summary>
	IEnumerator SetSample() {
		if (GachaSamples != null) {
			string sampleFileName = GachaSamples[cnt].file_name + "_sample";
			int version = int.Parse(GachaSamples[cnt].version);
			float wait = 0;

			MiniLoading.SetActive(true);
			SampleVoiceImg.gameObject.SetActive(false);
			// The callbacks are nested: the bundle loads only after the image request succeeds,
			// and the image appears only if the bundle also succeeds.
			resRequest.GetLimitedGachaSampleImage(GachaSamples[cnt].limited_gacha_sample_id + ".png", delegate (bool isSuccess, Sprite sp) {
				if (isSuccess) {
					cachingLoadAssetBundle.LoadAssetBundle("https://game.example/assets/voice/" + sampleFileName, sampleFileName, version,
						delegate (bool isABSuccess, AssetBundle bundle) {

							// If a draw animation started while the bundle was loading, nothing is
							// shown or played and wait stays 0.
							if (isABSuccess && !IsPlayingGachaAnimation) {
								SampleVoiceBg.SetActive(true);

								MiniLoading.SetActive(false);
								SampleVoiceImg.gameObject.SetActive(true);
								SampleVoiceImg.sprite = sp;

								AudioClip gachaClip = bundle.LoadAsset<AudioClip>(sampleFileName);
								VoicePlayer.instance.PlayVoice(gachaClip);
								// Setting wait releases the polling loop below; a 3-second clip
								// means the next sample starts about 4 seconds later.
								wait = gachaClip.length;
								SampleVoiceImg.GetComponent<Animator>().SetTrigger("Play");
								sp = null;
								bundle = null;
							}
						});
				}
			});
			
			// An episode_talk_id of "0" hides the talk icon; any other value shows it.
			if (!GachaSamples[cnt].episode_talk_id.Equals("0")) {
				GaoTalkIcon.SetActive(true);
			} else {
				GaoTalkIcon.SetActive(false);
			}

			// If either load fails, or the animation flag blocked playback, wait never turns
			// positive and this loop yields every frame until OnClickSample, StopSamplePlaying or
			// InitSampleVoiceSetting stops the coroutine.
			while (wait <= 0) {
				yield return null;
			}
			yield return new WaitForSeconds(wait + 1);
			CountUpSample();

			// The new handle is stored so later stop calls reach the current iteration.
			SampleVoiceCoroutine = StartCoroutine(SetSample());
		} else {
			SampleVoiceBg.SetActive(false);
		}
	}

	/// <summary>
	/// A tap skips to the next sample. If a loop is running, cnt advances and that loop stops
	/// before a fresh loop starts at the new index. With no running loop, the current sample
	/// restarts without advancing.
	/// </summary>
	public void OnClickSample() {
		if (SampleVoiceCoroutine != null) {
			CountUpSample();
			StopCoroutine(SampleVoiceCoroutine);
		}
		
		SampleVoiceCoroutine = StartCoroutine(SetSample());
	}

	/// <summary>
	/// Wraps at the end: with 3 samples, cnt goes 0, 1, 2, then back to 0.
	/// </summary>
	private void CountUpSample() {
		if (cnt >= GachaSamples.Length - 1) {
			cnt = 0;
		} else {
			cnt++;
		}
	}

	// サンプル再生ストップ
	public void StopSamplePlaying() {
		// Unlike InitSampleVoiceSetting, this also stops the voice already playing; it runs before
		// the draw animation and before the web info popup opens.
		if (SampleVoiceCoroutine != null) {
			StopCoroutine(SampleVoiceCoroutine);
		}
		SampleVoiceCoroutine = null;
		VoicePlayer.instance.StopVoice();
	}

	/// <summary>
	/// Stops the sample loop and clears its handle without stopping playback already in progress.
	/// </summary>
	public void InitSampleVoiceSetting() {
		if (SampleVoiceCoroutine != null) {
			StopCoroutine(SampleVoiceCoroutine);
		}
		SampleVoiceCoroutine = null;
	}

	/// <summary>
	/// ガチャのトップ部分の見た目設定
	/// </summary>
	/// <param name="gachaInfo">Gacha info.</param>
	IEnumerator SetGachaMainImg(TLimitedGacha gachaInfo) {
		// file_name holds a comma-separated list of banner images, so "a,b" gives two images
		// loaded in order; a null file_name shows the network error dialog instead.
		if (gachaInfo.file_name != null) {
			string[] fileList = gachaInfo.file_name.Split(',');
			bool isDownloading = false;
			GameObject[] gachaMainImgList = new GameObject[fileList.Length];
			if (fileList.Length > 0) {
				for (int i = 0; i < fileList.Length; i++) {
					// Each download is awaited before the next one starts, so the callback still
					// sees the current i when it writes gachaMainImgList[i].
					isDownloading = true;
					resRequest.GetLimitedGachaMainImage(fileList[i] + ".png", delegate(bool isSuccess, Sprite sp) {
						if (isSuccess) {
							gachaMainImgList[i] =Instantiate(GachaMainImg) as GameObject;
							gachaMainImgList[i].transform.SetParent(GachaMain.transform);

							// localPositionやlocalScaleを揃える
							gachaMainImgList[i].transform.GetComponent<RectTransform>().localPosition = new Vector2(0.0f, 0.0f);
							gachaMainImgList[i].transform.GetComponent<RectTransform>().localScale = new Vector2(1.0f, 1.0f);
							gachaMainImgList[i].GetComponent<Image>().sprite = sp;
							gachaMainImgList[i].SetActive(false);
							// Sending each new image to the first sibling puts later images behind
							// earlier ones, so image 0 starts in front and fading it out reveals
							// image 1 underneath.
							gachaMainImgList[i].transform.SetAsFirstSibling();

							sp = null;
						}
						isDownloading = false;
					});

					while (isDownloading) {
						yield return null;
					}
				}

				// Failed downloads leave null slots, which are dropped here. Two or more loaded
				// images rotate, one is shown still, and none leaves the banner empty with
				// isShowMain still false.
				gachaMainImgList = System.Array.FindAll(gachaMainImgList, img => img != null);
				if (gachaMainImgList.Length > 1) {
					Debug.Log(gachaMainImgList.Length);
					StartCoroutine(GachaMainFadeSwitch(gachaMainImgList));
					isShowMain = true;
				} else if (gachaMainImgList.Length == 1) {
					gachaMainImgList[0].SetActive(true);
					isShowMain = true;
				}
			}
		} else {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
		}
		yield return null;
	}

	/// <summary>
	/// Rotates banner images while GachaObj is active. Every FADE_TIME seconds the front image
	/// fades out over one second, and the next index is activated at once behind it. When the fade
	/// ends, the old image is hidden, its alpha is reset to 1 and it moves to the back, so the
	/// stacking order keeps matching the rotation. After the last image the index wraps to 0.
	/// </summary>
	IEnumerator GachaMainFadeSwitch(GameObject[] gachaMainImgList) {
		int index = 0;
		bool turn = false;
		float timer = 0.0f;

		GameObject ex = null;
		gachaMainImgList[index].SetActive(true);

		while (GachaObj.activeSelf) {
			timer += Time.deltaTime;

			if (timer > FADE_TIME) {
				timer = 0.0f;

				// ex is reassigned at each switch, but the lambda runs when its one-second fade
				// ends, before the next switch five seconds later, so it acts on the image it was
				// created for.
				ex = gachaMainImgList[index];

				// lambda式は元の変数の型が何かを調べれず黄色い線が出るっぽい
				// Actionを使って対応させる
				StartCoroutine(DoLerpAlphaScale(
					ex.GetComponent<CanvasGroup>(),
					1.0f, 0.0f, 1.0f,
					() => {
						ex.SetActive(false);
						ex.GetComponent<CanvasGroup>().alpha = 1.0f;
						ex.transform.SetAsFirstSibling();
					}
				));

				index++;
				// 一周した場合
				if (index > gachaMainImgList.Length - 1) {
					turn = true;
					index = 0;
				}

				gachaMainImgList[index].SetActive(true);
			}
			yield return null;
		}
	}

	// 徐々に見えなくするコルーチン
	IEnumerator DoLerpAlphaScale(CanvasGroup c, float fromAlpha, float toAlpha, float time, Action callback) {
		float timer = 0.0f;

		// CanvasGroupの透明度を変える前にActiveにする
		c.gameObject.SetActive(true);
		c.alpha = fromAlpha;

		// タイマー加算しつつ回して
		while (timer <= time) {
			timer += Time.deltaTime;
			// timer / time runs from 0 to just past 1, and Mathf.Lerp clamps its factor; fading
			// from 1 to 0 over 1 second gives alpha 0.5 at half a second.
			c.alpha = Mathf.Lerp(fromAlpha, toAlpha, timer / time);
			yield return null;
		}
		c.alpha = toAlpha;

		if (callback != null) {
			callback();
		}
	}

	/// <summary>
	/// ガチャのバッジの見た目を設定
	/// </summary>
	private void SetGachaBadge(int oneCoin, int fiveCoin) {
		// 単発バッジ設定
		if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getCoin()) >= oneCoin) {
			// The badge counts how many draws the coins cover by integer division, so 1000 coins
			// at 300 per draw shows 3; above 99 it shows "99+" in smaller text.
			this.SingleGachaBadge.SetActive(true);
			int oneCoinCountInt = int.Parse(SingletonMonoBehaviour<Me>.Instance.getCoin()) / oneCoin;

			if (oneCoinCountInt > 99) {
				this.SingleGachaBadge.transform.Find("NumText").GetComponent<Text>().text = "<size=40>99+</size>";
			} else {
				this.SingleGachaBadge.transform.Find("NumText").GetComponent<Text>().text = string.Empty + oneCoinCountInt;
			}

			// The five-draw badge is checked only inside this branch, so both badges are hidden
			// when even a single draw is unaffordable.
			if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getCoin()) >= fiveCoin) {
				this.FiveGachaBadge.SetActive(true);
				int fiveCoinCountInt = int.Parse(SingletonMonoBehaviour<Me>.Instance.getCoin()) / fiveCoin;

				if (fiveCoinCountInt > 99) {
					this.FiveGachaBadge.transform.Find("NumText").GetComponent<Text>().text = "<size=40>99+</size>";
				} else {
					this.FiveGachaBadge.transform.Find("NumText").GetComponent<Text>().text = string.Empty + fiveCoinCountInt;
				}
			} else {
				this.FiveGachaBadge.SetActive(false);
			}
		} else {
			this.SingleGachaBadge.SetActive(false);
			this.FiveGachaBadge.SetActive(false);
		}
	}

	// ガチャ引くチェック
	public void tappedStartGacha(int gachaType) {
		itemImage.sprite = Transparent;

		// Stored so the draw request, result popup and close handler all use the chosen size; any
		// value other than 1 or 5 opens no popup.
		flagGachaType = gachaType;

		if (flagGachaType == IS_ONE) {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect(
				"期間限定ガチャ",gacha[0].one_coin + "ジュエル消費して期間限定ガチャを引きます。\nよろしいですか？",
				"閉じる","期間限定ガチャを引く",
				delegate(bool isSuccess) {
					if (isSuccess) {
						drawGacha(int.Parse(gacha[0].one_coin));
					}
				}
			);
		} else if (flagGachaType == IS_FIVE) {
			if (gacha[0].is_draw_my_chara == PROPATY_CAN_DRAW) {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect(
					"５連期間限定ガチャ",gacha[0].five_coin + "ジュエル消費して5連期間限定ガチャを引きます。\nよろしいですか？",
					"閉じる","期間限定ガチャを引く",
					delegate(bool isSuccess) {
						if (isSuccess) {
							drawGacha(int.Parse(gacha[0].five_coin));
						}
					}
				);
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowSelect(
					"５連期間限定ガチャ","選択中のキャラクターのアイテムは全て入手していますがよろしいですか？",
					"閉じる","期間限定ガチャを引く",
					delegate(bool isSuccess) {
						if (isSuccess) {
							drawGacha(int.Parse(gacha[0].five_coin));
						}
					}
				);
			}
		}
	}

	// ガチャ引く
	private void drawGacha(int neededCoin) {
		// Coins are checked locally first; when they are short, the buy-coin popup opens and no
		// request is sent.
		if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getCoin()) >= neededCoin) {
			SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
			// The draw type goes to the server as "1" or "5".
			limitedGachaAPI.RequestDraw(flagGachaType.ToString(),
				delegate(bool isSuccess,TItem[] items) {
					// Items are used only when the request succeeds with a result list.
					if (!isSuccess || items == null) {
						SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
						SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
						return;
					}
					// drewItems must be set before DownloadDrawImage runs, because it sizes
					// DrewSprites from it.
					drewItems = items;
					StartCoroutine(DownloadDrawImage());
				}
			);
		} else {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectBuyCoin();
		}
	}

	// 引いたガチャのImage取得
	IEnumerator DownloadDrawImage() {
		// DrewSprites runs parallel to drewItems, so index i matches in both arrays through the
		// animation and the result popup.
		DrewSprites = new Sprite[drewItems.Length];
		for (int i = 0; i < drewItems.Length; i++) {
			// Downloads run one at a time so DrewSprites[i] is written with the intended i; a
			// failed download leaves DrewSprites[i] empty and moves on.
			bool isDownloading = true;
			resRequest.GetItemThumbnailImage(drewItems[i].file_name + ".png",
				delegate(bool isResRSuccess,Sprite sp) {
					if (isResRSuccess) {
						DrewSprites[i] = sp;
						sp = null;
					}
					isDownloading = false;
				});
			
			while (isDownloading) {
				yield return null;
			}
		}

		// The sample voice stops before the animation starts, and IsPlayingGachaAnimation then
		// keeps a sample still loading from appearing.
		StopSamplePlaying();

		startAnimation();
	}

	// ガチャ アニメーション開始
	private void startAnimation() {
		// Set before the animation is shown, so any sample bundle still loading will not be
		// displayed over it.
		IsPlayingGachaAnimation = true;
		itemIndex = 0;
		SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
		GachaAnime.SetActive(true);
		GachaAnime.GetComponent<Animator>().SetTrigger("startGachaAnime");
	}

	// 次へボタン処理
	public void tappedAnimation() {
		// Each tap reveals one item. With five items, taps one to five show items 0 to 4, and the
		// sixth tap plays the finish trigger and opens the result popup. WaitForAnimationFinish
		// blocks further taps for one second while the item animation plays.
		if (itemIndex < drewItems.Length) {
			StartCoroutine(WaitForAnimationFinish());

			GachaAnime.GetComponent<Animator>().SetTrigger("startGachaItemGet");
			getThumbNail();
			// getThumbNail reads itemIndex before it is advanced here, so these two calls must
			// stay in this order.
			itemIndex++;
		} else {
			GachaAnime.GetComponent<Animator>().SetTrigger("finish");
			StartCoroutine(HideGachaAnimeDelay());
			showResultPopup();
		}
	}

	IEnumerator WaitForAnimationFinish() {
		GachaAnime.GetComponent<Button>().interactable = false;
		yield return new WaitForSeconds(1);
		GachaAnime.GetComponent<Button>().interactable = true;
	}

	IEnumerator HideGachaAnimeDelay() {
		yield return new WaitForSeconds(0.2f);
		itemImage.sprite = null;
		GachaAnime.SetActive(false);
	}

	// 1枚ずつ演出するやつ
	public void getThumbNail() {
		itemImage.sprite = DrewSprites[itemIndex];
	}

	// ガチャ結果ポップアップ単・連どっち出すか
	private void showResultPopup() {
		// Single results use index 0 of drewItems and DrewSprites; five results fill one popup
		// child per entry.
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
		if (flagGachaType == IS_ONE) {
			SingleItemGetText.text = drewItems[0].title + "\nをゲットしたよ！";
			SingleItemKindText.text = ResultItemKind(drewItems[0].item_kind);

			SingleItemImg.sprite = DrewSprites[0];
			FindObjectOfType<LimitedGachaPopupController>().ShowItemGetSinglePopup();
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
			FabricUtil.OnDrawGachaOne();
		} else if (flagGachaType == IS_FIVE) {
			string resultItemKindStr = string.Empty;
			// Each child of FiveItemList gets the sprite and title at its own index, so drewItems
			// and DrewSprites need at least as many entries as there are children.
			var childList = GetAllChildren.GetAll(FiveItemList);
			for (int i = 0; i < childList.Count; i++) {
				int cnt = i;
				// 謎の1文字目空け用分岐
				if (cnt == 0) {
					// The text is appended to, so it relies on tappedCloseResultPopup having
					// emptied FiveItemGetText after the previous five-draw.
					FiveItemGetText.text += "・" + drewItems[i].title;
				} else {
					FiveItemGetText.text += "\n・" + drewItems[i].title;
				}

				// ガチャ結果ポップアップ用のitem_kind済み
				if (i > 0) {
					// Builds a comma-joined kind list such as "2,3,3,10,2" for ResultItemKind.
					resultItemKindStr = resultItemKindStr + "," + drewItems[i].item_kind;
				} else {
					resultItemKindStr += drewItems[i].item_kind;
				}

				// ガチャ結果ポップアップの画像をセット
				childList[cnt].gameObject.transform.GetComponent<Image>().sprite = DrewSprites[i];

				FindObjectOfType<LimitedGachaPopupController>().ShowItemGetFivePopup();
				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
			}

			FiveItemKindText.text = ResultItemKind(resultItemKindStr);
			FabricUtil.OnDrawGachaTen();
		}
	}

	// 5連の方に渡すドロップリスト
	private string ResultItemKind(string kind) {
		// Turns a comma-separated kind list into one label that names each known kind once, in
		// first-seen order, joined by "・" and ending in "ゲット！". For "2,3,2,10": i=0 adds アバター, i=1
		// adds ・ボイス, i=2 repeats a kind and is skipped, and i=3 adds ・壁紙, giving アバター・ボイス・壁紙ゲット！.
		// Unknown kinds add nothing.
		string[] item_kinds = kind.Split(',');
		string item_kindsResultStr = string.Empty;

		bool isAvator = false;
		bool isVoice = false;
		bool isStamp = false;
		bool isTalkStamp = false;
		bool isWallpaper = false;

		Debug.Log(item_kinds.Length);
		for (int i = 0; i < item_kinds.Length; i++) {
			string item_kind = item_kinds[i];
			switch (item_kind) {
			case "2":
				if (!isAvator) {
					// The separator depends on the position i, not on whether any text has been
					// added yet.
					if (i > 0) {
						item_kindsResultStr += "・";
					}
					item_kindsResultStr += "アバター";
					isAvator = true;
				}
				break;

			case "3":
				if (!isVoice) {
					if (i > 0) {
						item_kindsResultStr += "・";
					}
					item_kindsResultStr += "ボイス";
					isVoice = true;
				}
				break;

			case "4":
				if (!isStamp) {
					if (i > 0) {
						item_kindsResultStr += "・";
					}
					item_kindsResultStr += "スタンプ";
					isStamp = true;
				}
				break;

			case "11":
				if (!isTalkStamp) {
					if (i > 0) {
						item_kindsResultStr += "・";
					}
					item_kindsResultStr += "会話スタンプ";
					isTalkStamp = true;
				}
				break;

			case "10":
				if (!isWallpaper) {
					if (i > 0) {
						item_kindsResultStr += "・";
					}
					item_kindsResultStr += "壁紙";
					isWallpaper = true;
				}
				break;

			default:
				break;
			}
		}

		return item_kindsResultStr + "ゲット！";
	}

	// ガチャ結果ポップアップの 次へ 閉じる 受け取るをタップしたとき
	public void tappedCloseResultPopup() {
		// Undoes the popup that showResultPopup filled for the same flagGachaType: images go back
		// to the transparent sprite and the five-draw text is emptied, so the next draw starts
		// blank.
		if (flagGachaType == IS_ONE) {
			SingleItemImg.sprite = Transparent;

			FindObjectOfType<LimitedGachaPopupController>().HideItemGetSinglePopup();
		} else if(flagGachaType == IS_FIVE) {
			FiveResultPopup.SetActive(true);
			FiveItemGetText.text = string.Empty;
			var childList = GetAllChildren.GetAll(FiveItemList);
			for (int i = 0; i < childList.Count; i++) {
				int cnt = i;
				childList[cnt].gameObject.transform.GetComponent<Image>().sprite = Transparent;
			}

			FindObjectOfType<LimitedGachaPopupController>().HideItemGetFivePopup();
		}

		// ガチャ引いて表示させた画像データを開放
		DrewSprites = null;

		// ユーザーステータスを更新してレッドドット更新
		SingletonMonoBehaviour<UserStatusManager>.Instance.UpdateBadges();
		// Settings are fetched again so is_draw flags, prices and badges reflect the draw just
		// made; this can also restart the sample loop.
		GachaSetting();

		AppUtil.ReleaseMemory();

		// Cleared last; from here on, a sample load that finishes is shown again.
		IsPlayingGachaAnimation = false;
	}

	// 次へボタン メッセージ表示処理
	public void changeDefaultText() {
		GachaAnime.transform.Find("Item/Talk").gameObject.SetActive(false);
		GachaAnime.transform.Find("Item/Talk (1)").gameObject.SetActive(true);
	}


	// 全生成アイテムの削除処理
	public void destroyPopupChild() {
		// Unity's Destroy takes effect at the end of the frame, so destroying children while
		// iterating them works here.
		foreach (Transform child in GachaAvatorGrid.transform) {
			Destroy(child.gameObject);
		}

		foreach (Transform child in GachaVoiceGrid.transform) {
			Destroy(child.gameObject);
		}

		foreach (Transform child in GachaStampGrid.transform) {
			Destroy(child.gameObject);
		}

		foreach (Transform child in GachaWallpaperGrid.transform) {
			Destroy(child.gameObject);
		}

		// All tabs are hidden so tappedShowGachaItemList can enable just the one for the chosen
		// kind.
		AvatarTab.SetActive(false);
		VoiceTab.SetActive(false);
		StampTab.SetActive(false);
		WallpaperTab.SetActive(false);
	}

	// 対象アイテムをタップすると一覧を表示する処理
	public void tappedShowGachaItemList(string itemKind) {
		// When the list is already open, as when switching tabs, no loading indicator, open popup
		// or sound is used; only the grid contents change.
		if (!GachaItemList.activeSelf) {
			SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
		}

		destroyPopupChild();

		// 送られてくるタグによってタブをアクティブにし、Prefabを生成する場所とPrefabの設定
		GameObject createSpaceGrid;
		GameObject createSpacePrefab;
		string itemKind2 = string.Empty;
		if (itemKind.Equals("2")) {
			AvatarTab.SetActive(true);
			createSpaceGrid = GachaAvatorGrid;
			createSpacePrefab = GachaAvatorList;
		} else if (itemKind.Equals("3")) {
			VoiceTab.SetActive(true);
			createSpaceGrid = GachaVoiceGrid;
			createSpacePrefab = GachaVoiceList;
		} else if (itemKind.Equals("4") || itemKind.Equals("11")) {
			// Kinds "4" and "11" share the stamp tab; itemKind2 is set to "11" so the filter below
			// accepts both.
			StampTab.SetActive(true);
			createSpaceGrid = GachaStampGrid;
			createSpacePrefab = GachaStampList;
			itemKind2 = "11";
		} else if (itemKind.Equals("10")) {
			WallpaperTab.SetActive(true);
			createSpaceGrid = GachaWallpaperGrid;
			createSpacePrefab = GachaWallpaperList;
		} else {
			// Any other kind falls back to the avatar tab and grid, but items are still filtered
			// by the given kind.
			AvatarTab.SetActive(true);
			createSpaceGrid = GachaAvatorGrid;
			createSpacePrefab = GachaAvatorList;
		}

		// For every other kind itemKind2 becomes itemKind, so the two-way filter matches a single
		// kind.
		if (!StringUtil.isNotNullOrNotEmpty(itemKind2)) {
			itemKind2 = itemKind;
		}

		for (int i = 0; i < allGachaItems.Length; i++) {
			if (allGachaItems[i].item_kind.Equals(itemKind) || allGachaItems[i].item_kind.Equals(itemKind2)) {
				var obj = Instantiate(createSpacePrefab) as GameObject;

				obj.transform.Find("Text").GetComponent<Text>().text = allGachaItems[i].title;
				if (!allGachaItems[i].episode_talk_id.Equals("0")) {
					obj.transform.Find("MSG").gameObject.SetActive(true);
				} else {
					obj.transform.Find("MSG").gameObject.SetActive(false);
				}

				// Only kind "11" rows get the Voice marker shown.
				if (allGachaItems[i].item_kind.Equals("11")) {
					obj.transform.Find("Voice").gameObject.SetActive(true);
				}
				obj.transform.SetParent(createSpaceGrid.transform);
				obj.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
				
				// A copy of i made per iteration, so each row's listeners open their own item
				// rather than the loop's final index.
				int index = i;
				obj.GetComponent<Button>().onClick.AddListener(delegate {
					// Wallpapers, kind "10", load the _sample image into the wallpaper detail
					// popup with a notice appended. Other kinds load the plain thumbnail, and
					// voices, kind "3", show voice_text instead of description. Each callback
					// fills and opens the popup whether or not the download succeeded.
					SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();

					// アイテム詳細ポップアップにセット
					if (allGachaItems[index].item_kind.Equals("10")) {
						// 壁紙専用
						resRequest.GetItemThumbnailImage(allGachaItems[index].file_name + "_sample.png",delegate(bool isSuccess,Sprite sp) {
							ItemDetailImgWP.sprite = sp;
							ItemDetailNameWP.text = allGachaItems[index].title;
							ItemDetailDescriptionWP.text = ItemDetailDescription.GetComponent<HyphenationJpn>().doHyphenationJpn(allGachaItems[index].description + "\n※画像はイメージです。");
							FindObjectOfType<LimitedGachaPopupController>().ShowItemDetailPopupForWP();
							sp = null;
							SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
						});
					} else {
						// 壁紙以外（キャラクター用）
						resRequest.GetItemThumbnailImage(allGachaItems[index].file_name + ".png",delegate(bool isSuccess,Sprite sp) {
							ItemDetailImg.sprite = sp;
							ItemDetailName.text = allGachaItems[index].title;
							string description = string.Empty;
							if (allGachaItems[index].item_kind.Equals("3")) {
								description = allGachaItems[index].voice_text;
							} else {
								description = allGachaItems[index].description;
							}
							ItemDetailDescription.text = ItemDetailDescription.GetComponent<HyphenationJpn>().doHyphenationJpn(description);
							FindObjectOfType<LimitedGachaPopupController>().ShowItemDetailPopup();
							sp = null;
							SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
						});
					}
				});

				// 以下は確認状態がgetの時の処理なので、ガチャ結果ポップアップを表示したとき行う処理
				if (allGachaItems[i].has_get.Equals("1")) {
					// Owned items, has_get "1", also get a Get button that opens the same detail
					// popups; its wallpaper text has no appended notice.
					obj.transform.Find("Get").gameObject.SetActive(true);
					obj.transform.Find("Get").GetComponent<Button>().onClick.AddListener(delegate {
						SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading();
						if (allGachaItems[index].item_kind.Equals("10")) {
							// 壁紙専用
							resRequest.GetItemThumbnailImage(allGachaItems[index].file_name + "_sample.png",delegate(bool isSuccess,Sprite sp) {
								ItemDetailImgWP.sprite = sp;
								ItemDetailNameWP.text = allGachaItems[index].title;
								ItemDetailDescriptionWP.text = ItemDetailDescription.GetComponent<HyphenationJpn>().doHyphenationJpn(allGachaItems[index].description);
								FindObjectOfType<LimitedGachaPopupController>().ShowItemDetailPopupForWP();
								sp = null;
								SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
							});
						} else {
							// 壁紙以外（キャラクター用）
							resRequest.GetItemThumbnailImage(allGachaItems[index].file_name + ".png",delegate(bool isSuccess,Sprite sp) {
								ItemDetailImg.sprite = sp;
								ItemDetailName.text = allGachaItems[index].title;
								string description = string.Empty;
								if (allGachaItems[index].item_kind.Equals("3")) {
									description = allGachaItems[index].voice_text;
								} else {
									description = allGachaItems[index].description;
								}
								ItemDetailDescription.text = ItemDetailDescription.GetComponent<HyphenationJpn>().doHyphenationJpn(description);
								FindObjectOfType<LimitedGachaPopupController>().ShowItemDetailPopup();
								sp = null;
								SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
							});
						}
					});
				}
			}
		}
		// The popup opens only after all rows are built, and only if the list was closed when this
		// call began.
		if (!GachaItemList.activeSelf) {
			SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading();
			FindObjectOfType<LimitedGachaPopupController>().ShowGachaItemListPopup();
			SoundEffectPlayer.Instance.PlayPopupOpen();
		}
	}

	// 生成された「ガチャアイテムリスト」の \"Sample\" タップするとアイテム詳細ポップアップが開かれるので ”Sample” を消すための処理
	public void closeItemDetailPopup() {
		ItemDetailImg.sprite = Transparent;
	}

	public void tappedCloseGachaItemList() {
		FindObjectOfType<LimitedGachaPopupController>().HideGachaItemListPopup();
	}

	/// <summary>
	/// The sample voice stops before the web info popup opens; the page request carries the
	/// player's uuid and a limited flag.
	/// </summary>
	public void OnClickShowWebGachaInfo() {
		StopSamplePlaying();
		CommonPopupManager.instance.viewWebInformationPopup("https://game.example/gacha_info?uuid=" + SingletonMonoBehaviour<Me>.Instance.getUuId() + "&limited=1");
	}
}
