using UnityEngine;

public class UniWebInit : MonoBehaviour {
    // Use this for initialization
    void Awake () {
        // Insets of 99% of the screen leave the web view with almost no visible area while it
        // preloads.
        gameObject.GetComponent<UniWebView>().insets = new UniWebViewEdgeInsets(0, 0, (int)(Screen.height * 0.99f), (int)(Screen.width * 0.99f));

        // Loads a blank page at startup so a later real page opens in a view that already exists.
        gameObject.GetComponent<UniWebView>().url = "about:blank";
        gameObject.GetComponent<UniWebView>().Load();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
