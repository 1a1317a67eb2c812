// Stand-in for the Fabric SDK (Answers analytics, Crashlytics): each call is written to standard output; not the SDK.
using System;
using System.Collections.Generic;
using System.Text;

namespace Fabric.Answers
{
	public static class Answers
	{
		public static void LogSignUp(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
		{
			Write("SignUp", customAttributes, "method", method, "success", success);
		}

		public static void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
		{
			Write("Login", customAttributes, "method", method, "success", success);
		}

		public static void LogShare(string method = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
		{
			Write("Share", customAttributes, "method", method, "contentName", contentName, "contentType", contentType, "contentId", contentId);
		}

		public static void LogContentView(string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
		{
			Write("ContentView", customAttributes, "contentName", contentName, "contentType", contentType, "contentId", contentId);
		}

		public static void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
		{
			Write("Purchase", customAttributes, "price", price, "currency", currency, "success", success, "itemName", itemName, "itemType", itemType, "itemId", itemId);
		}

		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
		{
			Write("Custom " + eventName, customAttributes);
		}

		/// <summary>One line: [Answers] event, then the given fields and attributes as name=value.</summary>
		private static void Write(string eventName, Dictionary<string, object> customAttributes, params object[] fields)
		{
			StringBuilder line = new StringBuilder("[Answers] ").Append(eventName);
			for (int i = 0; i + 1 < fields.Length; i += 2)
			{
				if (fields[i + 1] != null)
				{
					line.Append(' ').Append(fields[i]).Append('=').Append(fields[i + 1]);
				}
			}
			if (customAttributes != null)
			{
				foreach (KeyValuePair<string, object> attribute in customAttributes)
				{
					line.Append(" {").Append(attribute.Key).Append('=').Append(attribute.Value).Append('}');
				}
			}
			Console.WriteLine(line.ToString());
		}
	}
}

namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
		/// <summary>
		/// The message is only printed here and not kept, whereas the Crashlytics SDK keeps logged
		/// messages and sends them with the next crash report.
		/// </summary>
		public static void Log(string message)
		{
			Console.WriteLine("[Crashlytics] Log " + message);
		}

		/// <summary>The SDK's forced crash for testing crash reports: only written down here.</summary>
		public static void Crash()
		{
			Console.WriteLine("[Crashlytics] Crash");
		}
	}
}
