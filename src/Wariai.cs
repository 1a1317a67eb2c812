using UnityEngine;

public class Wariai : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Opens the help page in the external browser.
    /// </summary>
    public void Tapped()
    {
        Application.OpenURL("http://game.example/help/gatcha.php");
    }
}
