using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Lets the player pick how many candies to spend on the current character and previews the lovers
/// points this gives, at 10 points per candy. Each time the popup is enabled, Init resets the
/// preview, rebinds the buttons and fades the popup in before filling the heart with the current
/// points. The chosen count lives only in UseCandyAddCount's text and is parsed again on every
/// press. Each button handler changes PreAddLoversPoint in step with that count and animates the
/// heart and the points label from the old total to the new one. OK hands the count to the
/// confirmation popup and hides this one.
/// </summary>
public class UseCandyPopup : MonoBehaviour {

	public Text UseCandyCandyCount;
	public Text UseCandyLoversCount;
	public Text UseCandyAddCount;

	public Button UseCandyRemoveBtn;
	public Button UseCandyAddBtn;
	public Button UseCandyResetBtn;
	public Button UseCandyAllBtn;
	public Button UseCandyOkBtn;

	public Image UseCandyHeartNow;
	public Image UseCandyHeartAdd;

	/// <summary>
	/// Preview points added on top of the character's current points; it is not saved anywhere by
	/// this class.
	/// </summary>
	private int PreAddLoversPoint;
	private int CandyLoversPointUpCount = 10; // 10 point up

	private Api.TItemAPI tItem;

	private void OnEnable () {
		
		Init();


	}

	/// <summary>
	/// Listeners are cleared before being added because OnEnable runs every time the popup opens,
	/// and without this each press would fire several times.
	/// </summary>
	private void Init () {

		PreAddLoversPoint = 0;

		UseCandyLoversCount.text = Chara.instance.getNowPoint() + " / " + Chara.instance.getNecessaryPoint();
		UseCandyCandyCount.text = "所持数 : " + SingletonMonoBehaviour<Me>.Instance.getCandy();
		UseCandyAddCount.text = "0";

		// the heart of decoration is, in the beginning, 0.
		UseCandyHeartNow.fillAmount = 0;
		UseCandyHeartAdd.fillAmount = 0;

		UseCandyAddBtn.onClick.RemoveAllListeners();
		UseCandyRemoveBtn.onClick.RemoveAllListeners();
		UseCandyAllBtn.onClick.RemoveAllListeners();
		UseCandyResetBtn.onClick.RemoveAllListeners();
		UseCandyOkBtn.onClick.RemoveAllListeners();
		
		UseCandyAddBtn.onClick.AddListener(() => PlusAmount(UseCandyAddCount));
		UseCandyRemoveBtn.onClick.AddListener(() => MinusAmount(UseCandyAddCount));
		UseCandyAllBtn.onClick.AddListener(() => UseAllCandy(UseCandyAddCount));
		UseCandyResetBtn.onClick.AddListener(() => UseResetCandy(UseCandyAddCount));
		UseCandyOkBtn.onClick.AddListener(() => UseSelectedCandy(UseCandyAddCount, gameObject));

		StartCoroutine( DoLerpAlphaScale (gameObject.GetComponent<CanvasGroup>(), 0f, 1f, 1.4f, 1f, 0.2f, delegate {

			// After the 0.2 s fade and scale-down from 1.4, for example 30 of 100 points gives a
			// 0.3 fill over 0.5 s.
			float fromValue = int.Parse(Chara.instance.getNowPoint());
			float toValue = int.Parse(Chara.instance.getNecessaryPoint());

			// fromValue toValue are given as int, so if you divide them, you will get zero in case of toValue is bigger than fromValue. 
			// Therefore, it's neccesary that you change they int to float in advance.
			float decimalFromValue = fromValue / toValue;

			StartCoroutine(DoLerpFillAmount(UseCandyHeartNow, 0, decimalFromValue, 0.5f, delegate {
			
			}));

		}));

	}
	
