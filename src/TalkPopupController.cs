/*
 * Shows and hides the talk screens' popups by switching their objects active. The two call
 * overloads share one call popup: each first sets the free-talk flag and voice file on its
 * CallPopupController, then activates it. The other popups are switched on or off with no setup.
 */
using UnityEngine;

/// <summary>
/// Opens and closes the popups of the talk screens: hint, share, call, the first-time guides,
/// advice and finish. Each popup does its own work in OnEnable.
/// </summary>
public class TalkPopupController : SingletonMonoBehaviour<TalkPopupController> {

	public GameObject HintPopup;
	public GameObject SharePopup;
	public GameObject CallPopup;
	public GameObject FirstStampPopup;
	public GameObject FirstFreeTalkPopup;
	public GameObject AdvicePopup;
	public GameObject FinishPopup;

	public void ShowHintPopup() {
		HintPopup.SetActive(true);
	}

	public void HideHintPopup() {
		HintPopup.SetActive(false);
	}

	public void ShowSharePopup() {
		SharePopup.SetActive(true);
	}

	public void HideSharePopup() {
		SharePopup.SetActive(false);
	}

	/// <summary>
	/// フリートークからの着信
	/// </summary>
	public void ShowCallPopup(Api.ResRequest resRequest, string voiceFileName) {
		CallPopupController callPopup = CallPopup.GetComponent<CallPopupController>();
		// The story-talk overload passes false here; apart from this flag, both overloads set up
		// the popup the same way.
		callPopup.FromFreeTalk(true);
		callPopup.SetVoiceFile(voiceFileName);
		// Activated only after setup, so the flag and voice file are already in place when the
		// popup is enabled.
		CallPopup.SetActive(true);
	}

	/// <summary>
	/// ストーリートークからの着信
	/// </summary>
	public void ShowCallPopup(TUserEpisodeTalk tEpisodeTalk, Api.ResRequest resRequest, string charaId, string voiceFileName) {
		CallPopupController callPopup = CallPopup.GetComponent<CallPopupController>();
		callPopup.FromFreeTalk(false);
		callPopup.SetVoiceFile(voiceFileName);
		CallPopup.SetActive(true);
	}

	/// <summary>
	/// Closes the call popup, whichever overload opened it.
	/// </summary>
	public void HideCallPopup() {
		CallPopup.SetActive(false);
	}

	public void ShowFirstStampPopup() {
		FirstStampPopup.SetActive(true);
	}

	public void ShowFirstFreeTalkPopup() {
		FirstFreeTalkPopup.SetActive(true);
	}

	public void ShowAdvicePopup() {
		AdvicePopup.SetActive(true);
	}

	public void HideAdvicePopup() {
		AdvicePopup.SetActive(false);
	}

	public void ShowFinishPopup() {
		FinishPopup.SetActive(true);
	}

	public void HideFinishPopup() {
		FinishPopup.SetActive(false);
	}
}
