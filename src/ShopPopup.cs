/*
 * Shows the shop list and runs a purchase from tap to credited result. A row's buy button starts
 * Purchase, which calls the native store, saves the returned receipt data in PlayerPrefs and hands
 * it to OnTransactionComplete. That method sends the payment to the server through TPaymentAPI and
 * branches on the returned status code: Android success consumes the item first, iOS success
 * completes directly, and other codes show an error alert. Completion shows an alert whose close
 * reloads the product list and coin count. The fields products, isRunning, isTapped,
 * isEventProduct and PurchasedBeginnerProductName are shared across these callbacks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Api;

public class ShopPopup : MonoBehaviour
{

	public GameObject ScrollContents;
	public GameObject ProductList;
	public Sprite CoinImg;
	public Text HaveCount;

	private ResRequest resRequest;
	private TProductAPI tProductAPI;
	private TPaymentAPI tPaymentAPI;
	/// <summary>
	/// Filled from NativeReciver on enable and replaced by reload; button listeners index into
	/// whichever array is current when they are tapped.
	/// </summary>
	private TProduct[] products;
	/// <summary>
	/// Set when a payment send starts and cleared by showPaymentErrorPopup or PaymentedComplete;
	/// while it is true, OnTransactionComplete ignores further calls.
	/// </summary>
	private bool isRunning;
	/// <summary>
	/// Blocks a second Purchase from any row until the native purchase callback returns.
	/// </summary>
	private bool isTapped;

	/// <summary>
	/// event.
	/// </summary>
	private const string PROPATY_INDICATE = "1";
	/// <summary>
	/// Compared against the propaty_code returned by the server; the error codes also appear in the
	/// alert text.
	/// </summary>
	private const string PROPATY_ANDROID_SUCCESS = "1001";
	private const string PROPATY_IOS_SUCCESS = "1002";
	private const string PROPATY_ANDROID_FAILURE = "2001";
	private const string PROPATY_IOS_FAILURE = "2002";
	private const string PROPATY_IOS_DUPLICATION = "2003";
	private const string PROPATY_ANDROID_DUPLICATION = "2004";
	private const string PROPATY_ANOTHER_ERROR = "2999";

	/// <summary>
	/// イベント商品の課金判定
	/// </summary>
	private const string EVENT_PRODUCT_1200 = "com.dordazo.dearmagi.item09";
	private const string EVENT_PRODUCT_4800 = "com.dordazo.dearmagi.item10";
	private const string EVENT_GEM_PRODUCT_1200 = "com.dordazo.dearmagi.item13";
	private const string EVENT_GEM_PRODUCT_2400 = "com.dordazo.dearmagi.item14";
	private const string EVENT_GEM_PRODUCT_4800 = "com.dordazo.dearmagi.item15";
	/// <summary>
	/// Set after a successful payment for any of the five event identities; it empties the
	/// completion message and is cleared when that alert closes.
	/// </summary>
	private bool isEventProduct = false;

	/// <summary>
	/// exchangeItem.
	/// </summary>
	private const string BEGINNER_PRODUCT_1200 = "com.dordazo.dearmagi.item11";
	private const string BEGINNER_PRODUCT_4800 = "com.dordazo.dearmagi.item12";
	/// <summary>
	/// Holds a beginner identity after a successful payment so closing the completion alert reloads
	/// user data, then is emptied.
	/// </summary>
	private string PurchasedBeginnerProductName = string.Empty;

	void Awake ()
	{
		// Each popup gets its own request components, added at runtime to this object.
		resRequest = gameObject.AddComponent<ResRequest> ();
		tProductAPI = gameObject.AddComponent<TProductAPI> ();
		tPaymentAPI = gameObject.AddComponent<TPaymentAPI> ();
	}

	void OnEnable ()
	{
		SetHaveCount ();
		RemoveScroll ();

		// Takes the product array cached by NativeReciver instead of requesting it, after the old
		// rows are cleared.
		products = NativeReciver.Instance.getProducts ();
		SetScrollView ();

	}

	public void OnTransactionComplete (string product_identity, string orderId, string signature, string receipt, string json_data)
	{
		string product_id = string.Empty;
		string buy_product_amount = string.Empty;
		TProduct buyProduct = null;
		// The loop does not break, so the last match wins; with no match, product_id and the
		// amount stay empty and buyProduct stays null.
		for (int i = 0; i < products.Length; i++) {
			if (products [i].product_identity.Equals (product_identity)) {
				product_id = products [i].product_id;
				buy_product_amount = products [i].amount;
				buyProduct = products [i];
			}
		}
			
		if (!isRunning) {
			isRunning = true;

			// The callback's paymentStatus.product_identity is used below, not the argument.
			tPaymentAPI.SendPayment (product_id, product_identity, orderId, signature, receipt, json_data, delegate(bool isSuccess, PaymentStatus paymentStatus) {
				if (isSuccess) {
					// Removes the keys written in Purchase once the server has accepted the
					// payment.
					PlayerPrefs.DeleteKey (paymentStatus.product_identity);
					PlayerPrefs.DeleteKey (paymentStatus.product_identity + "order_id");
					PlayerPrefs.DeleteKey (paymentStatus.product_identity + "signature");
					PlayerPrefs.DeleteKey (paymentStatus.product_identity + "receipt");
					PlayerPrefs.DeleteKey (paymentStatus.product_identity + "json_data");

					// Reset before classifying so flags from an earlier purchase do not carry
					// over.
					isEventProduct = false;
					PurchasedBeginnerProductName = string.Empty;
					if (paymentStatus.product_identity.Equals (EVENT_PRODUCT_1200) || paymentStatus.product_identity.Equals (EVENT_PRODUCT_4800) ||
						paymentStatus.product_identity.Equals (EVENT_GEM_PRODUCT_1200) || paymentStatus.product_identity.Equals (EVENT_GEM_PRODUCT_2400) ||
						paymentStatus.product_identity.Equals(EVENT_GEM_PRODUCT_4800)) {
						isEventProduct = true;
					} else if (paymentStatus.product_identity.Equals (BEGINNER_PRODUCT_1200)) {
						PurchasedBeginnerProductName = BEGINNER_PRODUCT_1200;
					} else if (paymentStatus.product_identity.Equals (BEGINNER_PRODUCT_4800)) {
						PurchasedBeginnerProductName = BEGINNER_PRODUCT_4800;
					}

					switch (paymentStatus.propaty_code) {
					case PROPATY_ANDROID_SUCCESS:
						// On Android the item is consumed first, and PaymentedComplete runs only
						// if that consumption succeeds.
						ConsumeByProductIdentity (paymentStatus.product_identity, buy_product_amount);
						if(buyProduct != null){
							FabricUtil.OnPurchase(buyProduct, false);
							MobileInsightUtil.OnPuchase(buyProduct, false);
						}
						break;
					case PROPATY_ANDROID_FAILURE:
						showPaymentErrorPopup (PROPATY_ANDROID_FAILURE);
						break;
					case PROPATY_IOS_SUCCESS:
						// On iOS completion runs directly; the tracking calls get true here and
						// false in the Android branch.
						PaymentedComplete (buy_product_amount);
						if (buyProduct != null) {
							FabricUtil.OnPurchase (buyProduct, true);
							MobileInsightUtil.OnPuchase (buyProduct, true);
						}
						break;
					case PROPATY_IOS_FAILURE:
						showPaymentErrorPopup (PROPATY_IOS_FAILURE);
						break;
					case PROPATY_IOS_DUPLICATION:
						showPaymentErrorPopup (PROPATY_IOS_DUPLICATION);
						break;
					case PROPATY_ANDROID_DUPLICATION:
						showPaymentErrorPopup (PROPATY_ANDROID_DUPLICATION);
						break;
					default:
						showPaymentErrorPopup (PROPATY_ANOTHER_ERROR);
						break;
					}
				}
				else {
					// A failed send shows a restart alert whose button destroys the NativeReciver
					// object and loads the "Splash" scene.
					SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert (
						"ジュエル購入失敗",
						"購入に失敗したジュエルを復元するため、アプリを再起動します。",
						"再起動",
						delegate(bool isPopupSuccess) {
						Destroy (NativeReciver.Instance.gameObject);
						SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade ("Splash");
					});
				}

				// 課金→ロビー遷移時に購入画面が表示されてしまう事象の対応
				// 購入画面オープンフラグをFalseにする
				if(SingletonMonoBehaviour<SocketIOManager>.Instance != null){
					SingletonMonoBehaviour<SocketIOManager>.Instance.Purchasing = false;
				}

			});
		}
	}

	private void showPaymentErrorPopup (string errorCode)
	{
		SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
		// Duplication codes get a fixed message; every other code is appended to the failure text.
		if (errorCode.Equals (PROPATY_IOS_DUPLICATION) || errorCode.Equals (PROPATY_ANDROID_DUPLICATION)) {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert ("購入エラー", "すでに購入しています", "OK", null);
		} else {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert ("購入エラー", "購入に失敗しました。\nエラーコード：" + errorCode, "OK", null);
		}
		isRunning = false;
	}

	private void ConsumeByProductIdentity (string productIdentity, string buyProductAmount)
	{
		// Consumption failure shows a fixed error code 4 alert.
		NativeReciver.Instance.ConsumeByProductIdentity (productIdentity, delegate(bool isSuccess) {
			if (isSuccess) {
				PaymentedComplete (buyProductAmount);
			} else {
				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
				SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert ("購入エラー", "購入に失敗しました。\nエラーコード：4", "OK", null);
			}
		});
	}

	private void PaymentedComplete (string buyProductAmount)
	{
		SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
		SoundEffectPlayer.Instance.PlayItemGet ();

		string message = string.Empty;
		if (!isEventProduct) {
			// For example, an amount of "100" gives "100ジュエルを購入しました。"; event products show an
			// empty message.
			message = buyProductAmount + "ジュエルを購入しました。";
		}
		SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert ("購入完了", message, "OK", delegate(bool isSuccess) {
			// The reload and user-data refresh run only after the player closes the alert.
			reload ();

			// ShopBanner 再取得
			if (FindObjectOfType<BannerController> () != null) {
				FindObjectOfType<BannerController> ().Reload ();
			}

			if (isEventProduct) {
				isEventProduct = false;
			}

			if (StringUtil.isNotNullOrNotEmpty (PurchasedBeginnerProductName)) {
				SingletonMonoBehaviour<Me>.Instance.getUserDataActiveLoad ();
				PurchasedBeginnerProductName = string.Empty;
			}
		});
		// Cleared as soon as the alert is shown, without waiting for it to close.
		isRunning = false;
	}

	private void RemoveScroll ()
	{
		// Destroy is deferred to the end of the frame, so destroying children while iterating the
		// transform does not skip any.
		foreach (Transform child in ScrollContents.transform) {
			Destroy (child.gameObject);
		}
	}

	private void SetScrollView ()
	{
		for (int i = 0; i < products.Length; ++i) {
			// Only products whose visible field is "1" get a row.
			if (!products [i].visible.Equals (PROPATY_INDICATE)) {
				continue;
			}

			// An empty second_span or buy_limit skips the check; a present value of zero or less
			// hides the row, and a non-numeric value makes int.Parse throw.
			if (StringUtil.isNotNullOrNotEmpty (products [i].second_span) && int.Parse (products [i].second_span) <= 0) {
				continue;
			}
			if (StringUtil.isNotNullOrNotEmpty (products [i].buy_limit) && int.Parse (products [i].buy_limit) <= 0) {
				continue;
			}

			GameObject listdata = GameObject.Instantiate (ProductList);
			listdata.transform.SetParent (ScrollContents.transform);
			// SetParent keeps world scale by default, so the local scale is reset to 1 after
			// parenting.
			listdata.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
			Text ItemTitle = listdata.transform.Find ("ItemTitile").GetComponent<Text> ();
			Text ItemPrice = listdata.transform.Find ("ItemPrice").GetComponent<Text> ();
			Image ItemImg = listdata.transform.Find ("ItemImg").GetComponent<Image> ();
			Text ItemCount = listdata.transform.Find ("ItemCount").GetComponent<Text> ();
			Text ItemArticle = listdata.transform.Find ("ItemArticle").GetComponent<Text> ();
			Button ItemBtn = listdata.transform.Find ("BuyBtn").GetComponent<Button> ();

			// Beginner items show their name as the title with a count of 1; other items show the
			// name as the count, and event gem items also override the title.
			if (products [i].product_identity.Equals (BEGINNER_PRODUCT_1200) ||
				products [i].product_identity.Equals (BEGINNER_PRODUCT_4800)) {
				ItemTitle.text = products [i].product_name;
				ItemCount.text = "1個";
			} else {
				ItemTitle.text = "<size=45>ジュエル</size>";
				ItemCount.text = products [i].product_name + "個";

				if (products [i].product_identity.Equals (EVENT_GEM_PRODUCT_1200) ||
				    products [i].product_identity.Equals (EVENT_GEM_PRODUCT_2400) ||
				    products [i].product_identity.Equals (EVENT_GEM_PRODUCT_4800)) {
					ItemTitle.text = products [i].product_name + "<size=45>ジェム</size>";
				}
			}

			// The price string is parsed to an int before formatting, so a non-numeric price
			// throws.
			ItemPrice.text = "¥" + StringUtil.ConvertToPrice (int.Parse (products [i].price));
			// The image loads asynchronously from the product_id with ".png" appended.
			SetData (ItemImg, products [i].product_id);
			ItemArticle.text = products [i].discription;

			// Copies the loop variable so each listener keeps its own row index rather than the
			// final value of i.
			var index = i;
			ItemBtn.onClick.AddListener (delegate() {
				if (!isTapped) {
					isTapped = true;
					StartCoroutine (Purchase (products [index]));
				}
			});
		}
	}

	private IEnumerator Purchase (TProduct product)
	{
		// Debug.Log writes "Purchase" to the log each time a purchase starts.
		Debug.Log ("Purchase");
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading ();

		// The native callback supplies the SKU that OnTransactionComplete uses to find the
		// product.
		NativeReciver.Instance.PurchaseByProductId (product.product_identity, delegate(bool isPuchasedSuccess, string SKU, string orderId, string signature, string receipt, string json_data) {
			if (isPuchasedSuccess) {
				// The receipt fields are stored under the product identity plus fixed suffixes;
				// OnTransactionComplete deletes the same keys after server success.
				PlayerPrefs.SetInt (product.product_identity, 1);
				PlayerPrefs.SetString (product.product_identity + "order_id", orderId);
				PlayerPrefs.SetString (product.product_identity + "signature", signature);
				PlayerPrefs.SetString (product.product_identity + "receipt", receipt);
				PlayerPrefs.SetString (product.product_identity + "json_data", json_data);
				OnTransactionComplete (SKU, orderId, signature, receipt, json_data);
			} else {
				// 課金キャンセル時に動作させるようにするため、エラー文は表示しない
				if (SingletonMonoBehaviour<SocketIOManager>.Instance != null) {
					SingletonMonoBehaviour<SocketIOManager>.Instance.Purchasing = false;
				}

				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
			}
			isTapped = false;
		});
		// The coroutine ends after one frame; the result arrives through the native callback.
		yield return null;
	}

	private void SetData (Image img, string fileName)
	{
		// For example, a product_id "abc" requests "abc.png".
		fileName += ".png";
		resRequest.GetProductCoin (fileName, delegate(bool isSuccess, Sprite sp) {
			if (isSuccess) {
				img.sprite = sp;
				sp = null;
			}
		});
	}

	private void reload ()
	{
		SetHaveCount ();
		RemoveScroll ();
		// Refetches products from the server and caches them in NativeReciver so the next OnEnable
		// shows the new list.
		tProductAPI.RequestAll (delegate(bool isSuccess, TProduct[] products_) {
			if (isSuccess) {
				products = products_;
				Debug.Log ("OKK");
				NativeReciver.Instance.setProducts (products);
				SetScrollView ();
			} else {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
			}
		});
	}

	private void SetHaveCount ()
	{
		// The coin string from Me is parsed to an int, so a non-numeric value throws.
		HaveCount.text = int.Parse (SingletonMonoBehaviour<Me>.Instance.getCoin ()) + "個";
	}

}
