/*
 * Counts a text label up by one per frame until it reaches the last value given to SetScoreText.
 * Enabling the label or calling Init resets the shown count to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour {

	public Text Score;
	int view_score = 0;
	int now_score = 0;

	void OnEnable () {
		Score.text = "0";
		view_score = 0;
	}

	public void Init(){
		Score.text = "0";
		view_score = 0;
		now_score = 0;
	}

	public void SetScoreText(int score){
		view_score = now_score;
		now_score = score;
	}

	// Update is called once per frame
	void Update () {
		if (int.Parse (Score.text) < now_score) {
			view_score++;
			Score.text = view_score + "";
		}
	}
}
