/*
 * Keeps one persistent object that registers the device for push notifications, reports
 * advertising identifiers to the server, and drives Android in-app billing for products the server
 * lists. Awake keeps the first instance and adds the API components. Once products arrive through
 * GetProductsByServer or setProducts, initStore registers the identities and loads the store.
 * Billing setup then leads to product details and CheckPurchasedProduct, which replays a saved
 * purchase to the server through RePayment. Purchase and consume results go out through the static
 * callback and callBackConsume, so only the latest caller of each hears results.
 */
using UnityEngine;
using System;
using SA.IOSNative.StoreKit;
using Api;
using LitJson;

public class NativeReciver : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later copy destroys itself, and since the object survives scene
	/// loads, static state here lives for the whole session.
	/// </summary>
	public static NativeReciver Instance;

	/// <summary>
	/// The arguments run success, SKU, orderId, signature, receipt, json_data; a failure passes a
	/// null SKU and empty strings for the rest.
	/// </summary>
	public delegate void CallBack(bool isSuccess,string SKU,string orderId,string signature,string receipt,string json_data);

	/// <summary>
	/// A single static slot that the static billing handlers read, so each PurchaseByProductId call
	/// replaces the listener of the call before it.
	/// </summary>
	public static CallBack callback;

	public delegate void CallBackConsume(bool isSuccess);

	/// <summary>
	/// Also a single static slot: the most recent ConsumeByProductIdentity caller gets the result
	/// of whichever consume finishes next.
	/// </summary>
	public static CallBackConsume callBackConsume;

	/// <summary>
	/// Set by initStore; setProducts checks it, but GetProductsByServer calls initStore without
	/// checking.
	/// </summary>
	public bool isInit = false;
	/// <summary>
	/// Replaced whole by each server fetch and read by initStore, CheckBeginnerItem and
	/// CheckPurchasedProduct; it is null until the first fetch.
	/// </summary>
	public static TProduct[] products;
	private Api.TUserAPI tUserAPI;
	private Api.TUserAdAPI tUserAdAPI;
	/// <summary>
	/// These two are static so that the static RePayment and PaymentedComplete can reach them.
	/// </summary>
	private static Api.TProductAPI tProductAPI;
	private static Api.TPaymentAPI tPaymentAPI;
	/// <summary>
	/// Keeps RePayment to one SendPayment in flight and is cleared once the server answers, whether
	/// or not the request succeeded.
	/// </summary>
	private static bool isRunning = false;

	/// <summary>
	/// Passed as the fourth argument to UserUpdate whenever an iOS or Android push token is
	/// reported.
	/// </summary>
	private const string PROPATY_INDICATE = "1";
    /// <summary>
    /// These codes are matched against paymentStatus.propaty_code in RePayment; any code that
    /// matches none of them leads to PROPATY_ANOTHER_ERROR.
    /// </summary>
    private const string PROPATY_ANDROID_SUCCESS = "1001";
    private const string PROPATY_IOS_SUCCESS = "1002";
    private const string PROPATY_ANDROID_FAILURE = "2001";
    private const string PROPATY_IOS_FAILURE = "2002";
	private const string PROPATY_IOS_DUPLICATION = "2003";
	private const string PROPATY_ANDROID_DUPLICATION = "2004";
    private const string PROPATY_ANOTHER_ERROR = "2999";

    /// <summary>
    /// When a replayed payment is for one of these identities, isEventProduct is set and the
    /// restore message is left empty.
    /// </summary>
    private const string EVENT_PRODUCT_1200 = "com.dordazo.dearmagi.item09";
	private const string EVENT_PRODUCT_4800 = "com.dordazo.dearmagi.item10";
	private const string EVENT_GEM_PRODUCT_1200 = "com.dordazo.dearmagi.item13";
	private const string EVENT_GEM_PRODUCT_2400 = "com.dordazo.dearmagi.item14";
	private const string EVENT_GEM_PRODUCT_4800 = "com.dordazo.dearmagi.item15";
	/// <summary>
	/// Both fields are reset and then set again for each RePayment response, and PaymentedComplete
	/// and RestoreComplete read them to choose their message.
	/// </summary>
	private static string PurchasedBeginnerProductName = string.Empty;
	private static bool isEventProduct = false;

	/// <summary>
	/// CheckBeginnerItem looks for these two identities, and RePayment picks them out to choose a
	/// restore message.
	/// </summary>
	private const string BEGINNER_PRODUCT_1200 = "com.dordazo.dearmagi.item11";
	private const string BEGINNER_PRODUCT_4800 = "com.dordazo.dearmagi.item12";

	void Awake ()
	{
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (this.gameObject);
			Init ();
		} else {
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Each API component is added only while its field is null. The iOS badge count is reset to 0,
	/// and Google Cloud Messaging registration starts here; its result comes back through
	/// ActionCMDRegistrationResult, which Start subscribes to.
	/// </summary>
	public void Init ()
	{
		if (this.tUserAPI == null) {
			tUserAPI = this.gameObject.AddComponent<Api.TUserAPI> ();
		}
		if (this.tUserAdAPI == null) {
			tUserAdAPI = this.gameObject.AddComponent<Api.TUserAdAPI> ();
		}
		if (tProductAPI == null) {
			tProductAPI = this.gameObject.AddComponent<Api.TProductAPI> ();
		}
		if (tPaymentAPI == null) {
			tPaymentAPI = this.gameObject.AddComponent<Api.TPaymentAPI> ();
		}
		IOSNativeUtility.SetApplicationBagesNumber (0);
		GoogleCloudMessageService.Instance.Init ();
		GoogleCloudMessageService.Instance.RgisterDevice ();
	}

	void Start ()
	{
		// On success, the iOS token is sent with the user's uuid and id, and the server's answer
		// is ignored.
		ISN_RemoteNotificationsController.Instance.RegisterForRemoteNotifications (result => {
			if (result.IsSucceeded) {
				Debug.Log ("DeviceId: " + result.Token.DeviceId);
				this.tUserAPI.UserUpdate (Me.Instance.getUuId (), Me.Instance.getUserId (), result.Token.DeviceId, PROPATY_INDICATE, (isSuccess) => {});
			} else {
				// something went wrong,  check error  
				Debug.Log ("Error: " + result.Error.Code + " / " + result.Error.Message);
			}
		});


		GoogleCloudMessageService.ActionCMDRegistrationResult += HandleActionCMDRegistrationResult;
		GoogleCloudMessageService.ActionCouldMessageLoaded += OnMessageLoaded;
		AndroidNotificationManager.Instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
		AndroidNotificationManager.Instance.LocadAppLaunchNotificationId ();
		
		
		// The handler is subscribed before GetAdvertisingId is called, so the result is not
		// missed; the handler then removes itself.
		GooglePlayUtils.ActionAdvertisingIdLoaded += ActionAdvertisingIdLoaded;
		GooglePlayUtils.Instance.GetAdvertisingId ();
	}

	/// <summary>
	/// On success, the fetched list replaces products and the store is set up; on failure, only the
	/// network error dialog is shown.
	/// </summary>
	public void GetProductsByServer ()
	{
		tProductAPI.RequestAll ((isSuccess, products_) => {
			if (isSuccess) {
				products = products_;
				initStore ();
			} else {
				PopupManager.Instance.ShowNetWorkErrDialog ();
			}
		});
	}


	//--------------------------------------
	// EVENTS
	//--------------------------------------
	private void HandleActionCMDRegistrationResult (GP_GCM_RegistrationResult res)
	{
		if (res.isSuccess) {
			// The registration id is stored on the server in the same way as the iOS token; the
			// callback only logs.
			tUserAPI.UserUpdate (Me.Instance.getUuId (), Me.Instance.getUserId (), res.RegistrationDeviceId, PROPATY_INDICATE, (isSuccess) => {
				Debug.Log("GETTED REGID SUCCESS! regId: " + res.RegistrationDeviceId);
			});
		} else {
			Debug.Log("GETTED REGID FAILDED!");
		}
	}

	private void OnMessageLoaded (string msg)
	{
		Debug.Log ("OnMessageLoaded msg: " + msg);
	}


	private void OnNotificationIdLoaded (int notificationid)
	{
		Debug.Log ("OnNotificationIdLoaded notificationid: " + notificationid);
	}

	private void ActionAdvertisingIdLoaded (GP_AdvertisingIdLoadResult res)
	{
		// Unsubscribes at once, so only the first advertising-id result is handled.
		GooglePlayUtils.ActionAdvertisingIdLoaded -= ActionAdvertisingIdLoaded;
		if (res.IsSucceeded) {
			Debug.Log ("Succeeded!! Advertising Id: " + res.id);
			this.tUserAdAPI.UpdateAdvertiseId (res.id, (isSuccess) => {});
		} else {
			Debug.Log ("Failed!! Advertising Id failed to loaed");
		}
	}

	void HandleOnLocalNotificationReceived (ISN_LocalNotification notification)
	{
		Debug.Log ("HandleOnLocalNotificationReceived notification: " + notification.Message);
	}

	private void OnAdvertisingIdentifierLoadedAction (string Identifier)
	{
		Debug.Log ("OnAdvertisingIdentifierLoadedAction Loaded: " + Identifier);
		// Sends the identifier through UpdateIdfa and ignores the result.
		this.tUserAdAPI.UpdateIdfa (Identifier, (isSuccess) => {});
	}

	/// <summary>
	/// Later calls only swap in the new list, because once isInit is true the store is not set up
	/// again.
	/// </summary>
	public void setProducts (TProduct[] products_)
	{
		products = products_;

		if (!isInit) {
			initStore ();
		}
	}

	public TProduct[] getProducts ()
	{
		// Returns the shared static array itself, which may still be null.
		return products;
	}

	/// <summary>
	/// An owned, unconsumed product is consumed and reported as a success at once, without a new
	/// purchase. The consume result goes to no one, neither to callback nor to an earlier caller's
	/// callBackConsume.
	/// </summary>
	public void PurchaseByProductId (string productId, CallBack callback_)
	{
		Debug.Log ("PurchaseByProductId");
		callback = callback_;
		// A product that the local inventory still lists as purchased skips the store dialog.
		if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased (productId)) {
			ConsumeByProductIdentity (productId, (isConsumed) => {});
			// Runs before the consume finishes; orderId, signature and json_data hold the literal
			// "RESTORE", and receipt is empty.
			callback (true, productId, "RESTORE", "RESTORE", string.Empty, "RESTORE");		
		} else {
			// The outcome arrives later in OnProductPurchased and is passed on through callback.
			AndroidInAppPurchaseManager.Client.Purchase (productId);
		}
	}

	/// <summary>
	/// Returns true if either beginner identity is listed with a buy_limit other than the string
	/// "0"; for example, "1" gives true, while "0" on both gives false. With products still null,
	/// products.Length throws.
	/// </summary>
	public bool CheckBeginnerItem ()
	{
		for (int i = 0; i < products.Length; i++) {
			if (products [i].product_identity.Equals (BEGINNER_PRODUCT_1200) && !products [i].buy_limit.Equals ("0")) {
				return true;
			}
			if (products [i].product_identity.Equals (BEGINNER_PRODUCT_4800) && !products [i].buy_limit.Equals ("0")) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Handlers are subscribed before LoadStore, so the billing-setup event reaches
	/// OnBillingConnected.
	/// </summary>
	public void initStore ()
	{
		for (int i = 0; i < products.Length; i++) {
			AndroidInAppPurchaseManager.Instance.AddProduct (products [i].product_identity);
		}

		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		AndroidInAppPurchaseManager.Instance.LoadStore ();
		isInit = true;
	}

	/// <summary>
	/// Removes itself on the first result; Restored and Deferred do nothing, so callback is never
	/// called for them.
	/// </summary>
	private void OnTransactionComplete (PurchaseResult result)
	{
		PaymentManager.OnTransactionComplete -= OnTransactionComplete;
		ISN_Logger.Log ("OnTransactionComplete: " + result.ProductIdentifier);
		ISN_Logger.Log ("OnTransactionComplete: state: " + result.State);
		switch (result.State) {
		case PurchaseState.Purchased:
			// Sends the iOS result as the receipt, with orderId, signature and json_data left
			// empty.
			UnlockProducts (result.ProductIdentifier, result.Receipt);
			break;

		case PurchaseState.Restored:
			break;
		case PurchaseState.Deferred:
			break;

		case PurchaseState.Failed:
			ISN_Logger.Log ("Transaction failed with error, code: " + result.Error.Code);
			ISN_Logger.Log ("Transaction failed with error, description: " + result.Error.Message);
			callback (false, null, string.Empty, string.Empty, string.Empty, string.Empty);
			break;
		}
	}

	private void OnStoreKitInitComplete (SA.Common.Models.Result result)
	{
		if (result.IsSucceeded) {
			int availableProducts = 0;
			// Counts only the products the store marks IsAvailable, and uses the count just for
			// the log.
			foreach (Product p in PaymentManager.Instance.Products) {
				if (p.IsAvailable) {
					availableProducts++;
				}
			}
			Debug.Log ("Init Succeeded Available products count: " + availableProducts);
		} else {
			Debug.Log ("Init Failed:" + result.Error.Code + " / " + result.Error.Message);
		}
	}

	private static void OnProductPurchased (BillingResult result)
	{
		if (result.isSuccess) {
			OnProcessingPurchasedProduct (result.purchase);
		} else {
			callback (false, null, string.Empty, string.Empty, string.Empty, string.Empty);
		}
	}

	private static void OnProcessingPurchasedProduct (GooglePurchaseTemplate purchase)
	{
		// The Android shape is the reverse of the iOS one: orderId, signature and the original
		// JSON are filled, and the receipt is empty.
		callback (true, purchase.SKU, purchase.OrderId, purchase.Signature, string.Empty, purchase.OriginalJson);
	}

	public void ConsumeByProductIdentity (string SKU, CallBackConsume _callBackConsume)
	{
		callBackConsume = _callBackConsume;
		consume (SKU);
	}

	/// <summary>
	/// Does not touch callBackConsume, so the result goes to whichever listener was stored last.
	/// </summary>
	public static void consume (string SKU)
	{
		AndroidInAppPurchaseManager.Instance.Consume (SKU);
	}

	private static void OnProductConsumed (BillingResult result)
	{
		if (result.isSuccess) {
			OnProcessingConsumeProduct (result.purchase);
		} else {
			callBackConsume (false);
		}
	}

	private static void OnProcessingConsumeProduct (GooglePurchaseTemplate purchase)
	{
		callBackConsume (true);
	}

	/// <summary>
	/// A one-shot handler: when setup fails, nothing more happens and the product details are never
	/// requested.
	/// </summary>
	private static void OnBillingConnected (BillingResult result)
	{
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if (result.isSuccess) {
			
			// Subscribed before RetrieveProducDetails is called, so the completion is caught.
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			
			AndroidInAppPurchaseManager.Instance.RetrieveProducDetails ();
		}
	}

	private static void OnRetrieveProductsFinised (BillingResult result)
	{
		// A one-shot handler: the check for pending purchases runs only when retrieval succeeds.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		if (result.isSuccess) {
			CheckPurchasedProduct ();  
		}
		

	}

	private static void UnlockProducts (string productIdentifier, string receipt)
	{
		callback (true, productIdentifier, string.Empty, string.Empty, receipt, string.Empty);
	}

	public void RegistLocalNotification (int notificationId, string title, string message, int time)
	{
	}

	public void CancelLocalNotificationById (int notificationId)
	{
	}

	/// <summary>
	/// A product the store still holds unconsumed, whose receipt ShopPopup kept in PlayerPrefs because
	/// the server's check did not go through, is sent again through RePayment; one per start, as
	/// RePayment sends one at a time.
	/// </summary>
	private static void CheckPurchasedProduct ()
	{
		for (int i = 0; i < products.Length; i++) {
			if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased (products [i].product_identity) && PlayerPrefs.HasKey (products [i].product_identity)) {
				RePayment (products [i]);
				return;
			}
		}
	}

	private static void RePayment (TProduct product)
	{
		// Stays shown until a response handler hides it; if a request is already running, nothing
		// is sent and the loader remains.
		SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading ();
		string productId = product.product_id;
		string productIdentity = product.product_identity;
		string buyProductAmount = product.amount;
		// Saved fields sit under the identity plus a suffix; for identity X they are "Xorder_id",
		// "Xsignature", "Xreceipt" and "Xjson_data", and each defaults to empty.
		string orderId = PlayerPrefs.GetString (product.product_identity + "order_id", string.Empty);
		string signature = PlayerPrefs.GetString (product.product_identity + "signature", string.Empty);
		string receipt = PlayerPrefs.GetString (product.product_identity + "receipt", string.Empty);
		string jsonData = PlayerPrefs.GetString (product.product_identity + "json_data", string.Empty);
		
		if (!isRunning) {
			isRunning = true;
			tPaymentAPI.SendPayment (productId, productIdentity, orderId, signature, receipt, jsonData, ((isSuccess, paymentStatus) => {
				if (isSuccess) {
					// Cleared on any successful response, even a failure code, so that purchase is
					// not picked up again.
					PlayerPrefs.DeleteKey (productIdentity);
					PlayerPrefs.DeleteKey (productIdentity + "order_id");
					PlayerPrefs.DeleteKey (productIdentity + "signature");
					PlayerPrefs.DeleteKey (productIdentity + "receipt");
					PlayerPrefs.DeleteKey (productIdentity + "json_data");

					isEventProduct = false;
					PurchasedBeginnerProductName = string.Empty;
					// The flags come from the identity the server returns, not from the local
					// product.
					if ((paymentStatus.product_identity.Equals (EVENT_PRODUCT_1200))
					   || (paymentStatus.product_identity.Equals (EVENT_PRODUCT_4800))
					   || (paymentStatus.product_identity.Equals (EVENT_GEM_PRODUCT_1200))
					   || (paymentStatus.product_identity.Equals (EVENT_GEM_PRODUCT_2400))
					   || (paymentStatus.product_identity.Equals (EVENT_GEM_PRODUCT_4800))) {
						isEventProduct = true;
					} else if (paymentStatus.product_identity.Equals (BEGINNER_PRODUCT_1200)) {
						PurchasedBeginnerProductName = BEGINNER_PRODUCT_1200;
					} else if (paymentStatus.product_identity.Equals (BEGINNER_PRODUCT_4800)) {
						PurchasedBeginnerProductName = BEGINNER_PRODUCT_4800;
					}

                    switch (paymentStatus.propaty_code) {
                        case PROPATY_ANDROID_SUCCESS:
							PaymentedComplete(buyProductAmount);
                            // Consuming lets the store stop listing the product as purchased, so
                            // CheckPurchasedProduct will not find it again; the iOS branch below
                            // does not consume.
                            Instance.ConsumeByProductIdentity(productIdentity, (isConsumed) => {});
							if(product != null) {
								// The false passed here stands for the Android branch, and the iOS
								// branch passes true.
								FabricUtil.OnPurchase(product, false);
								MobileInsightUtil.OnPuchase(product, false);
							}

                            break;

                        case PROPATY_IOS_SUCCESS:
							PaymentedComplete(buyProductAmount);
							if(product != null) {
								FabricUtil.OnPurchase(product, true);
								MobileInsightUtil.OnPuchase(product, true);
							}
                            break;

                        case PROPATY_ANDROID_FAILURE:
                            // showPaymentErrorPopup only hides the loader; the code is not shown
                            // to the user.
                            showPaymentErrorPopup(PROPATY_ANDROID_FAILURE);
                            break;

                        case PROPATY_IOS_FAILURE:
                            showPaymentErrorPopup(PROPATY_IOS_FAILURE);
                            break;

						case PROPATY_IOS_DUPLICATION:
							// RestoreComplete shows the same message as PaymentedComplete but does
							// not fetch products again.
							RestoreComplete(buyProductAmount);
							break;

						case PROPATY_ANDROID_DUPLICATION:
							RestoreComplete(buyProductAmount);
							break;

                        default:
                            showPaymentErrorPopup(PROPATY_ANOTHER_ERROR);
                            break;

                    }
				} else {
					SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
					// The saved keys stay in place, so the purchase can be replayed after the
					// restart.
					SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert ("ジュエル復元失敗","ジュエルの復元に失敗しました。\n電波の良いところでもう一度お試しください。", "再起動", (isPopupSuccess) => {
						// Unity treats a destroyed object as equal to null, so the instance in the
						// reloaded scene can take over Instance in its Awake.
						Destroy (Instance.gameObject);
						SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade ("Splash");
					});
				}
				// Cleared in both branches so that a later RePayment can send again.
				isRunning = false;
			}));
		}

	}

	private static void PaymentedComplete (string buyProductAmount)
	{
		SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
		SoundEffectPlayer.Instance.PlayItemGet ();



		string message = string.Empty;
		// An event product leaves the message empty; a beginner set gets its fixed text, and
		// anything else shows the amount, so "300" gives a message about 300 jewels.
		if (isEventProduct) {

		} else if (PurchasedBeginnerProductName.Equals (BEGINNER_PRODUCT_1200)) {
			message = "購入エラーとなったビギナーセット1200を復元しました。" + "\nジュエル×1800" + "\nチケット×5" + "\nキャンディ×10";

		} else if (PurchasedBeginnerProductName.Equals (BEGINNER_PRODUCT_4800)) {
			message = "購入エラーとなったビギナーセット4800を復元しました。" + "\nジュエル×8200" + "\nチケット×20" + "\nキャンディ×50";
		} else {
			message = "購入エラーとなった" + buyProductAmount + "ジュエルを復元しました。";
		}

		SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert ("ジュエル復元完了", message, "OK", (isSuccess) => {
			SingletonMonoBehaviour<LoadingManager>.Instance.ShowMiniLoading ();

			// The fresh list replaces products without calling initStore again.
			tProductAPI.RequestAll ((isGetSuccess, products_) => {
				SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
				if (isGetSuccess) {
					products = products_;

					// Reloads user data only after a beginner set and then clears the name, so the
					// reload runs only once.
					if (StringUtil.isNotNullOrNotEmpty (PurchasedBeginnerProductName)) {
						SingletonMonoBehaviour<Me>.Instance.getUserDataActiveLoad ();
						PurchasedBeginnerProductName = string.Empty;
					}
				} else {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
				}
			});

		});
	}

	private static void RestoreComplete (string buyProductAmount)
	{
		SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
		SoundEffectPlayer.Instance.PlayItemGet ();

		string message = string.Empty;
		if (isEventProduct) {
		} else if (PurchasedBeginnerProductName.Equals (BEGINNER_PRODUCT_1200)) {
			message = "購入エラーとなったビギナーセット1200を復元しました。" + "\nジュエル×1800" + "\nチケット×5" + "\nキャンディ×10";
		} else if (PurchasedBeginnerProductName.Equals (BEGINNER_PRODUCT_4800)) {
			message = "購入エラーとなったビギナーセット4800を復元しました。" + "\nジュエル×8200" + "\nチケット×20" + "\nキャンディ×50";
		} else {
			message = "購入エラーとなった" + buyProductAmount + "ジュエルを復元しました。";
		}

		SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert ("ジュエル復元完了", message, "OK", (isSuccess) => {
		});
	}

	/// <summary>
	/// The code passed in is not used; the call only hides the loader.
	/// </summary>
	private static void showPaymentErrorPopup (string errorCode)
	{
		SingletonMonoBehaviour<LoadingManager>.Instance.HideMiniLoading ();
	}
}
