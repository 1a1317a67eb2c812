/*
 * Shares one sprite holder through Instance: the first instance to wake starts an empty profile
 * list, AddProfileSp fills it, GetProfileSp finds sprites by name, and InstantiateSp shows a
 * sprite in a new image under this object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpritePool : MonoBehaviour {
	public static SpritePool Instance;
	public GameObject ImageObj;
	public List<Sprite> PreLoadSprites;
	public List<Sprite> ProfileSp;

	public Sprite[] Sp1;
	public Sprite[] Sp2;
	public Sprite[] Sp3;
	public Sprite[] Sp4;
	public Sprite[] Sp5;
	public Sprite[] Sp6;
	public Sprite[] Sp7;
	public Sprite[] Sp8;
	public Sprite[] Sp9;
	public Sprite[] Sp10;
	public Sprite[] Sp11;
	public Sprite[] Sp12;
	public Sprite[] Sp13;
	public Sprite[] Sp14;
	public Sprite[] Sp15;
	public Sprite[] Sp16;
	public Sprite[] Sp17;
	public Sprite[] Sp18;
	public Sprite[] Sp19;
	public Sprite[] Sp20;




	void Awake() {
		if (Instance == null) {
			Instance = this;
			ProfileSp = new List<Sprite> ();
		}
	}

	void Start() {
		PreloadGUI ();
	}

	public void AddProfileSp(Sprite sp){
		ProfileSp.Add (sp);
	}

	/// <summary>
	/// With an empty list this returns null; when no name matches, index stays 0, so the first
	/// stored sprite comes back.
	/// </summary>
	public Sprite GetProfileSp(string fileName) {
		int index = 0;
		if(ProfileSp.Count > 0){
		for (int i = 0; i < ProfileSp.Count; i++) {
			if (ProfileSp [i].name.Equals (fileName)) {
				index = i;
				break;
			}
		}
		} else {
			return null;
		}

		return ProfileSp [index];
	}

	void PreloadGUI(){
	}

	public void AddSprite(Sprite sp){
	}

	public void InstantiateSp(Sprite sp){
		GameObject image = Instantiate (ImageObj);
		// ImageObj must carry a UI Image component, or the sprite assignment throws.
		image.GetComponent<UnityEngine.UI.Image> ().sprite = sp;
		image.transform.SetParent (this.gameObject.transform);
	}
}
