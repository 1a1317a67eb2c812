// Stand-in for the UniWebView plug-in (in-app web view): keeps the page it loads and passes on page messages; renders nothing; not the plug-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct UniWebViewEdgeInsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}

/// <summary>
/// A message a page sends by navigating to scheme://path?key=value&amp;key2=value2. The raw text is
/// split at each "://" and the parts after the scheme joined again, so a "://" inside an argument
/// is dropped (as the plug-in does: "openbrowser?url=http://a.jp" gives url "httpa.jp").
/// </summary>
public struct UniWebViewMessage
{
	public string rawMessage;
	public string scheme;
	public string path;
	public Dictionary<string, string> args;

	public UniWebViewMessage(string rawMessage)
	{
		this.rawMessage = UnEscape(rawMessage);
		scheme = string.Empty;
		path = string.Empty;
		args = new Dictionary<string, string>();

		string[] schemeSplit = rawMessage.Split(new string[] { "://" }, StringSplitOptions.None);
		if (schemeSplit.Length < 2)
		{
			Debug.Log("UniWebView: bad url scheme, not a message: " + rawMessage);
			return;
		}
		scheme = schemeSplit[0];
		string pathAndArgs = string.Join(string.Empty, schemeSplit, 1, schemeSplit.Length - 1);
		string[] split = pathAndArgs.Split('?');
		path = UnEscape(split[0].TrimEnd('/'));
		if (split.Length > 1)
		{
			foreach (string pair in split[1].Split('&'))
			{
				string[] elems = pair.Split('=');
				if (elems.Length > 1)
				{
					string key = UnEscape(elems[0]);
					string value = UnEscape(elems[1]);
					string existing;
					args[key] = args.TryGetValue(key, out existing) ? existing + "," + value : value;
				}
			}
		}
	}

	private static string UnEscape(string text)
	{
		return Uri.UnescapeDataString(text.Replace('+', ' '));
	}
}

/// <summary>
/// The web view: Load keeps url as currentUrl and reports the load complete on the next frame;
/// Show/Hide keep the visible state. Nothing is fetched or drawn. A page's message is given with
/// SimulateMessage (from a test or the start), which raises OnReceivedMessage.
/// </summary>
public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
#pragma warning disable 67 // no page script is evaluated here
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
#pragma warning restore 67

	public string url;
	public UniWebViewEdgeInsets insets;

	private string loadedUrl;
	private bool loadPending;
	private bool visible;

	/// <summary>The page last loaded.</summary>
	public string currentUrl
	{
		get { return loadedUrl; }
	}

	public bool isVisible
	{
		get { return visible; }
	}

	public void Load()
	{
		loadedUrl = url;
		loadPending = true;
		Debug.Log("UniWebView: load " + url);
	}

	public void Show()
	{
		visible = true;
	}

	public void Hide()
	{
		visible = false;
	}

	// Cache and drawing settings: nothing is cached or drawn here.
	public void CleanCache()
	{
	}

	public void SetTransparentBackground(bool transparent)
	{
	}

	public void SetShowSpinnerWhenLoading(bool show)
	{
	}

	/// <summary>A page sends a message: rawUrl as the page would navigate to it, e.g. "uniwebview://transition?page=gacha".</summary>
	public void SimulateMessage(string rawUrl)
	{
		Debug.Log("UniWebView: message " + rawUrl);
		UniWebViewMessage message = new UniWebViewMessage(rawUrl);
		if (OnReceivedMessage != null)
		{
			OnReceivedMessage(this, message);
		}
	}

	void Update()
	{
		if (!loadPending)
		{
			return;
		}
		loadPending = false;
		bool success = !string.IsNullOrEmpty(loadedUrl);
		if (OnLoadComplete != null)
		{
			OnLoadComplete(this, success, success ? null : "no url to load");
		}
	}
}
