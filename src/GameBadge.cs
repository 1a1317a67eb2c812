using UnityEngine;

public class GameBadge : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}

    public GameObject Badge;

	// Update is called once per frame
	void Update () {
        // Shown at 100 or more life points; a LifePointManager must exist in the scene.
        if(FindObjectOfType<LifePointManager>().point >=100)
        {
            Badge.SetActive(true);
        }
        else
        {
            Badge.SetActive(false);
        }
	}
}
