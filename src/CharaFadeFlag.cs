/*
 * Holds a public flag that OnAnime sets and OffAnime clears.
 */
using UnityEngine;

public class CharaFadeFlag : MonoBehaviour {

	public bool isAnimation;

	public void OnAnime(){
		isAnimation = true;
	}

	public void OffAnime(){
		isAnimation = false;
	}

}
