/*
 * Shows a non-negative score as up to four digit images, setting each image's sprite to the entry
 * of a sprite array picked by that digit's value. SetScore picks one of four branches by
 * magnitude. It hides the unused higher places and cuts each digit out of the decimal string of
 * the score. Negative scores match no branch and change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

	/// <summary>
	/// Indexed by digit value, so entry k must be the sprite for digit k, and at least ten entries
	/// are needed for 0 to 9.
	/// </summary>
	public Sprite[] numbers;
	public Image S1000;
	public Image S100;
	public Image S10;
	public Image S1;

	public void SetScore(int score){
		if (score >= 0 && score < 10) {
			S1000.gameObject.SetActive (false);
			S100.gameObject.SetActive (false);
			S10.gameObject.SetActive (false);
			// A score of 0 hides the ones image as well, so nothing is displayed.
			if (score == 0) {
				S1.gameObject.SetActive (false);
			} else {
				S1.gameObject.SetActive (true);
			}
			S1000.sprite = numbers [0];
			S100.sprite = numbers [0];
			S10.sprite = numbers [0];
			S1.sprite = numbers [score];
		}
		if (score >= 10 && score < 100) {
			S1000.gameObject.SetActive (false);
			S100.gameObject.SetActive (false);
			S10.gameObject.SetActive (true);
			S1.gameObject.SetActive (true);
			S1000.sprite = numbers [0];
			S100.sprite = numbers [0];
			// For 47 the string is "47", so S10 gets numbers[4] and S1 gets numbers[7].
			S10.sprite = numbers [int.Parse(score.ToString ().Substring(0,1))];
			S1.sprite = numbers [int.Parse(score.ToString ().Substring(1,1))];
		}
		if (score >= 100 && score < 1000) {
			S1000.gameObject.SetActive (false);
			S100.gameObject.SetActive (true);
			S10.gameObject.SetActive (true);
			S1.gameObject.SetActive (true);
			S1000.sprite = numbers [0];
			S100.sprite = numbers [int.Parse(score.ToString ().Substring(0,1))];
			S10.sprite = numbers [int.Parse(score.ToString ().Substring(1,1))];
			S1.sprite = numbers [int.Parse(score.ToString ().Substring(2,1))];
		}
		if (score >= 1000) {
			S1000.gameObject.SetActive (true);
			S100.gameObject.SetActive (true);
			S10.gameObject.SetActive (true);
			S1.gameObject.SetActive (true);
			// For 1205, the four one-character slices give 1, 2, 0 and 5, filling the places left
			// to right.
			S1000.sprite = numbers [int.Parse(score.ToString ().Substring (0,1))];
			S100.sprite = numbers [int.Parse(score.ToString ().Substring(1,1))];
			S10.sprite = numbers [int.Parse(score.ToString ().Substring(2,1))];
			S1.sprite = numbers [int.Parse(score.ToString ().Substring(3,1))];
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
