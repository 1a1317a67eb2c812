using UnityEngine;

/// <summary>
/// Single background-music player kept across scenes. The tracks are asset bundles named after the
/// track, played in a loop at the saved "bgm" volume.
/// </summary>
public class BgmPlayer : SingletonMonoBehaviour<BgmPlayer> {

	private const string BGM_URL = "https://game.example/assets/bgm/";

	private AudioSource As;
	private CachingLoadAssetBundle cachingLoadAssetBundle;

	protected override void Awake() {
		base.Awake();

		// Copies placed in later scenes destroy themselves, so the music plays on across loads.
		if (Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		As = gameObject.GetComponent<AudioSource>();
		if (As == null) {
			As = gameObject.AddComponent<AudioSource>();
		}
		As.loop = true;
		cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();

		//有効なプレファレンスキーがまだ作られてないかどうか調べます.
		if (!PlayerPrefs.HasKey("bgm")) {
			PlayerPrefs.SetFloat("bgm", 0.25f);
		}
	}

	/// <summary>
	/// シーン内でBGMを切り替える（同じ曲でも頭から）
	/// </summary>
	public void SetBGMOnSameScene(string bgmName) {
		LoadAndPlay(bgmName);
	}

	/// <summary>
	/// ストーリーのBGM。同じ曲が流れていればそのまま
	/// </summary>
	public void SetBGMStory(string bgmName) {
		if (As.clip != null && As.clip.name.Equals(bgmName) && As.isPlaying) {
			return;
		}
		LoadAndPlay(bgmName);
	}

	public void StopBgm() {
		if (As.isPlaying) {
			As.Stop();
		}
	}

	/// <summary>
	/// Stops and forgets the track, so the next request always loads it again.
	/// </summary>
	public void SetBGMNUll() {
		StopBgm();
		As.clip = null;
	}

	/// <summary>
	/// 止めていたBGMを再開（通話の後など）
	/// </summary>
	public void restartBgm() {
		if (As.clip != null && !As.isPlaying) {
			As.volume = PlayerPrefs.GetFloat("bgm");
			As.Play();
		}
	}

	/// <summary>
	/// The clip is named after the track so that callers can compare As.clip.name with it. A
	/// failed download leaves the current music as it is.
	/// </summary>
	private void LoadAndPlay(string bgmName) {
		cachingLoadAssetBundle.LoadAssetBundle(BGM_URL, bgmName, 1, (bool isSuccess, AssetBundle bundle) => {
			if (isSuccess && bundle != null) {
				AudioClip clip = bundle.LoadAsset<AudioClip>(bgmName);
				if (clip != null) {
					clip.name = bgmName;
					As.Stop();
					As.clip = clip;
					As.volume = PlayerPrefs.GetFloat("bgm");
					As.Play();
				}
			}
		});
	}
}
