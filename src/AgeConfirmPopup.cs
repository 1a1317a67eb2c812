using UnityEngine;

/// <summary>
/// The age question that the header's shop taps ask first (CommonPopupManager.viewAgeConfirm). An answer is
/// stored under the "age" key, which those taps check, and the dialog closes.
/// </summary>
public class AgeConfirmPopup : MonoBehaviour {

	public void TappedAge(string age)
	{
		PlayerPrefs.SetString("age", age);
		CommonPopupManager.Instance.hiddenAgeConfirm();
	}
}
