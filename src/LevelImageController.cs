/*
 * Shows a level number as up to two digit images. SetLevelNumber splits the value into ones and
 * tens digits and maps each through ChengeImageByInt to one of ten serialized sprites. Each image
 * is then resized to its sprite's native size. The tens image is hidden when that digit is zero,
 * so 7 shows one image and 42 shows two. Digits above the tens place are dropped, so 142 displays
 * as 42.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelImageController : MonoBehaviour {
	[SerializeField]
	private Image TensDigit;
	[SerializeField]
	private Image OnesDigit;

	[SerializeField]
	private Sprite Number0Image; 
	[SerializeField]
	private Sprite Number1Image; 
	[SerializeField]
	private Sprite Number2Image; 
	[SerializeField]
	private Sprite Number3Image; 
	[SerializeField]
	private Sprite Number4Image; 
	[SerializeField]
	private Sprite Number5Image; 
	[SerializeField]
	private Sprite Number6Image; 
	[SerializeField]
	private Sprite Number7Image; 
	[SerializeField]
	private Sprite Number8Image; 
	[SerializeField]
	private Sprite Number9Image; 

	public void SetLevelNumber(int value){
		
		int number1 = 0;
		int number2 = 0;
		// The remainder gives the ones digit and the division shifts the next digit down, e.g. 42
		// gives 2, then 4.
		number1 = value % 10;
		value /= 10;
		number2 = value % 10;
		value /= 10;

		OnesDigit.sprite = ChengeImageByInt(number1);
		OnesDigit.SetNativeSize();
		if (number2 == 0){
			TensDigit.gameObject.SetActive(false);
		}else{
			TensDigit.gameObject.SetActive(true);
			TensDigit.sprite = ChengeImageByInt(number2);
			TensDigit.SetNativeSize();
		}
	}


	private Sprite ChengeImageByInt(int value){
		Sprite sprite;
		switch (value) {
		case 0:
			sprite = Number0Image;
			break;
		case 1:
			sprite = Number1Image;
			break;
		case 2:
			sprite = Number2Image;
			break;
		case 3:
			sprite = Number3Image;
			break;
		case 4:
			sprite = Number4Image;
			break;
		case 5:
			sprite = Number5Image;
			break;
		case 6:
			sprite = Number6Image;
			break;
		case 7:
			sprite = Number7Image;
			break;
		case 8:
			sprite = Number8Image;
			break;
		case 9:
			sprite = Number9Image;
			break;
		// Any value outside 0–9 falls back to the zero sprite.
		default:
			sprite = Number0Image;
			break;
		}
		return sprite;
	}
}
