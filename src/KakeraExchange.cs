/*
 * Shows the player's gacha points from Me in this object's Text once, at Start; the text is not
 * updated later.
 */
using UnityEngine;
using UnityEngine.UI;

public class KakeraExchange : MonoBehaviour {

	// Use this for initialization
	void Start () {
        this.gameObject.GetComponent<Text>().text = Me.Instance.getgachepoint();
    }
}
