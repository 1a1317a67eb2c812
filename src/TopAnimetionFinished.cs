using UnityEngine;

public class TopAnimetionFinished : MonoBehaviour {

	public TopAnimetionFinished() {
	}
	
	public void AnimetionFinished() {

		// This is the only caller shown for LoadVoice; the voice plays only if TopSceneController
		// has already set isVoice.
		FindObjectOfType<TopSceneController>().LoadVoice();

	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
