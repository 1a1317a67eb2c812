/*
 * Each time the object is enabled, its Button is made clickable only if the tutorial value from Me
 * parses to 4 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnTutorialClickEventRemover : MonoBehaviour
{
	void OnEnable(){
		if (int.Parse (SingletonMonoBehaviour<Me>.Instance.getIsTutoFinish ()) >= int.Parse ("4")) {
			this.gameObject.GetComponent<Button> ().interactable = true;
		} else {
			this.gameObject.GetComponent<Button> ().interactable = false;
		}
	}
}
