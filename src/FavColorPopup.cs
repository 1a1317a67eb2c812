/*
 * Keeps the chosen color code and checks only the ColorButton whose color string equals it.
 * tappedColorEdit hands the current code to the scene's ProfileSettingPopup.
 */
using UnityEngine;

public class FavColorPopup : MonoBehaviour {

	public GameObject[] Colors;

	public string color = string.Empty;

	// Use this for initialization
	void Start () {
		SetColor(Me.Instance.getColor());
	}

	// Update is called once per frame
	void Update () {
	
	}

    public void tappedColorEdit(){

        Debug.Log("tappedColorEdit");

        Object.FindObjectOfType<ProfileSettingPopup>().tappedColorEdit(color);
    }

	public void SetColor(string color_) {
		color = color_;

		for (int n = 0; n < Colors.Length; n++) {
			// Every entry in Colors needs a ColorButton. The match is exact string equality.
			if (Colors [n].GetComponent<ColorButton> ().color.Equals (color)) {
				Colors [n].GetComponent<ColorButton> ().SetCheck(true);
			} else {
				Colors [n].GetComponent<ColorButton> ().SetCheck(false);
			}
		}

	}

}
