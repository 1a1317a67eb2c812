/*
 * Shows a required level as digit sprites, hiding the tens image for single digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class NeedLevel : MonoBehaviour {

	public Image S10;
	public Image S1;
	//0-9までの数字素材
	public Sprite[] numbers;

	public void SetLevel(int level)
	{
		if(level >= 0 && level < 10)
		{
			S10.gameObject.SetActive(false);
			this.S1.sprite = numbers[level];
		}

		if(10 <= level && level < 100)
		{
			S10.gameObject.SetActive(true);
			// Digits come from the decimal string: 37 gives numbers[3] and numbers[7]. Values
			// outside 0 to 99 change nothing.
			this.S10.sprite = numbers[int.Parse(level.ToString().Substring(0,1))];
			this.S1.sprite = numbers[int.Parse(level.ToString().Substring(1,1))];
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
