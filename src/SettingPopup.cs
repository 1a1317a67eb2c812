/*
 * Loads saved audio volumes, text speed and vibration settings from PlayerPrefs into the popup's
 * controls, or applies defaults when a key is missing. Slider handlers clamp each volume to at
 * least 0.1, save it and apply it to the matching player's AudioSource. Speed and vibration
 * buttons save their values at once, and the speed buttons also swap the sprites.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BGTutorial/Setting Popup 
/// 
/// </summary>
public class SettingPopup : MonoBehaviour {

	public Slider BGMSlider;
	public Slider VOICESlider;
	public Slider EFFECTSlider;

	public Image SpeedFast;
	public Image SpeedSlow;

	public Sprite SpeedFastOn;
	public Sprite SpeedFastOff;

	public Sprite SpeedSlowOn;
	public Sprite SpeedSlowOff;

	public AudioClip VoiceFile;


	void Start () {

		if (PlayerPrefs.HasKey("bgm"))
		{
			this.BGMSlider.value = PlayerPrefs.GetFloat("bgm");
		}
		else 
		{
			// Default volumes are 0.25 for BGM and effects and 0.5 for voice.
			this.BGMSlider.value = 0.25f;
		}

		if (PlayerPrefs.HasKey("voice"))
		{
			this.VOICESlider.value = PlayerPrefs.GetFloat("voice");
		}
		else 
		{
			this.VOICESlider.value = 0.5f;
		}

		if (PlayerPrefs.HasKey("effect"))
		{
			this.EFFECTSlider.value = PlayerPrefs.GetFloat("effect");
		}
		else 
		{
			this.EFFECTSlider.value = 0.25f;
		}

		if (PlayerPrefs.HasKey("speed"))
		{
			// Exact float comparison works because SetSpeedFast stores this same literal; any
			// other stored value selects slow.
			if (PlayerPrefs.GetFloat("speed") == 0.05f)
			{
				this.SetSpeedFast ();
			}
			else 
			{
				this.SetSpeedSlow ();
			}
		}
		else 
		{
			// Defaults go through the setter methods, so the default values are also written to
			// PlayerPrefs.
			this.SetSpeedFast ();
		}

		if (PlayerPrefs.HasKey("vibration"))
		{
			if (PlayerPrefs.GetInt("vibration") == 1)
			{
				this.SetVibrationOn ();
			}
			else 
			{
				this.SetVibrationOff ();
			}
		}
		else 
		{
			this.SetVibrationOn ();
		}
    }



	public void OnValueChengeBGM()
	{
		//BGMが完全にミュートだとBGM終了イベントが呼ばれなくなるという通知系のトラブルがあるため、最低0.1とした
		if (this.BGMSlider.value <= 0.1f) {
			this.BGMSlider.value = 0.1f;
		}

		PlayerPrefs.SetFloat("bgm", this.BGMSlider.value);
        // The clamped value is both saved and applied immediately to the BGM player's AudioSource.
        BgmPlayer.Instance.GetComponent<AudioSource> ().volume = this.BGMSlider.value;
	}

	public void OnValueChengeVOICE()
	{
		//BGMが完全にミュートだとBGM終了イベントが呼ばれなくなるという通知系のトラブルがあるため、最低0.1とした
		if (this.VOICESlider.value <= 0.1f) {
			this.VOICESlider.value = 0.1f;
		}

		PlayerPrefs.SetFloat("voice", this.VOICESlider.value);
		VoicePlayer.instance.GetComponent<AudioSource> ().volume = this.VOICESlider.value;
	}

	public void OnValueChengeEFFECT()
	{
		//BGMが完全にミュートだとBGM終了イベントが呼ばれなくなるという通知系のトラブルがあるため、最低0.1とした
		if (this.EFFECTSlider.value <= 0.1f) {
			this.EFFECTSlider.value = 0.1f;
		}

		PlayerPrefs.SetFloat("effect", this.EFFECTSlider.value);
        SoundEffectPlayer.Instance.GetComponent<AudioSource> ().volume = this.EFFECTSlider.value;
	}

	public void OnEndDragVoiceSlider()
	{
		Debug.Log ("EndDragVoiceSlider called.");
		// Plays the sample clip when dragging ends, so the new voice volume can be heard.
		VoicePlayer.instance.PlayVoice (VoiceFile);

	}

	public void OnEndDragEffectSlider()
	{
		Debug.Log ("EndDragEffectSlider called.");
		// Plays the OK effect so the new effect volume can be heard.
		SoundEffectPlayer.Instance.PlayOk ();
	}

	public void SetSpeedFast()
	{
		Debug.Log ("SetSpeedFast");
		this.SpeedFast.sprite = this.SpeedFastOn;
		this.SpeedSlow.sprite = this.SpeedSlowOff;
		// 0.05 marks fast and 0.1 marks slow; Start relies on exactly 0.05 to restore the fast
		// setting.
		PlayerPrefs.SetFloat("speed", 0.05f);
	}

	public void SetSpeedSlow()
	{
		Debug.Log ("SetSpeedSlow");
		this.SpeedFast.sprite = this.SpeedFastOff;
		this.SpeedSlow.sprite = this.SpeedSlowOn;
		PlayerPrefs.SetFloat("speed", 0.1f);
	}

	public void SetVibrationOn()
	{
		Debug.Log ("SetVibrationOn");
		PlayerPrefs.SetInt("vibration", 1);
	}

	public void SetVibrationOff()
	{
		Debug.Log ("SetVibrationOff");
		PlayerPrefs.SetInt("vibration", 0);
	}
		

	public void ClosePopUp()
	{
		// Deactivates the popup object instead of destroying it.
		this.gameObject.SetActive (false);
	}

	public void OnClickCacheCler() {
		PopupManager.Instance.ShowSelectCacheClear ();
	}
}
