using UnityEngine;

public class UniWebViewCloseSafe : MonoBehaviour {

    public GameObject InfomationPopup;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Hides the web view whenever the popup is closed. Native web views draw above Unity UI
	    // and would otherwise stay on screen.
	    if(InfomationPopup.activeInHierarchy == false)
        {
            gameObject.SetActive(false);
            gameObject.GetComponent<UniWebView>().Hide();
        }
	}
}
