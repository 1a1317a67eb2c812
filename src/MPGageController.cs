/*
 * Shows MP on a 0 to 10000 Image fill and enables the fever button when it reaches exactly 10000.
 * During fever it ignores the stored MP and drains its own copy by 5 per frame, ending fever at
 * zero, so a full gauge lasts 2000 frames.
 */
using UnityEngine;

public class MPGageController : MonoBehaviour {

	private int CurrentMp;

	// Use this for initialization
	void Start () {

		CurrentMp = SingletonMonoBehaviour<MiniGameSceneController>.Instance.MP;
		GetComponent<UnityEngine.UI.Image>().fillAmount = (CurrentMp / 10000.0f);
		if (CurrentMp == 10000)
		{
			SingletonMonoBehaviour<MiniGameSceneController>.Instance.CompleteMPMax();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!SingletonMonoBehaviour<MiniGameSceneController>.Instance.IsFever)
		{
			// Values above 10000 are not shown.
			if (SingletonMonoBehaviour<MiniGameSceneController>.Instance.MP <= 10000)
			{
				if (CurrentMp != SingletonMonoBehaviour<MiniGameSceneController>.Instance.MP)
				{
					CurrentMp = SingletonMonoBehaviour<MiniGameSceneController>.Instance.MP;
					GetComponent<UnityEngine.UI.Image>().fillAmount = (CurrentMp / 10000.0f);
					if (CurrentMp == 10000)
					{
						SingletonMonoBehaviour<MiniGameSceneController>.Instance.CompleteMPMax();
					}
				}
			}
		}
		else
		{
			CurrentMp -= 5;
			GetComponent<UnityEngine.UI.Image>().fillAmount = (CurrentMp / 10000.0f);
			if (CurrentMp <= 0)
			{
				SingletonMonoBehaviour<MiniGameSceneController>.Instance.FeverEnd();
			}
		}
		
	}
}
