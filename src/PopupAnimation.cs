/*
 * Coroutine helper that fades a CanvasGroup and scales its RectTransform together over a given
 * time. When done it sets both to their end values and runs the optional callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class PopupAnimation : MonoBehaviour
{
	public delegate void Action ();

	/// <summary>
	/// The caller must run this through StartCoroutine, since it waits one frame per step.
	/// </summary>
	public static IEnumerator DoLerpAlphaScale (CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback)
	{
		float timer = 0;
		c.gameObject.SetActive (true);
		c.alpha = fromAlpha;
		c.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (fromScale, fromScale);
		while (timer <= time) {
			timer += Time.deltaTime;
			// Mathf.Lerp clamps timer/time at 1, so overshooting on the last frame does no harm,
			// and even a time of 0 ends on the target values.
			c.alpha = Mathf.Lerp (fromAlpha, toAlpha, timer / time);
			c.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (Mathf.Lerp (fromScale, toScale, timer / time), Mathf.Lerp (fromScale, toScale, timer / time));
			yield return null;
		}
		c.alpha = toAlpha;
		c.gameObject.GetComponent<RectTransform> ().localScale = new Vector2 (toScale, toScale);
		if (callback != null) {
			callback ();
		}
	}



}
