/*
 * Plays full-screen transitions around asynchronous scene loads: either a black Image fade or a
 * star mask animation driven by StarMaskController. Each star path starts the mask's up animation
 * and polls IsPlaying until it stops. Only then does it load the scene or run a callback, and it
 * finishes with the down animation. The loading paths first store the current scene's name under
 * BEFORESCENE in PlayerPrefs. The waiting variant keeps the screen covered until SetIsLoaded(true)
 * is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

	public delegate void CallBack(bool isFedeOuted);
	public delegate void Action ();
	[SerializeField] private Image Mask;
	[SerializeField] private GameObject StarMask;
	[SerializeField] private GameObject ClearMask;

	public GameObject LoadingImage;


	/// <summary>
	/// Changed only through SetIsLoaded; WaitLoadAsyncSceneStar waits on it.
	/// </summary>
	private bool isLoaded;


	public void LoadFadeInOut( string sceneName ){
		StartCoroutine( LoadAsyncSceneFadeInOut( sceneName ) );
	}

	IEnumerator LoadAsyncSceneFadeInOut( string scene ){

		// Fades to black over 1 s, loads while the screen is covered, then fades back out over 1
		// s.
		yield return StartCoroutine(FadeInTransition(1f));

		AsyncOperation async = SceneManager.LoadSceneAsync(scene);
		
		yield return async;
		
		yield return StartCoroutine(FadeOutTransition(1f));
	}


	IEnumerator FadeInTransition( float wait ){
		Mask.gameObject.SetActive (true);
		// The lerp runs as its own coroutine; this method waits the same number of seconds instead
		// of waiting for it, so both end at about the same time.
		StartCoroutine( DoLerpAlphaScale(Mask, 0, 1, 1f, 1f, wait,
			delegate() {
				return;
			})
		);
		yield return new WaitForSeconds(wait);
	}
	
	IEnumerator FadeOutTransition( float wait ){
		
		StartCoroutine( DoLerpAlphaScale(Mask, 1, 0, 1f, 1f, wait,
			delegate() {
				Mask.gameObject.SetActive (false);
				return;
			}
		));
		yield return new WaitForSeconds(wait);
	}

	public IEnumerator DoLerpAlphaScale( Image c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback )
	{
		float timer = 0;
		Debug.Log( "time :: " + time );
		c.gameObject.SetActive( true );
		// RGB is forced to 0, so the mask is always black; only alpha changes here, because both
		// callers pass a scale of 1.
		c.color = new Color(0,0,0,fromAlpha);
		c.gameObject.GetComponent<RectTransform>().localScale = new Vector2( fromScale, fromScale );
		while (timer <= time)
		{
			timer += Time.deltaTime;
			c.color = new Color(0,0,0, Mathf.Lerp( fromAlpha, toAlpha, timer / time ));
			c.gameObject.GetComponent<RectTransform>().localScale = new Vector2( Mathf.Lerp( fromScale, toScale, timer / time ), Mathf.Lerp( fromScale, toScale, timer / time ) );
			yield return null;
		}
		c.color = new Color(0,0,0, toAlpha);
		c.gameObject.GetComponent<RectTransform>().localScale = new Vector2( toScale, toScale );
		if(callback != null)
			callback();
	}


	public void LoadWaitStarRotateInOut( string sceneName ){
		LoadingImage.SetActive (true);
		ClearMask.SetActive (true);
		StarMask.SetActive (true);
		StarMask.GetComponent<StarMaskController> ().StartAnimationUp();

		StartCoroutine( WaitLoadAsyncSceneStar( sceneName ) );
	}

	public void SetIsLoaded( bool value ){
		isLoaded = value;
	}

	IEnumerator WaitLoadAsyncSceneStar( string scene ){

		PlayerPrefs.SetString ( "BEFORESCENE", SceneManager.GetActiveScene().name );

		// Loading starts only after the up animation has stopped playing.
		while (StarMask.GetComponent<StarMaskController>().IsPlaying)
		{
			yield return null;
		}


		AsyncOperation async = SceneManager.LoadSceneAsync(scene);
		yield return async;
		
		yield return new WaitForSeconds (0.1f);//再生成を待つ
		yield return Resources.UnloadUnusedAssets ();


		// Polled at the end of each frame until SetIsLoaded(true). The class itself never resets
		// the flag, so if it is already true this passes at once.
		while (!isLoaded) {
			yield return new WaitForEndOfFrame();
		}

		Debug.Log ("<color=yellow>WaitLoadAsyncSceneStar</color>");
		yield return new WaitForSeconds (1f);//再生成を待つ


		StarMask.GetComponent<StarMaskController>().StartAnimationDown();
	}




	public void LoadStarRotateInOut( string sceneName ){
		LoadingImage.SetActive (true);
		ClearMask.SetActive (true);
		StarMask.SetActive (true);
		StarMask.GetComponent<StarMaskController> ().StartAnimationUp();

		StartCoroutine( LoadAsyncSceneStar( sceneName ) );
	}
	
	IEnumerator LoadAsyncSceneStar( string scene ){

		PlayerPrefs.SetString ( "BEFORESCENE", SceneManager.GetActiveScene().name );

		while (StarMask.GetComponent<StarMaskController>().IsPlaying)
		{
			yield return null;
		}


		AsyncOperation async = SceneManager.LoadSceneAsync(scene);
		yield return async;

		yield return Resources.UnloadUnusedAssets ();

		StarMask.GetComponent<StarMaskController>().StartAnimationDown();

	}

	public void LoadStarRotateStart(){
		LoadingImage.SetActive (true);
		ClearMask.SetActive (true);
	}

	/// <summary>
	/// Turns off the LoadingImage and ClearMask that LoadStarRotateStart and the star load methods
	/// switch on; those methods never switch them off.
	/// </summary>
	public void LoadStarRotateComplete(){
		LoadingImage.SetActive (false);
		ClearMask.SetActive (false);
	}



	public void PopUpStarRotateInOut( CallBack callback ){
		ClearMask.SetActive (true);
		StarMask.SetActive (true);
		StarMask.GetComponent<StarMaskController> ().StartAnimationUp();
		
		StartCoroutine( PopUpStar( callback ) );
	}

	IEnumerator PopUpStar( CallBack callback ){
				
		while (StarMask.GetComponent<StarMaskController>().IsPlaying)
		{
			yield return null;
		}
		
		// The callback always receives true once the mask covers the screen, before the down
		// animation starts; no scene is loaded on this path.
		callback (true);
		
		StarMask.GetComponent<StarMaskController>().StartAnimationDown();
		
	}
}
