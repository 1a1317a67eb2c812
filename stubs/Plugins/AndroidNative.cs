// Stand-in for Stan's Assets "Android Native" plug-in (billing, cloud messaging, advertising id, notifications, camera); not the plug-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using SA.Common.Models;
using SA.Common.Pattern;

//--------------------------------------
// Billing (Google Play In-app Billing)
//--------------------------------------

public class BillingResult
{
	public bool isSuccess;
	public GooglePurchaseTemplate purchase;

	public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase)
	{
		this.isSuccess = isSuccess;
		this.purchase = purchase;
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string OrderId;
	public string Signature;
	public string OriginalJson;
}

/// <summary>What the player owns and has not consumed yet.</summary>
public class AndroidInventory
{
	internal readonly Dictionary<string, GooglePurchaseTemplate> purchases = new Dictionary<string, GooglePurchaseTemplate>();

	public bool IsProductPurchased(string SKU)
	{
		return SKU != null && purchases.ContainsKey(SKU);
	}
}

public class AndroidBillingClient
{
	private readonly AndroidInAppPurchaseManager manager;
	public AndroidInventory Inventory = new AndroidInventory();

	internal AndroidBillingClient(AndroidInAppPurchaseManager manager)
	{
		this.manager = manager;
	}

	/// <summary>Opens the store's purchase flow; the answer comes through ActionProductPurchased.</summary>
	public void Purchase(string SKU)
	{
		manager.StartPurchase(SKU);
	}
}

/// <summary>
/// The billing service answers unpaid: every purchase ends cancelled by the player, unless a test
/// has set TestNextPurchaseSucceeds, which makes the next purchase (one) succeed.
/// </summary>
public class AndroidInAppPurchaseManager : Singleton<AndroidInAppPurchaseManager>
{
	/// <summary>For tests only: the next purchase succeeds, then this goes back to false. Nothing in the game sets it.</summary>
	public static bool TestNextPurchaseSucceeds;

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	private readonly List<string> products = new List<string>();
	private AndroidBillingClient client;

	public static AndroidBillingClient Client
	{
		get
		{
			AndroidInAppPurchaseManager manager = Instance;
			if (manager.client == null)
			{
				manager.client = new AndroidBillingClient(manager);
			}
			return manager.client;
		}
	}

	public void AddProduct(string SKU)
	{
		if (!products.Contains(SKU))
		{
			products.Add(SKU);
		}
	}

	/// <summary>Connects to the billing service: succeeds.</summary>
	public void LoadStore()
	{
		Answer(() => Raise(ActionBillingSetupFinished, new BillingResult(true, null)));
	}

	/// <summary>Retrieves the details of the added products and the inventory: succeeds.</summary>
	public void RetrieveProducDetails()
	{
		Debug.Log("AndroidInAppPurchaseManager: products " + string.Join(", ", products));
		Answer(() => Raise(ActionRetrieveProducsFinished, new BillingResult(true, null)));
	}

	internal void StartPurchase(string SKU)
	{
		Answer(() => {
			GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
			purchase.SKU = SKU;
			if (!TestNextPurchaseSucceeds)
			{
				Debug.Log("AndroidInAppPurchaseManager: purchase of " + SKU + " cancelled (the stand-in answers unpaid)");
				Raise(ActionProductPurchased, new BillingResult(false, purchase));
				return;
			}
			TestNextPurchaseSucceeds = false;
			purchase.OrderId = "GPA.STANDIN-" + Guid.NewGuid().ToString("N");
			purchase.Signature = string.Empty;
			purchase.OriginalJson = JsonSerializer.Serialize(new Dictionary<string, object> {
				{ "orderId", purchase.OrderId },
				{ "productId", SKU },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 },
				{ "purchaseToken", Guid.NewGuid().ToString("N") },
			});
			Client.Inventory.purchases[SKU] = purchase;
			Debug.Log("AndroidInAppPurchaseManager: purchase of " + SKU + " succeeded (set by a test)");
			Raise(ActionProductPurchased, new BillingResult(true, purchase));
		});
	}

	/// <summary>Consumes an owned product; one that is not owned fails.</summary>
	public void Consume(string SKU)
	{
		Answer(() => {
			GooglePurchaseTemplate purchase;
			if (SKU != null && Client.Inventory.purchases.TryGetValue(SKU, out purchase))
			{
				Client.Inventory.purchases.Remove(SKU);
				Raise(ActionProductConsumed, new BillingResult(true, purchase));
			}
			else
			{
				Raise(ActionProductConsumed, new BillingResult(false, null));
			}
		});
	}

	private static void Raise(Action<BillingResult> handlers, BillingResult result)
	{
		if (handlers != null)
		{
			handlers(result);
		}
	}

	protected override void ClearStaticEvents()
	{
		ActionBillingSetupFinished = null;
		ActionRetrieveProducsFinished = null;
		ActionProductPurchased = null;
		ActionProductConsumed = null;
		// A test's permission ends with its run, so it never carries over to the next one.
		TestNextPurchaseSucceeds = false;
	}
}

