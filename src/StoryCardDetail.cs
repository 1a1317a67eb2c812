/*
 * Shows the detail of one story card. SetData must run first, because it stores the card and its
 * level data that both tap handlers read. It fills in the text, the voice icon and the button
 * states, and then loads the card image. Tapping the still opens a popup while the still sprite
 * loads from an asset bundle. Tapping the voice loads a clip from an asset bundle and plays it,
 * but only for unlimited cards. The CachingLoadAssetBundle component is added on first use and is
 * shared by both handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryCardDetail : MonoBehaviour {
	private Api.ResRequest res;
	private TUserCard card;

	public Image CardImage;
	public Text Title;
	public Text Skill;

	public GameObject VoiceIconOn;
	public GameObject VoiceIconOff;

	public GameObject CardStill;
	public GameObject MiniLoading;
	public Image StillImage;
	public GameObject CardMiniLoading;

	private CachingLoadAssetBundle cachingLoadAssetBundle;

	private Food foods;

	public GameObject StillButtom;
	public GameObject VoiceButtom;

	// Use this for initialization
	void Start( ) {
	}

	// Update is called once per frame
	void Update( ) {
	}

	public void CloseCardStill() {
		// The panel is deactivated only after the closing animation calls back.
		SingletonMonoBehaviour<CommonPopupManager>.Instance.CloseLerpAlphaScale(CardStill, () => {
			CardStill.SetActive(false);
		});
	}

	public void TappedCardStill() {
		// Clearing the sprite first stops the previously viewed still from showing while the new
		// one loads.
		StillImage.sprite = null;
		if (cachingLoadAssetBundle == null) {
			cachingLoadAssetBundle = this.gameObject.AddComponent<CachingLoadAssetBundle>();
		}
		cachingLoadAssetBundle.LoadAssetBundle("https://cdn.example/assets/story/", foods.t_card_level[0].file_name, 1, (isSuccess, bundle) => {
			if (isSuccess) {
				string objname = string.Empty;
				// The loop keeps the last name returned, so the sprite loaded is the bundle's last
				// asset. An empty bundle leaves the name empty.
				foreach (string o in bundle.GetAllAssetNames()) {
					objname = o;
				}
				Sprite sp = bundle.LoadAsset<Sprite>(objname);
				StillImage.sprite = sp;

				MiniLoading.SetActive(false);
				sp = null;
				Resources.UnloadUnusedAssets();
			}
		});
		// The open animation starts right away, in parallel with the bundle load, so the popup can
		// appear before the still arrives.
		SingletonMonoBehaviour<CommonPopupManager>.Instance.OpenLerpAlphaScale(CardStill, () => {
			// パネル表示アニメーションが完了し、処理が返ってくる
			string s = foods.t_card_level[0].file_name;
			Debug.Log("StoryCardDetail SetData :: " + foods.t_card_level[0].file_name);
		});
	}

	public void TappedVoice() {
		// Only cards whose is_unlimited is "1" play a voice, which matches the icon shown as on in
		// SetData.
		if (!card.is_unlimited.Equals("1")) {
			return;
		}
		if (cachingLoadAssetBundle == null) {
			cachingLoadAssetBundle = this.gameObject.AddComponent<CachingLoadAssetBundle>();
		}
		string filename = card.voice;
		cachingLoadAssetBundle.LoadAssetBundle("https://cdn.example/assets/voice/", filename, 1, (isSuccess, bundle) => {
			if (isSuccess && bundle != null) {
				string objname = string.Empty;
				foreach (string o in bundle.GetAllAssetNames()) {
					objname = o;
				}
				UnityEngine.AudioClip ac = bundle.LoadAsset<UnityEngine.AudioClip>(objname);
				VoicePlayer.instance.PlayVoice(ac);
			}
		});
	}

	public void SetData(TUserCard card_,Food foods_) {
		card = card_;
		foods = foods_;
		Debug.Log("StoryCardDetail SetData :: " + foods.t_card_level[0].file_name);
		Title.text = card.title;
		Skill.text = card.card_skill_name;
		if (card_.is_unlimited.Equals("1")) {
			VoiceIconOn.SetActive(true);
			VoiceIconOff.SetActive(false);
		} else {
			VoiceIconOn.SetActive(false);
			VoiceIconOff.SetActive(true);
		}

		// A first level file named "minna" hides the still and voice controls entirely, overriding
		// the icon state set just above.
		if (foods.t_card_level[0].file_name.Equals("minna")) {
			StillButtom.SetActive(false);
			VoiceIconOn.SetActive(false);
			VoiceIconOff.SetActive(false);
			VoiceButtom.SetActive(false);
		} else {
			StillButtom.SetActive(true);
			VoiceButtom.SetActive(true);
		}


		if (res == null) {
			res = gameObject.AddComponent<Api.ResRequest>();
		}
		// The loading indicator stays visible if the image request fails, because only the success
		// path hides it.
		CardMiniLoading.SetActive(true);
		res.GetImageByUrl("https://cdn.example/assets/item/696x872/",card.file_name + ".png", (isSuccess, sp) => {
			if (isSuccess) {
				CardImage.sprite = sp;
				CardMiniLoading.SetActive(false);
				sp = null;
				Resources.UnloadUnusedAssets();
			}
		});
	}

	void OnEnable() {

	}
}
