/*
 * Splash startup: turns vsync off and caps the frame rate at 30, then registers the user by UUID
 * if the internet is reachable. On success it sets NtpDate, requests products, plays a random
 * voice clip and marks itself initialised. After the clip ends, or on an earlier skip tap, it
 * fades to Top. Otherwise it shows the network error dialog.
 */
using UnityEngine;
using System.Collections;

public class SplashSceneController : MonoBehaviour 
{
    //スプラッシュ時にランダムでボイス再生
    public string[] caerux;
    public AudioClip[] clips;

    private CachingLoadAssetBundle cachingLoadAssetBundle;

    private bool isInit;

	void Awake()
	{
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;
        cachingLoadAssetBundle = this.gameObject.AddComponent<CachingLoadAssetBundle>();
	}
	
	// Use this for initialization
	void Start () 
    {
		if(!AppUtil.InternetReachability())
		{
			SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			return;
		}

        Api.TUserAPI API = this.gameObject.AddComponent<Api.TUserAPI>();

		API.UserRegist(SingletonMonoBehaviour<Me>.Instance.getUuId(), (isSuccess) => {
			// ユーザ新規登録処理が成功した時
			if (isSuccess)
			{
                SingletonMonoBehaviour<NtpDate>.Instance.Set(SingletonMonoBehaviour<Me>.Instance.GetLastAccess());
                NativeReciver.Instance.GetProductsByServer ();
				LoadVoice();
				
				isInit = true;
				
			}else{
				SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog();
			}
		});
	}

    private void LoadVoice(){
		// The integer Random.Range excludes its max, so n is 0 to 6 and clips needs seven entries;
		// n is also stored as VoiceActor.
		int n = Random.Range(0,7);
		VoicePlayer.instance.As.clip = clips[n];
		VoicePlayer.instance.As.Play();

		SoundEffectPlayer.Instance.VoiceActor = n;

		// Started by name so that TappedSkip can stop it with StopCoroutine("CheckPlay").
		StartCoroutine("CheckPlay");
	}
	
	public void TappedSkip(){
		if(isInit){
			StopCoroutine("CheckPlay");
			CompAppStartUp();
		}
	}

	public IEnumerator CheckPlay()
	{
		yield return new WaitForSeconds(VoicePlayer.instance.As.clip.length);

		CompAppStartUp();
	}
		
	public void CompAppStartUp()
	{
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Top");
	}
}
