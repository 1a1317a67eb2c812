/*
 * Shows an incoming-call popup that plays a character voice loaded from an asset bundle. OnEnable
 * shows the ringing view. AnswerThePhone needs SetVoiceFile to have been called first; it loads
 * the bundle and keeps the AudioSource that plays the voice. Update shows the in-call view during
 * playback, and once the voice ends it closes the popup unless isDontEndPhone is set, then
 * restarts the BGM after five seconds. CloseCallPopup goes back to the group talk, to Mypage after
 * a push, or to the collection view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CallPopupController : MonoBehaviour {

	private AudioSource ASPhone;
	public AudioClip callingSE;

	/// <summary>
	/// Set while the voice plays, so the end of playback is handled once and not on every later
	/// frame.
	/// </summary>
	private bool isBgmStop;
	public bool isDontEndPhone;

	//オーディオ関連
	private CachingLoadAssetBundle cachingLoadAssetBundle;

	public GameObject Calling;
	public GameObject Call;

	private string VoiceFileName;

	private bool IsFreeTalk;
	// Use this for initialization
	void Awake () {

		cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle> ();


	}

	void Start () {
	}
	
	void OnEnable() {

		Calling.SetActive (true);
		Call.SetActive (false);
		SoundEffectPlayer.Instance.PlayIncomingCall ();

	}
		
	// Update is called once per frame
	void Update () {
		//キャラ通話音声を再生を終えたらポップアップを閉じる
		if (ASPhone != null) {
			if(ASPhone.isPlaying)
			{
				Calling.SetActive (false);
				Call.SetActive (true);
				if(!isBgmStop)
				{
					isBgmStop = true;
				}

			}
			else
			{
				if(isBgmStop)
				{
					// CloseCallPopup sets isDontEndPhone itself, and this class never clears it,
					// so after one close this branch stops closing the popup; the BGM restart
					// still runs.
					if(!isDontEndPhone)
					{
						CloseCallPopup();
					}
					StartCoroutine ("BGMDeley");
					isBgmStop = false;
				}
			}
		}
	}

	public IEnumerator BGMDeley()
	{
		yield return new WaitForSeconds (5.0f);
		SingletonMonoBehaviour<BgmPlayer>.Instance.restartBgm();
	}


	/// <summary>
	/// フリートークか否かを感知して、ステートを変える
	/// フリートークだったらtrueが入る
	/// </summary>
	/// <param name="isFreeTalk">If set to <c>true</c> is free talk.</param>
	public void FromFreeTalk (bool isFreeTalk){
		IsFreeTalk = isFreeTalk;
	}

	public void SetVoiceFile(string voiceFileName){
		this.VoiceFileName = voiceFileName;
	}

	/// <summary>
	/// 「出る」ボタン押して、assetbundleを再生
	/// </summary>
	public void AnswerThePhone() {

        SoundEffectPlayer.Instance.StopEffect();

		//出る」ボタンと「キャラクリック」ボタンの切り替え
		transform.Find ("CloseButton").gameObject.SetActive (true);
		transform.Find ("CallButton").gameObject.SetActive (false);


		// VoiceFileName serves as both the bundle name and the asset name. A failed load or a null
		// bundle leaves ASPhone unset, so Update does nothing.
		cachingLoadAssetBundle.LoadAssetBundle ("https://assets.example/assets/voice/", VoiceFileName, 1, (bool isSuccess, AssetBundle bundle) => {
			
			if (isSuccess && bundle != null) {

				//音を再生
				ASPhone = VoicePlayer.instance.PlayVoiceAndGetSourse (bundle.LoadAsset<AudioClip> (VoiceFileName));
				//bundleを削除
				bundle = null;

			}

		});

	}

	public void CloseCallPopup()
	{
		isDontEndPhone = true;

		VoicePlayer.instance.StopVoice();

		Calling.SetActive (false);
		Call.SetActive (false);
		TalkPopupController.Instance.HideCallPopup();

		if (SceneManager.GetActiveScene().name.Equals("GroupTalk")){
			FindObjectOfType<GroupTalkSceneController>().CloseTalk();
		} else {

			if (SingletonMonoBehaviour<DataManeger>.Instance.isPush) {
				
				SingletonMonoBehaviour<DataManeger>.Instance.isPush = false;
				SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade ("Mypage");
			} else {
				//BGMを期待ちゃれでは消していないので、切り替える必要がある。
				SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene ("closet");

				FindObjectOfType<CollectionSceneController> ().HideTalk ();


			}
		}


	}
}
