/*
 * One row of a character's voice list. It previews its clip and toggles whether the clip is set
 * through VoiceList's TappedSetMyPageVoice, while VoiceList also tracks how many are set.
 */
using UnityEngine;

using Api;
using UnityEngine.UI;

public class CollectionVoice : MonoBehaviour {

	ResRequest res;
	TUserEpisodeTalk talk;
	public Text Title;
	public GameObject IsSet;
	CachingLoadAssetBundle cachingLoadAssetBundle;

	public GameObject Playing;

	public void SetData(TUserEpisodeTalk talk_){
		talk = talk_;
		Title.text = talk.title;

		if (talk.is_set.Equals ("1")) {
			IsSet.SetActive(true);
		} else {
			IsSet.SetActive(false);
		}
	}

	/// <summary>
	/// Ignored while any clip is playing. Otherwise it stops the previous voice, shows this talk's
	/// text, and plays the last asset in its bundle.
	/// </summary>
	public  void TappedVoice(){
		if(VoicePlayer.instance.As.isPlaying){
			return; 
		}
		FindObjectOfType<VoiceList> ().StopVoice ();
		FindObjectOfType<VoiceList> ().SetVoiceText (talk.voice_text);

		if (cachingLoadAssetBundle == null) {
			cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
		}
		string assetName = talk.file_name;
		cachingLoadAssetBundle.LoadAssetBundle("https://assets.example/assets/voice/",assetName, 1, delegate (bool isSuccess, AssetBundle bundle) {
			if(isSuccess && bundle != null){
				string name = string.Empty;
				foreach (var n in bundle.GetAllAssetNames()) {
					name = n;
				}
				
				//サウンドを取得
				AudioClip A = bundle.LoadAsset<AudioClip>(name);
				
				VoicePlayer.instance.As.clip = A;
				VoicePlayer.instance.As.Play();
			}
		});
	}

	/// <summary>
	/// Shows the Playing marker only while the current clip's name equals this talk's file_name.
	/// </summary>
	void Update() {
		
		if(VoicePlayer.instance.As.isPlaying){
			if(VoicePlayer.instance.As.clip.name.Equals(talk.file_name)){	
				Playing.SetActive (true);
			}else{
				Playing.SetActive (false);
			}
		}else{
			Playing.SetActive (false);
		}
	}

	/// <summary>
	/// Tapping a set row unsets it by sending 0. Tapping an unset row plays it, then sets it by
	/// sending 1 only if CheckVoiceCount is at most 2. With 3 already set, the alert appears and
	/// the row stays unset, though the preview still plays.
	/// </summary>
	public void Tapped(){
		if (IsSet.activeInHierarchy) {
			IsSet.SetActive (false);
			FindObjectOfType<VoiceList>().TappedSetMyPageVoice (talk.item_id, 0);
			FindObjectOfType<VoiceList> ().StopVoice ();
		} else {
			TappedVoice();
			if(FindObjectOfType<VoiceList> ().CheckVoiceCount() > 2){
				SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert ("ATTENTION", "設定できるのは3つまでだよ！" , "OK", delegate (bool isSuccess) {});
			}else{
				IsSet.SetActive (true);
				FindObjectOfType<VoiceList>().TappedSetMyPageVoice (talk.item_id, 1);
			}
		}
	}	

	// Use this for initialization
	void Start () {
	
	}

}
