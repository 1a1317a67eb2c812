using System.Collections;
using UnityEngine;

/// <summary>
/// The CachingLoadAssetBundle that leaves its bundles loaded: the bundle handed to the callback stays
/// usable afterwards, for whoever keeps it (DataManeger keeps the chibi characters' bundles for the
/// session, the card story its characters' until ClearAllDict unloads them).
/// </summary>
public class CachingLoadAssetBundleNotUnLoad : CachingLoadAssetBundle
{
	/// <summary>
	/// AssetBundleをダウンロード (アンロードしない). The final URL is base + "Android/" + assetName.
	/// </summary>
	public new void LoadAssetBundle(string bundleURL, string assetName, int version, CallBack callback) {

		bundleURL = bundleURL + AssetBundleDir + assetName;
		Debug.Log("バンドルURL" + bundleURL);

		StartCoroutine(DownloadAndKeep(bundleURL, version, callback));
	}

	private IEnumerator DownloadAndKeep(string bundleURL, int version, CallBack callback){
		while (!Caching.ready)
			yield return null;

		using (var cachedBundle = WWW.LoadFromCacheOrDownload(bundleURL, version)) {

			yield return cachedBundle;

			if (cachedBundle.error != null) {
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();

				Debug.Log("LoadAssetBundle ERROR :: " + cachedBundle.error + " :: " + cachedBundle.url);
				callback (false, null);
				yield break;
			}

			AssetBundle dAssetBundle = cachedBundle.assetBundle;

			// A null bundle is still passed with isSuccess true, as CachingLoadAssetBundle does.
			if (dAssetBundle == null) {
				Debug.Log ("BUNDLE IS NULL");
			}

			callback (true, dAssetBundle);
		}
	}
}