//--------------------------------------
// Cloud messaging (push token)
//--------------------------------------

public class GP_GCM_RegistrationResult
{
	public bool isSuccess;
	public string RegistrationDeviceId;
}

/// <summary>Registers the device and answers with a registration id it makes (one per run).</summary>
public class GoogleCloudMessageService : Singleton<GoogleCloudMessageService>
{
	public static event Action<GP_GCM_RegistrationResult> ActionCMDRegistrationResult;
#pragma warning disable 414 // no cloud message arrives here
	public static event Action<string> ActionCouldMessageLoaded;
#pragma warning restore 414

	private readonly string registrationId = "standin-gcm-" + Guid.NewGuid().ToString("N");
	private bool initialized;

	public void Init()
	{
		initialized = true;
	}

	public void RgisterDevice()
	{
		GP_GCM_RegistrationResult result = new GP_GCM_RegistrationResult();
		result.isSuccess = initialized;
		result.RegistrationDeviceId = initialized ? registrationId : null;
		Answer(() => {
			if (ActionCMDRegistrationResult != null)
			{
				ActionCMDRegistrationResult(result);
			}
		});
	}

	protected override void ClearStaticEvents()
	{
		ActionCMDRegistrationResult = null;
		ActionCouldMessageLoaded = null;
	}
}

//--------------------------------------
// Advertising id
//--------------------------------------

public class GP_AdvertisingIdLoadResult : Result
{
	public string id;

	public GP_AdvertisingIdLoadResult(string id)
	{
		this.id = id;
	}
}

/// <summary>Answers with an advertising id it makes (one per run).</summary>
public class GooglePlayUtils : Singleton<GooglePlayUtils>
{
	public static event Action<GP_AdvertisingIdLoadResult> ActionAdvertisingIdLoaded;

	private readonly string advertisingId = Guid.NewGuid().ToString();

	public void GetAdvertisingId()
	{
		StartCoroutine(AnswerWhenLookedUp());
	}

	// Play services look the id up off the main thread and answer a while later (here 1 s of virtual time).
	private System.Collections.IEnumerator AnswerWhenLookedUp()
	{
		yield return new WaitForSeconds(1f);
		if (ActionAdvertisingIdLoaded != null)
		{
			ActionAdvertisingIdLoaded(new GP_AdvertisingIdLoadResult(advertisingId));
		}
	}

	protected override void ClearStaticEvents()
	{
		ActionAdvertisingIdLoaded = null;
	}
}

//--------------------------------------
// Local notifications
//--------------------------------------

/// <summary>The app is never launched from a notification here: the id loaded is -1.</summary>
public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
	public event Action<int> OnNotificationIdLoaded;

	public void LocadAppLaunchNotificationId()
	{
		Answer(() => {
			if (OnNotificationIdLoaded != null)
			{
				OnNotificationIdLoaded(-1);
			}
		});
	}
}

//--------------------------------------
// Camera and gallery
//--------------------------------------

namespace SA.Android.Camera
{
	public class GallerySaveResult : Result
	{
		public string imagePath;

		public GallerySaveResult(string imagePath)
		{
			this.imagePath = imagePath;
		}
	}

	/// <summary>
	/// Saves a screenshot to the gallery: the folder Pictures under Application.persistentDataPath,
	/// as name.png. Nothing is rendered here, so the picture is a blank (transparent 1x1) PNG.
	/// </summary>
	public class AndroidCamera : Singleton<AndroidCamera>
	{
		private static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

		public event Action<GallerySaveResult> OnImageSaved;

		public void SaveScreenshotToGallery(string name)
		{
			Answer(() => {
				string folder = Path.Combine(Application.persistentDataPath, "Pictures");
				Directory.CreateDirectory(folder);
				string path = Path.Combine(folder, name + ".png");
				File.WriteAllBytes(path, BlankPng);
				if (OnImageSaved != null)
				{
					OnImageSaved(new GallerySaveResult(path));
				}
			});
		}
	}
}
