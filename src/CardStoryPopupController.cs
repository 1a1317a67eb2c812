/*
 * Runs the story scene's popups. The log and settings panels fade and scale in or out through
 * DoLerpAlphaScale, and the reward popup is switched on or off directly. ShowStoryFinish passes
 * the episode id and the still name to the finish panel before enabling it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class CardStoryPopupController : SingletonMonoBehaviour<CardStoryPopupController> {


	[SerializeField] GameObject 	Log;
	[SerializeField] GameObject 	Setting;
	[SerializeField] GameObject 	StoryFinish;


	[SerializeField] GameObject 	RewardPopup;
	[SerializeField] Sprite CoinGetSp;
	[SerializeField] Sprite TicketGetSp;
	[SerializeField] Sprite CandyGetSp;
	[SerializeField] GameObject ItemImg;
	[SerializeField] GameObject ItemGrid;


	public delegate void Action();

	protected override void Awake(){
		base.Awake ();
	}


	//popup
	public void ShowLog() {
		Log.SetActive (true);
		// Alpha goes from 0 to 1 while scale shrinks from 1.4 to 1 over 0.2 s.
		StartCoroutine(DoLerpAlphaScale(Log.GetComponent<CanvasGroup>(), 0f, 1f, 1.4f, 1f, 0.2f , delegate {
		}));
	}

	public void HideLog() {
		// The panel is deactivated only in the callback, after the fade ends.
		StartCoroutine(DoLerpAlphaScale(Log.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1.4f, 0.15f , delegate {
			Log.SetActive(false);
		}));
	}

	public void ShowSetting() {
		Setting.SetActive (true);
		StartCoroutine(DoLerpAlphaScale(Setting.GetComponent<CanvasGroup>(), 0f, 1f, 1.4f, 1f, 0.2f , delegate {
		}));
	}
	public void HideSetting() {
		StartCoroutine(DoLerpAlphaScale(Setting.GetComponent<CanvasGroup>(), 1f, 0f, 1f, 1.4f, 0.15f , delegate {  
			Setting.SetActive(false);
		}));
	}

	public void ShowRewardPopup() {
		RewardPopup.SetActive (true);
	}

	public void HideRewardPopup() {
		RewardPopup.SetActive(false);
	}


	public void ShowStoryFinish(string episode_id, string still_file) {
		StoryFinish.GetComponent<CardStoryFinishController>().ThisEpisodeId = episode_id;
		StoryFinish.GetComponent<CardStoryFinishController>().ThisStillFileName = still_file;
		StoryFinish.SetActive (true);
	}

	/// <summary>
	/// Each frame it lerps alpha and scale by timer/time, then sets the final values and calls the
	/// callback if one is given. Mathf.Lerp clamps, so an overshoot on the last frame has no
	/// effect; 0.2 s at 60 fps is about 12 frames.
	/// </summary>
	public IEnumerator DoLerpAlphaScale(CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback) {
		float timer = 0f;
		c.gameObject.SetActive (true);
		c.alpha = fromAlpha;
		c.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (fromScale, fromScale);
		while (timer <= time) {
			timer += Time.deltaTime;
			c.alpha = Mathf.Lerp (fromAlpha, toAlpha, timer / time);
			c.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (Mathf.Lerp (fromScale, toScale, timer / time), Mathf.Lerp (fromScale, toScale, timer / time));
			yield return null;
		}
		c.alpha = toAlpha;
		c.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (toScale, toScale);
		if (callback != null)
			callback ();
	}
}
