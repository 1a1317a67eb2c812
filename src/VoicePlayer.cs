/*
 * Persistent singleton voice player using one AudioSource, with volume read from the PlayerPrefs
 * key voice, which defaults to 1 on first run.
 */
using UnityEngine;

public class VoicePlayer : MonoBehaviour {
	
	public static VoicePlayer instance;
	public AudioSource As;

	void Awake()
	{
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			Init();
		} else {
			Destroy(this.gameObject);
		}
	}

	public void Init(){
		As = gameObject.GetComponent<AudioSource>();

		//有効なプレファレンスキーがまだ作られてないかどうか調べます.
		if(!PlayerPrefs.HasKey("voice"))
		{
			//元々ない場合
			//名前"voice"のPlayerPrefsを作成して値を1にセットします.
			PlayerPrefs.SetFloat("voice", 1f);
		}
	}

	public void PlayVoice(AudioClip clip){

		// Assigning the clip replaces any voice already playing, so only one voice sounds at a
		// time.
		As.clip = clip;
		As.volume = PlayerPrefs.GetFloat("voice");
		As.Play();

	}
	public AudioSource PlayVoiceAndGetSourse(AudioClip clip){
		
		As.clip = clip;
		As.volume = PlayerPrefs.GetFloat("voice");
		As.Play();
		// Returns the shared source so callers can poll isPlaying; the next voice reuses the same
		// source.
		return As;
	}

	public void StopVoice(){
		if(As.isPlaying){
			As.Stop();
		}
	}
}
