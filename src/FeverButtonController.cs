/*
 * Starts fever on click and hides the clicked button.
 */
using UnityEngine;

public class FeverButtonController : MonoBehaviour {
	public void OnClickFeverStart()
	{
		SingletonMonoBehaviour<MiniGameSceneController>.Instance.FeverStart();
		gameObject.SetActive(false);
	}
}
