/*
 * Shows an integer as up to four digit images. SetNumber picks the range the score falls in,
 * activates only the places that range needs and sets each place's sprite from numbers, indexed by
 * digit. Higher places that stay hidden are given the zero sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberText2Image : MonoBehaviour {

	/// <summary>
	/// Sprites indexed by digit value, so entries 0 through 9 are needed.
	/// </summary>
	public Sprite[] numbers;
	public Image S1000;
	public Image S100;
	public Image S10;
	public Image S1;

	public void SetNumber(int score)
	{
		// Below 100, the higher-place images may be unassigned and are null-checked. From 100 up,
		// S1000 and S100 must be set. Negative scores match no branch and leave every image
		// unchanged.
		if(score >= 0 && score < 10)
		{
			if(S1000 != null)
			{
				S1000.gameObject.SetActive(false);
			}
			if(S100 != null)
			{
				S100.gameObject.SetActive(false);
			}
			if(S10 != null)
			{
				S10.gameObject.SetActive(false);
			}
			S1.gameObject.SetActive(true);
			if(S1000 != null)
			{
				S1000.sprite = numbers[0];
			}
			if(S100 != null)
			{
				S100.sprite = numbers[0];
			}
			if(S10 != null)
			{
				S10.sprite = numbers[0];
			}
			S1.sprite = numbers[score];
		}

		if(score >= 10 && score < 100)
		{
			if(S1000 != null){
				S1000.gameObject.SetActive(false);
			}
			if(S100 != null){
				S100.gameObject.SetActive(false);
			}
			S10.gameObject.SetActive(true);
			S1.gameObject.SetActive(true);
			if(S1000 != null){
				S1000.sprite = numbers[0];
			}
			if(S100 != null){
				S100.sprite = numbers[0];
			}
			// Digits are read from the decimal string: 47 gives "4" for S10 and "7" for S1.
			S10.sprite = numbers[int.Parse(score.ToString().Substring(0,1))];
			S1.sprite = numbers[int.Parse(score.ToString().Substring(1,1))];
		}

		if(score >= 100 && score < 1000)
		{
			S1000.gameObject.SetActive(false);
			S100.gameObject.SetActive(true);
			S10.gameObject.SetActive(true);
			S1.gameObject.SetActive(true);

			S1000.sprite = numbers[0];
			S100.sprite = numbers[int.Parse(score.ToString().Substring(0,1))];
			S10.sprite = numbers[int.Parse(score.ToString().Substring(1,1))];
			S1.sprite = numbers[int.Parse(score.ToString().Substring(2,1))];
		}

		if(score >= 1000)
		{
			S1000.gameObject.SetActive(true);
			S100.gameObject.SetActive(true);
			S10.gameObject.SetActive(true);
			S1.gameObject.SetActive(true);

			// Example: 2503 sets S1000, S100, S10 and S1 to the sprites for 2, 5, 0 and 3.
			S1000.sprite = numbers[int.Parse(score.ToString().Substring(0,1))];
			S100.sprite = numbers[int.Parse(score.ToString().Substring(1,1))];
			S10.sprite = numbers[int.Parse(score.ToString().Substring(2,1))];
			S1.sprite = numbers[int.Parse(score.ToString().Substring(3,1))];
		}

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
