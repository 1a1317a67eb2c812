using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the story downloaders share: each asset of a story comes as its own bundle, backgrounds
/// and characters under assets/story/, voices under assets/voice/. The downloads run one after
/// another; one that fails is skipped (CachingLoadAssetBundle has shown the network error).
/// </summary>
public abstract class StoryAssetsDownloaderBase : MonoBehaviour
{
	private const string STORY_URL = "https://game.example/assets/story/";
	private const string VOICE_URL = "https://game.example/assets/voice/";
	private const int VERSION = 1;

	/// <summary>
	/// The sprites of the empty character slots; the character areas compare against these names.
	/// </summary>
	protected static readonly string[] EMPTY_MARKERS = { "empty", "empty_left", "empty_right" };

	public delegate void SpriteCallBack(Sprite sp);
	public delegate void BundleCallBack(AssetBundle bundle);
	public delegate void AudioClipCallBack(AudioClip clip);

	private CachingLoadAssetBundle cachingLoadAssetBundle;
	private CachingLoadAssetBundleNotUnLoad keepLoadAssetBundle;

	/// <summary>
	/// Adds name to names unless it is empty or already there, so each asset is fetched once.
	/// </summary>
	protected void AddName(List<string> names, string name)
	{
		if (StringUtil.isNotNullOrNotEmpty(name) && !names.Contains(name)) {
			names.Add(name);
		}
	}

	/// <summary>
	/// The character areas tell a sprite by its name (an "empty" slot, the same portrait again), so
	/// each sprite carries the file name the lines use.
	/// </summary>
	protected static Sprite Named(Sprite sp, string name)
	{
		if (sp != null) {
			sp.name = name;
		}
		return sp;
	}

	/// <summary>
	/// The sprite of that name in its bundle; the bundle is unloaded right after.
	/// </summary>
	protected IEnumerator LoadSprite(string name, SpriteCallBack callback)
	{
		if (cachingLoadAssetBundle == null) {
			cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
		}
		bool isDownloading = true;
		cachingLoadAssetBundle.LoadAssetBundle(STORY_URL, name, VERSION, (isSuccess, bundle) => {
			if (isSuccess && bundle != null) {
				callback(bundle.LoadAsset<Sprite>(name));
			}
			isDownloading = false;
		});
		while (isDownloading) {
			yield return null;
		}
	}

	/// <summary>
	/// The bundle itself, kept loaded for the story to take sprites from (and unload) later.
	/// </summary>
	protected IEnumerator LoadBundle(string name, BundleCallBack callback)
	{
		if (keepLoadAssetBundle == null) {
			keepLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundleNotUnLoad>();
		}
		bool isDownloading = true;
		keepLoadAssetBundle.LoadAssetBundle(STORY_URL, name, VERSION, (isSuccess, bundle) => {
			if (isSuccess && bundle != null) {
				callback(bundle);
			}
			isDownloading = false;
		});
		while (isDownloading) {
			yield return null;
		}
	}

	/// <summary>
	/// The voice clip of that name in its bundle; the bundle is unloaded right after.
	/// </summary>
	protected IEnumerator LoadAudioClip(string name, AudioClipCallBack callback)
	{
		if (cachingLoadAssetBundle == null) {
			cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
		}
		bool isDownloading = true;
		cachingLoadAssetBundle.LoadAssetBundle(VOICE_URL, name, VERSION, (isSuccess, bundle) => {
			if (isSuccess && bundle != null) {
				callback(bundle.LoadAsset<AudioClip>(name));
			}
			isDownloading = false;
		});
		while (isDownloading) {
			yield return null;
		}
	}
}
