/*
 * Shows a countdown on a Text in one of three modes, chosen by which start method was called: a
 * sale countdown with suffix text, a bare header countdown that hides its parent object at zero,
 * and a special-sale countdown showing days to seconds that tells SpecialSalePopupContoroller once
 * when sold out. Update subtracts frame time and redraws each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimerText : MonoBehaviour
{

	public Text Timer;

	public int MaxTime;

	public float TimeCounter;
	public double TimeCounterDouble;

    public string AddText=string.Empty;

	private bool isShop=false;
	private bool isHeader=false;
	private bool isSpecialShop=false;
	private bool isSpecialShopFinish=false;

	void OnEnable()
	{
		// Adds a Text when none is assigned so Update has a target.
		if (Timer == null) {
			Timer = gameObject.AddComponent<Text> ();
		}
	}

	public void StartTimer(int seconds,string addText)
	{
		TimeCounter =seconds;
        AddText = addText;
		isShop = true;
	}

	public void StartTimer(int seconds)
	{
		TimeCounter =seconds;
		AddText = string.Empty;
		isHeader = true;
	}

	public void StartTimerSp(int seconds)
	{
		Debug.Log (seconds);
		TimeCounterDouble =(double)seconds;
		isSpecialShop = true;
	}

	void Update ()
	{
		if (isShop) {
			TimeCounter -= Time.deltaTime;
			// Clamping at zero lets the final branch be reached and then stay there.
			TimeCounter = Mathf.Max (TimeCounter, 0.0f);

			// Only the largest whole unit is shown, floored: 90061 s gives 1 day, 3599 s gives 59
			// minutes.
			if ((int)TimeCounter >= 1 * 60 * 60 * 24) {
				Timer.text = string.Format ("セール終了まであと{0:0}日"+AddText, (int)Math.Floor((double)TimeCounter / (1 * 60 * 60 * 24))).ToString ();
			} else if ((int)TimeCounter >= 1 * 60 * 60) {
				Timer.text = string.Format ("セール終了まであと{0:0}時間"+AddText, (int)Math.Floor((double)TimeCounter / (1 * 60 * 60))).ToString ();
			} else if ((int)TimeCounter >= 1 * 60) {
				Timer.text = string.Format ("セール終了まであと{0:0}分"+AddText, (int)Math.Floor((double)TimeCounter / (1 * 60))).ToString ();
			} else if ((int)TimeCounter >= 1) {
				Timer.text = string.Format ("セール終了まであと{0:0}秒"+AddText, (int)TimeCounter).ToString ();
			} else {
				Timer.text = "セールは終了しました！";
			}
		}

		if (isHeader) {
			TimeCounter -= Time.deltaTime;
			TimeCounter = Mathf.Max (TimeCounter, 0.0f);

			if ((int)TimeCounter >= 1 * 60 * 60 * 24) {
				Timer.text = string.Format ("{0:0}日"+AddText, (int)Math.Floor((double)TimeCounter / (1 * 60 * 60 * 24))).ToString ();
			} else if ((int)TimeCounter >= 1 * 60 * 60) {
				Timer.text = string.Format ("{0:0}時間"+AddText, (int)Math.Floor((double)TimeCounter / (1 * 60 * 60))).ToString ();
			} else if ((int)TimeCounter >= 1 * 60) {
				Timer.text = string.Format ("{0:0}分"+AddText, (int)Math.Floor((double)TimeCounter / (1 * 60))).ToString ();
			} else if ((int)TimeCounter >= 1) {
				Timer.text = string.Format ("{0:0}秒"+AddText, (int)TimeCounter).ToString ();
			} else {
				// Timer must have a parent transform, or this throws NullReferenceException.
				GameObject imageObj = Timer.transform.parent.gameObject;
				imageObj.SetActive (false);
			}
		}

		if (isSpecialShop) {
			TimeCounterDouble  -= Time.deltaTime;
			// The counter is not clamped; it is truncated to whole seconds and split into parts,
			// e.g. 90061 gives 1 day, 1 hour, 1 minute and 1 second.
			System.TimeSpan ts = new System.TimeSpan ( 0, 0, (int)TimeCounterDouble );
			if ((int)TimeCounterDouble >= 1 * 60 * 60 * 24) {
				Timer.text = "販売終了まであと" + string.Format ("{0:0}日と", ts.Days).ToString () + string.Format ("{0:0}時間", ts.Hours).ToString () + string.Format ("{0:0}分", ts.Minutes).ToString () + string.Format ("{0:0}秒", ts.Seconds).ToString ();
			} else if ((int)TimeCounterDouble >= 1 * 60 * 60) {
				Timer.text = "販売終了まであと" + string.Format ("{0:0}時間", ts.Hours).ToString () + string.Format ("{0:0}分", ts.Minutes).ToString () + string.Format ("{0:0}秒", ts.Seconds).ToString ();
			} else if ((int)TimeCounterDouble >= 1 * 60) {
				Timer.text = "販売終了まであと" + string.Format ("{0:0}分", ts.Minutes).ToString () + string.Format ("{0:0}秒", ts.Seconds).ToString ();
			} else if ((int)TimeCounterDouble >= 1) {
				Timer.text = "販売終了まであと" + string.Format ("{0:0}秒", ts.Seconds).ToString ();
			} else {
				Timer.text = "販売終了しました！";
				// isSpecialShopFinish makes SoldOut run once although this branch repeats every
				// frame; if no popup exists yet, later frames try again.
				if (FindObjectOfType<SpecialSalePopupContoroller> () != null  && isSpecialShopFinish==false ) {
					isSpecialShopFinish = true;
					FindObjectOfType<SpecialSalePopupContoroller> ().SoldOut ();
				}
			}
		}
	}
}
