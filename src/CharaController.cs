/*
 * When enabled, sets the selected id to "6" again if it is already "6" and the tutorial is
 * finished.
 */
using UnityEngine;

public class CharaController : MonoBehaviour {

	void OnEnable(){
		if (Me.Instance.getPreCharaId ().Equals ("6") && Me.Instance.isFinishTutorial ()) {
			Me.Instance.setPreCharaId ("6");
		}
	}
}
