/*
 * Singleton that opens and closes the story scene's popups. The Log and Setting panels fade and
 * scale in or out through the shared DoLerpAlphaScale coroutine, and a hide deactivates its panel
 * only when the fade ends. The reward popup toggles instantly. ShowStoryFinish hands the episode
 * id and still file name to the finish screen before turning it on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KareStoryPopupController : SingletonMonoBehaviour<KareStoryPopupController> {
	public delegate void Action ();

	[SerializeField] private GameObject Log;
	[SerializeField] private GameObject Setting;
	[SerializeField] private GameObject StoryFinish;
	[SerializeField] private GameObject RewardPopup;
	[SerializeField] private Sprite CoinGetSp;
	[SerializeField] private Sprite TicketGetSp;
	[SerializeField] private Sprite CandyGetSp;
	[SerializeField] private GameObject ItemImg;
	[SerializeField] private GameObject ItemGrid;

	protected override void Awake ()
	{
		base.Awake ();
	}

	public void ShowLog ()
	{
        Log.SetActive(true);
		// Grows from 1.4x scale and zero alpha to full size and opacity over 0.2s. The empty
		// callback leaves nothing to run afterwards.
		StartCoroutine ( DoLerpAlphaScale ( Log.GetComponent<CanvasGroup> (), 0f, 1f, 1.4f, 1f, 0.2f, () =>
			{
			} ) );
	}

	public void HideLog(){
        StartCoroutine ( DoLerpAlphaScale ( Log.GetComponent<CanvasGroup> (), 1f, 0f, 1f, 1.4f, 0.15f, () =>
            {
            // Deactivating in the callback lets the fade finish first. The coroutine runs on this
            // object, not on Log, so turning the panel off does not stop it.
            Log.SetActive ( false );
			} ) );
	}

	public void ShowSetting ()
	{
        Setting.SetActive(true);
		StartCoroutine ( DoLerpAlphaScale ( Setting.GetComponent<CanvasGroup> (), 0f, 1f, 1.4f, 1f, 0.2f, () =>
			{
			} ) );
	}

	public void HideSetting(){
        StartCoroutine ( DoLerpAlphaScale ( Setting.GetComponent<CanvasGroup> (), 1f, 0f, 1f, 1.4f, 0.15f, () =>
            {
            Setting.SetActive ( false );
			} ) );
	}

	public void ShowRewardPopup ()
	{
		RewardPopup.SetActive ( true );
	}

	public void HideRewardPopup ()
	{
		RewardPopup.SetActive ( false );
	}

	public void ShowStoryFinish ( string episode_id, string still_file )
	{
		// Both properties are set before SetActive, so they already hold when the finish screen's
		// OnEnable and Start run.
		StoryFinish.GetComponent<KareStoryFinishController> ().ThisEpisodeId = episode_id;
		StoryFinish.GetComponent<KareStoryFinishController> ().ThisStillFileName = still_file;
		StoryFinish.SetActive ( true );
	}

	/// <summary>
	/// 指定した秒数を利用して指定したCanvasGroupの透明度と拡大率を変化させます。
	/// </summary>
	/// <returns>The lerp alpha.</returns>
	/// <param name="c">C.</param>
	/// <param name="fromAlpha">From alpha.</param>
	/// <param name="toAlpha">To alpha.</param>
	/// <param name="fromScale">From scale.</param>
	/// <param name="toScale">To scale.</param>
	/// <param name="time">Time.</param>
	/// <param name="callback">Callback.</param>
	public IEnumerator DoLerpAlphaScale ( CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback )
	{
		float timer = 0;
		c.gameObject.SetActive ( true );
		c.alpha = fromAlpha;
		c.gameObject.GetComponent <RectTransform> ().localScale = new Vector2 ( fromScale, fromScale );
		// Mathf.Lerp clamps timer/time to 0..1, so the last pass, where timer has passed time,
		// lands on the end values. With time 0.2 and 0.05s frames, alpha goes 0.25, 0.5, 0.75 and
		// then 1.
		while ( timer <= time ) {
			timer += Time.deltaTime;
			c.alpha = Mathf.Lerp ( fromAlpha, toAlpha, timer / time );
			c.gameObject.GetComponent <RectTransform> ().localScale = new Vector2 ( Mathf.Lerp ( fromScale, toScale, timer / time ), Mathf.Lerp ( fromScale, toScale, timer / time ) );
			yield return null;
		}
		// A Vector2 assigned to localScale gives a z of 0, both here and inside the loop.
		c.alpha = toAlpha;
		c.gameObject.GetComponent <RectTransform> ().localScale = new Vector2 ( toScale, toScale );
		if ( callback != null )
			callback ();
	}
}
