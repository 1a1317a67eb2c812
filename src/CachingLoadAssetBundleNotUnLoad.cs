using UnityEngine;

/// <summary>
/// The CachingLoadAssetBundle that leaves its bundles loaded: the bundle handed to the callback stays
/// usable afterwards, for whoever keeps it (DataManeger keeps the chibi characters' bundles for the
/// session, the card story its characters' until ClearAllDict unloads them).
/// </summary>
public class CachingLoadAssetBundleNotUnLoad : CachingLoadAssetBundle
{
	protected override bool KeepsBundles {
		get {
			return true;
		}
	}
}
