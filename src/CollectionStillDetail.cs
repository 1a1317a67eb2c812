/*
 * Shows one album still with its story script and lets the user cycle through the still's voice
 * clips. SetData must run before the panel is enabled, because OnEnable reads the stored album to
 * load the image and build the story text. Image and voices both load through the
 * CachingLoadAssetBundle component that OnEnable fetches from the same object.
 */
using UnityEngine.UI;
using UnityEngine;

public class CollectionStillDetail : MonoBehaviour {

	public Image StillImage;

	CachingLoadAssetBundle cachingLoadAssetBundle;
	TUserAlbum album;

	public Text StoryText;
	public Text Title;
	public Text Name;
	
	public GameObject Header;
	public GameObject Message;
	public GameObject Hidden;
	public GameObject Close;
	public GameObject MiniLoading;

	/// <summary>
	/// Next clip to play; reset to 0 on every enable.
	/// </summary>
	int voice_index = 0;

	/// <summary>
	/// Plays album.voice[voice_index] and advances the index right away, wrapping at the end. With
	/// 3 voices, taps play 0, 1, 2 and then 0 again. An album with no voices does nothing.
	/// </summary>
	public  void TappedVoice(){

		if(album.voice.Length < 1){
			return;
		}

		cachingLoadAssetBundle.LoadAssetBundle("https://assets.example/assets/voice/",album.voice[voice_index].voice, 1, delegate (bool isSuccess, AssetBundle bundle) {
			if(isSuccess){
				string name = string.Empty;
				foreach (var n in bundle.GetAllAssetNames()) {
					name = n;
				}
				
				//サウンドを取得
				AudioClip A = bundle.LoadAsset<AudioClip>(name);
				VoicePlayer.instance.PlayVoice(A);
			}
		});
		Debug.Log("album.voice.Length :: " + album.voice.Length + " :: voice_index :: " + voice_index);
		if (album.voice.Length > voice_index + 1) {
			voice_index++;
		} else {
			voice_index = 0;
		}
	}

	/// <summary>
	/// While the overlay is hidden, the image button is interactable, so tapping the still brings
	/// the overlay back.
	/// </summary>
	public  void TappedFullScreen(){
		
		if (Header.activeInHierarchy) {
			Header.SetActive(false);
			Message.SetActive(false);
			Hidden.SetActive(false);
			Close.SetActive(false);
			StillImage.gameObject.GetComponent<Button>().interactable = true;
		} else {
			Header.SetActive(true);
			Message.SetActive(true);
			Hidden.SetActive(true);
			Close.SetActive(true);
			StillImage.gameObject.GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="album_">Album.</param>
	public void SetData(TUserAlbum album_){
		album = album_;
		Title.text = album.episode_title;
		Name.text = FindObjectOfType<CollectionSceneController>().Names[FindObjectOfType<CollectionSceneController>().SelectedCharactor];
	
	}

	void OnEnable(){
		voice_index = 0;
		StillImage.sprite = null;
		if (cachingLoadAssetBundle == null) {
			cachingLoadAssetBundle = GetComponent<CachingLoadAssetBundle>();
		}
		MiniLoading.SetActive (true);
		// MiniLoading is cleared only on success. The sprite is taken from the bundle's last asset
		// name.
		cachingLoadAssetBundle.LoadAssetBundle("https://assets.example/assets/story/",album.file_name, 1, delegate (bool isSuccess, AssetBundle bundle) {
			if(isSuccess){

				string name = string.Empty;
				foreach (var n in bundle.GetAllAssetNames()) {
					name = n;
				}

				Sprite S = bundle.LoadAsset<Sprite>(name);
				StillImage.sprite = S;
				MiniLoading.SetActive (false);
				S = null;
				Resources.UnloadUnusedAssets ();
			}
		});

		string story_ = string.Empty;
		if (album.story != null) {
			for (int i = 0; i < album.story.Length; i++) {
				// Each entry becomes the speaker name and message separated by two spaces, then a
				// blank line. The bracketed placeholder tokens are replaced with the player's
				// first or last name from Me.
				story_ = story_ + album.story [i].name.Replace ("【私】", SingletonMonoBehaviour<Me>.Instance.getFirstName ()) + "  " + album.story [i].message
					.Replace ("【やよい】", SingletonMonoBehaviour<Me>.Instance.getFirstName ())
						.Replace ("【緒方】", SingletonMonoBehaviour<Me>.Instance.getLastName ()) + "\n\n";
			}
		}
		StoryText.text = story_;
	}

	void Start () {
	}

	void Update () {
	
	}
}
