/*
 * Mirrors the 0 to 100 key gauge on an Image fill and requests the key whenever a changed value
 * reaches 100.
 */
using UnityEngine;

public class KeyGageController : MonoBehaviour {

	private int CurrentValue;

	// Use this for initialization
	void Start () {

		CurrentValue = SingletonMonoBehaviour<MiniGameSceneController>.Instance.KeyGage;
		GetComponent<UnityEngine.UI.Image>().fillAmount = (CurrentValue / 100.0f);
	}
	
	// Update is called once per frame
	void Update () {
		if (CurrentValue != SingletonMonoBehaviour<MiniGameSceneController>.Instance.KeyGage)
		{
			CurrentValue = SingletonMonoBehaviour<MiniGameSceneController>.Instance.KeyGage;

			GetComponent<UnityEngine.UI.Image>().fillAmount = (CurrentValue / 100.0f);

			// This runs only when the value changes, so after a failed request the next reward
			// that raises the gauge retries.
			if (CurrentValue >= 100)
			{
				SingletonMonoBehaviour<MiniGameSceneController>.Instance.GetItem();
			}
		}
	}
}
