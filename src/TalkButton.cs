using UnityEngine;

public class TalkButton : MonoBehaviour {

	public GameObject Badge;
	public Animator Anime;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// The badge animation runs only while the badge is visible in the hierarchy, checked every
		// frame.
		if(Badge.activeInHierarchy){
			Anime.enabled = true;
		}else{
			Anime.enabled = false;
		}
	}
}
