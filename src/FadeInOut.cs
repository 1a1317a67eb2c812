using UnityEngine;

public class FadeInOut : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Animation event at the end of the fade; the fade object removes itself.
	/// </summary>
	public void onAnimetionDidFinished(){
		Destroy(this.gameObject);
	}
}
