using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads asset bundles through Unity's versioned cache and hands each one to a callback.
/// </summary>
public class CachingLoadAssetBundle : MonoBehaviour
{

	/// <summary>
	/// Shared by all instances. The key is URL plus version as one string, e.g. "…/Android/bg" with
	/// version 3 gives "…/Android/bg3".
	/// </summary>
	private static Dictionary<string,AssetBundle> DictLoadedAssets;
	static CachingLoadAssetBundle(){
		DictLoadedAssets = new Dictionary<string, AssetBundle>();
	}

	/// <summary>
	/// AssetBundleをダウンロード
	/// </summary>
	/// <param name="bundleURL">Bundle UR.</param>
	/// <param name="assetName">Asset name.</param>
	/// <param name="version">バージョン</param>
	/// <param name="callback">Callback.</param>
	public void LoadAssetBundle(string bundleURL, string assetName, int version, CallBack callback) {

		// The final URL is base + "Android/" + assetName.
		bundleURL = bundleURL + AssetBundleDir + assetName;
		Debug.Log("バンドルURL" + bundleURL);
		assetName = assetName;
		Debug.Log (bundleURL);

		AssetBundle outCache;
		// A key is present only while that bundle's callback runs, so a request for the same key
		// then reports failure instead of loading twice.
		if ( DictLoadedAssets.TryGetValue (bundleURL+version, out outCache) ) {
			callback (false, null);
			return;
		}
		// URLやバージョンが変わっているかもしれないので、
		StartCoroutine(DownloadAndCache(bundleURL, assetName, version, callback));
	}
		
	/// <summary>
	/// LoadFromCacheOrDownload needs the Caching system ready first.
	/// </summary>
	private IEnumerator DownloadAndCache(string bundleURL, string assetName, int version, CallBack callback){
		// Wait for the Caching system to be ready
		while (!Caching.ready)
			yield return null;

		// Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache
		//Create a Web Cache
		using (var cachedBundle = WWW.LoadFromCacheOrDownload(bundleURL, version)) {

			//Wait for the download to finish
			yield return cachedBundle;

			// On error the key is never added, so a later request retries the download.
			if (cachedBundle.error != null) {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
			
				Debug.Log("LoadAssetBundle ERROR :: " + cachedBundle.error + " :: " + cachedBundle.url);
				callback (false, null);
				yield break;
			}

				
			AssetBundle dAssetBundle = cachedBundle.assetBundle;

			DictLoadedAssets.Add (bundleURL+version, dAssetBundle);

			// A null bundle is still passed with isSuccess true, so callers must check it.
			if (dAssetBundle == null) {
				Debug.Log ("BUNDLE IS NULL");
			}

			if (assetName == string.Empty) {
				callback (true, dAssetBundle);
			} else {
				callback (true, dAssetBundle);
			}

			// Unload(false) runs right after the callback. Callbacks must load what they need
			// synchronously; objects already loaded stay alive.
			if (dAssetBundle != null && !KeepsBundles) {
				dAssetBundle.Unload (false);
			}

			DictLoadedAssets.Remove (bundleURL+version);

			cachedBundle.Dispose();
		}
	}

	/// <summary>
	/// Whether the bundles stay loaded after the callback (CachingLoadAssetBundleNotUnLoad).
	/// </summary>
	protected virtual bool KeepsBundles {
		get {
			return false;
		}
	}

	public string AssetBundleFileType {
		get {
			return "";
		}
	}

	public string AssetBundleDir {
		get {
			return "Android/";
		}
	}

	// アセットバンドルURL作成
	private string MakeEventResUrl(string eventMasterId, string categoryUrl){
		//リソースのベースURL作成 
		string URL = "https://game.example/assets/event/" + eventMasterId + "/" + categoryUrl;

		return URL;
	}

	// トーク背景アセットバンドルURL作成
	public string GetEventTalkBgUrl(string fileName, string eventMasterId){
		string URL = MakeEventResUrl(eventMasterId, "talk/background/assetbundle/");
		return URL;
	}

	public string GetOpenEventDataUrl(string eventMasterId){
		string URL = MakeEventResUrl(eventMasterId, "assetbundle/");
		return URL;
	}

	//これはAssetBundleを返すコールバックになります
	public delegate void CallBack(bool isSuccess, AssetBundle bundle);
}
