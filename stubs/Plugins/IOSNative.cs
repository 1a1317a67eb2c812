// Stand-in for Stan's Assets "IOS Native" plug-in (StoreKit, remote notifications, camera, utilities); not the plug-in.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Models;
using SA.Common.Pattern;

// This run takes the Android path (the game sends is_ios=0): the iOS services answer as on a
// device without them, so that only the Android plug-in hands out a push token.

namespace SA.IOSNative.StoreKit
{
	public enum PurchaseState
	{
		Purchased,
		Restored,
		Deferred,
		Failed
	}

	public class Product
	{
		public bool IsAvailable;
	}

	public class PurchaseResult
	{
		public string ProductIdentifier;
		public PurchaseState State;
		public string Receipt;
		public Error Error;
	}

	/// <summary>StoreKit is not here: no products, and no transaction ever completes.</summary>
	public class PaymentManager : Singleton<PaymentManager>
	{
#pragma warning disable 414 // no transaction completes here
		public static event Action<PurchaseResult> OnTransactionComplete;
#pragma warning restore 414

		public List<Product> Products = new List<Product>();

		protected override void ClearStaticEvents()
		{
			OnTransactionComplete = null;
		}
	}
}

public class ISN_DeviceToken
{
	public string DeviceId;
}

public class ISN_RemoteNotificationsRegistrationResult : Result
{
	public ISN_DeviceToken Token;

	public ISN_RemoteNotificationsRegistrationResult(Error error) : base(error)
	{
	}
}

/// <summary>Registration fails: there is no Apple push service on this path.</summary>
public class ISN_RemoteNotificationsController : Singleton<ISN_RemoteNotificationsController>
{
	public void RegisterForRemoteNotifications(Action<ISN_RemoteNotificationsRegistrationResult> callback)
	{
		Answer(() => {
			if (callback != null)
			{
				callback(new ISN_RemoteNotificationsRegistrationResult(new Error(1, "remote notifications are iOS only (this run is the Android path)")));
			}
		});
	}
}

public class ISN_LocalNotification
{
	public string Message;
}

public static class IOSNativeUtility
{
	/// <summary>The app icon's badge number: there is no home screen here.</summary>
	public static void SetApplicationBagesNumber(int count)
	{
	}
}

public static class ISN_Logger
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}
}

public enum ISN_ImageSource
{
	Library,
	Album,
	Camera
}

public class IOSImagePickResult : Result
{
	public Texture2D Image;

	public IOSImagePickResult(Error error) : base(error)
	{
	}
}

/// <summary>There is no photo album on this path: picking an image fails.</summary>
public class IOSCamera : Singleton<IOSCamera>
{
	public static event Action<IOSImagePickResult> OnImagePicked;
#pragma warning disable 414 // nothing is saved through the iOS camera here
	public static event Action<Result> OnImageSaved;
#pragma warning restore 414

	public void PickImage(ISN_ImageSource source)
	{
		Answer(() => {
			if (OnImagePicked != null)
			{
				OnImagePicked(new IOSImagePickResult(new Error(1, "no photo album here (" + source + ")")));
			}
		});
	}

	protected override void ClearStaticEvents()
	{
		OnImagePicked = null;
		OnImageSaved = null;
	}
}

/// <summary>A native alert with one OK button: written to standard output.</summary>
public class IOSMessage
{
	public static IOSMessage Create(string title, string message)
	{
		Debug.Log("IOSMessage: " + title + " / " + message);
		return new IOSMessage();
	}
}