	/// <summary>
	/// Adds one candy only while the count is below the candies owned. For example, with 30 of 100
	/// points and no preview, the fill moves from 0.3 to 0.4 and the label from 30 to 40.
	/// </summary>
	public void PlusAmount (Text amount) {

		// if you actually don't have any candies.
		if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getCandy()) <= 0) { 

			SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.HideUseCandyPopup();
			SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectDontHaveCandy();

		} else if (int.Parse(amount.text) < int.Parse(SingletonMonoBehaviour<Me>.Instance.getCandy())) {

			Debug.Log (amount.text);

			// Using Candy
			amount.text = (int.Parse(amount.text) + 1).ToString();

			// heart left
			float beforeHeartAmount = (float)int.Parse(Chara.instance.getNowPoint()) + (float)PreAddLoversPoint;
			int beforeLoversPoint = int.Parse(Chara.instance.getNowPoint()) + PreAddLoversPoint;

			PreAddLoversPoint = PreAddLoversPoint + CandyLoversPointUpCount;

			float afterHeartAmount = (float)int.Parse(Chara.instance.getNowPoint()) + (float)PreAddLoversPoint;
			int afterLoversPoint = int.Parse(Chara.instance.getNowPoint()) + PreAddLoversPoint;

			// it's necesssary to parse.
			float necessaryPointToLevelUp = int.Parse(Chara.instance.getNecessaryPoint());

			float decimalHeartAmountBefore = beforeHeartAmount / necessaryPointToLevelUp;
			float decimalHeartAmountAfter = afterHeartAmount / necessaryPointToLevelUp;

			StartCoroutine(DoLerpFillAmount(UseCandyHeartAdd, decimalHeartAmountBefore, decimalHeartAmountAfter, 0.2f, delegate {
				
			}));

			StartCoroutine( DoLerpNumber(UseCandyLoversCount, beforeLoversPoint, afterLoversPoint, 0.2f, delegate {
				
			}));
		}
			
	}

	/// <summary>
	/// Removes one candy only while the count is above zero, so PreAddLoversPoint never goes below
	/// 0 through this path.
	/// </summary>
	public void MinusAmount (Text amount) {

		// if you actually don't have any candies.
		if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getCandy()) <= 0) { 

			SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.HideUseCandyPopup();
			SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectDontHaveCandy();

		} else if (int.Parse(amount.text) > 0) {

			Debug.Log (amount.text);

			amount.text = (int.Parse(amount.text) - 1).ToString();
			
			float beforeHeartAmount = (float)int.Parse(Chara.instance.getNowPoint()) + (float)PreAddLoversPoint;
			int beforeLoversPoint = int.Parse(Chara.instance.getNowPoint()) + PreAddLoversPoint;

			PreAddLoversPoint = PreAddLoversPoint - CandyLoversPointUpCount;

			float afterHeartAmount = (float)int.Parse(Chara.instance.getNowPoint()) + (float)PreAddLoversPoint;
			int afterLoversPoint = int.Parse(Chara.instance.getNowPoint()) + PreAddLoversPoint;

			float necessaryPointToLevelUp = int.Parse(Chara.instance.getNecessaryPoint());
			
			float decimalHeartAmountBefore = beforeHeartAmount / necessaryPointToLevelUp;
			float decimalHeartAmountAfter = afterHeartAmount / necessaryPointToLevelUp;

			StartCoroutine(DoLerpFillAmount(UseCandyHeartAdd, decimalHeartAmountBefore, decimalHeartAmountAfter, 0.2f, delegate {
				
			}));
			
			StartCoroutine(DoLerpNumber(UseCandyLoversCount, beforeLoversPoint, afterLoversPoint, 0.2f, delegate {
				
			}));

		}
	}

	public void UseAllCandy (Text amount) {

		// if you actually don't have any candies.
		if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getCandy()) <= 0) { 

			SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.HideUseCandyPopup();
			SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectDontHaveCandy();

		} else {

			// for lerp
			float beforeHeartAmount = (float)int.Parse(Chara.instance.getNowPoint()) + (float)PreAddLoversPoint;
			int beforeLoversPoint = int.Parse(Chara.instance.getNowPoint()) + PreAddLoversPoint;

			// Adds points for the candies not yet selected: owning 5 with 2 selected adds 10 × 3 =
			// 30 points, and the count becomes 5.
			PreAddLoversPoint = PreAddLoversPoint + (CandyLoversPointUpCount * (int.Parse(SingletonMonoBehaviour<Me>.Instance.getCandy()) - int.Parse(amount.text)));
			amount.text = SingletonMonoBehaviour<Me>.Instance.getCandy();
			
			float afterHeartAmount = (float)int.Parse(Chara.instance.getNowPoint()) + (float)PreAddLoversPoint;
			int afterLoversPoint = int.Parse(Chara.instance.getNowPoint()) + PreAddLoversPoint;

			float necessaryPointToLevelUp = int.Parse(Chara.instance.getNecessaryPoint());

			float decimalHeartAmountBefore = beforeHeartAmount / necessaryPointToLevelUp;
			float decimalHeartAmountAfter = afterHeartAmount / necessaryPointToLevelUp;

			StartCoroutine(DoLerpFillAmount(UseCandyHeartAdd, decimalHeartAmountBefore, decimalHeartAmountAfter, 0.3f, delegate {
				
			}));

			StartCoroutine(DoLerpNumber(UseCandyLoversCount, beforeLoversPoint, afterLoversPoint, 0.3f, delegate {
				
			}));

		}

	}

	public void UseResetCandy (Text amount) {

		// if you actually don't have any candies.
		if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getCandy()) <= 0) { 

			SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.HideUseCandyPopup();
			SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectDontHaveCandy();

		} else {

			// for lerp
			float beforeHeartAmount = (float)int.Parse(Chara.instance.getNowPoint()) + (float)PreAddLoversPoint;
			int beforeLoversPoint = int.Parse(Chara.instance.getNowPoint()) + PreAddLoversPoint;
			
			// Subtracting 10 per selected candy brings the preview back to the current points,
			// because every handler keeps it in step with the count.
			PreAddLoversPoint = PreAddLoversPoint - (CandyLoversPointUpCount * int.Parse(amount.text));
			amount.text = "0";
			
			float afterHeartAmount = (float)int.Parse(Chara.instance.getNowPoint()) + (float)PreAddLoversPoint;
			int afterLoversPoint = int.Parse(Chara.instance.getNowPoint()) + PreAddLoversPoint;
			
			float necessaryPointToLevelUp = int.Parse(Chara.instance.getNecessaryPoint());
			
			float decimalHeartAmountBefore = beforeHeartAmount / necessaryPointToLevelUp;
			float decimalHeartAmountAfter = afterHeartAmount / necessaryPointToLevelUp;

			StartCoroutine(DoLerpFillAmount(UseCandyHeartAdd, decimalHeartAmountBefore, decimalHeartAmountAfter, 0.3f, delegate {
				
			}));

			StartCoroutine(DoLerpNumber(UseCandyLoversCount, beforeLoversPoint, afterLoversPoint, 0.3f, delegate {
				
			}));
			
		}
	}

	public void UseSelectedCandy (Text amount, GameObject go) {

		// if you actually don't have any candies.
		if (int.Parse(SingletonMonoBehaviour<Me>.Instance.getCandy()) <= 0) { 

			SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.HideUseCandyPopup();
			SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectDontHaveCandy();

		} else if (int.Parse(amount.text) > 0) {
			// hide this UseCandyPopup to show the final one. 

			SingletonMonoBehaviour<CommonMenuPopupAdapter>.Instance.HideUseCandyPopup();
						
			// The preview is cleared here because the popup closes, and the confirmation receives
			// only the count text and the points per candy.
			PreAddLoversPoint = 0;

			SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectUseCandy(amount.text, CandyLoversPointUpCount);

		}

	}


	// coroutine ---------------------------
	// ---------------------------
	// ---------------------------
	public IEnumerator DoLerpAlphaScale (CanvasGroup c, float fromAlpha, float toAlpha, float fromScale, float toScale, float time, Action callback) {
		
		// Both loops below stop once the timer passes the duration; Mathf.Lerp clamps the ratio to
		// 1, and the values are then set exactly to the end state before the callback runs.
		float timer = 0f;

		// The object is activated here, so a hidden popup becomes visible as soon as the fade
		// starts.
		c.gameObject.SetActive(true);
		c.alpha = fromAlpha;
		c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(fromScale, fromScale);
		
		while (timer <= time) {
			timer += Time.deltaTime;
			c.alpha = Mathf.Lerp(fromAlpha, toAlpha, timer/time);
			c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(Mathf.Lerp(fromScale, toScale, timer/time), Mathf.Lerp(fromScale, toScale, timer/time));
			yield return null;
		}
		
		c.alpha = toAlpha;
		c.gameObject.GetComponent<RectTransform>().localScale = new Vector2(toScale, toScale);

		if (callback != null) callback();

	}

	public IEnumerator DoLerpFillAmount (Image i, float now, float to, float time, HeartAction callback) {
		
		float timer = 0f;
		
		i.fillAmount = now;
		
		while (timer <= time) {
			timer += Time.deltaTime;
			i.fillAmount = Mathf.Lerp(now, to, timer/time);
			yield return null;
		}
		
		i.fillAmount = to;

		if (callback != null) callback();

	}

	/// <summary>
	/// The necessary-points text is read once, so the denominator stays fixed for the whole
	/// animation. The (int) cast truncates each frame's value; for example, 30 to 40 at the halfway
	/// point shows "35 / 100".
	/// </summary>
	public IEnumerator DoLerpNumber (Text t, int now, int to, float time, NumberAction callback) {
		
		float timer = 0f;

		string next = Chara.instance.getNecessaryPoint();

		t.text = string.Empty + now;
		
		while (timer <= time) {
			timer += Time.deltaTime;
			t.text = (int)Mathf.Lerp(now, to, timer/time) + " / " + next;
			yield return null;
		}
		
		t.text = to + " / " + next;

		if (callback != null) callback();

	}

	/// <summary>
	/// Inside this class these nested parameterless delegates are the types that Action and the
	/// other callbacks refer to, ahead of System.Action.
	/// </summary>
	public delegate void Action ();
	public delegate void HeartAction ();
	public delegate void NumberAction ();
}
