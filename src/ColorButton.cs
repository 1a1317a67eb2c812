using UnityEngine;

public class ColorButton : MonoBehaviour {

	/// <summary>
	/// Shown while this button's color matches the popup's current selection; SetCheck is the only
	/// code here that toggles it.
	/// </summary>
	public GameObject Check;

	public string color;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCheck(bool IsSelect){
		if (IsSelect) {
			Check.SetActive (true);
		} else {
			Check.SetActive (false);
		}
	}

}
