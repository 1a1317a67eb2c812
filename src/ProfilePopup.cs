/*
 * Copies a CharaProfile into the profile popup's texts and picks the portrait by charaId.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfilePopup : MonoBehaviour {

	public Sprite[] Sprites;
	public Image CharaImege; 
	public Text Name;
	public Text BirthDay;
	public Text Constellation;
	public Text Height;
	public Text Weight;
	public Text SchoolYear;
	public Text Blood;
	public Text Like;
	public Text Bad;
	public Text Family;
	public Text Skill;
	public Text Remark;
	public Text VoioceActot;

	public void SetData(CharaProfile profile){
		Debug.Log ("ProfilePopup :: ");
		Debug.Log ("ProfilePopup :: " + profile.name);
		// Sprites is indexed by charaId, so it needs an entry for every id passed in.
		CharaImege.sprite = Sprites [profile.charaId];
		Name.text = profile.name;
		BirthDay.text = profile.birthday;
		Constellation.text = profile.constellation;
		Height.text = profile.height;
		Weight.text = profile.weight;
		SchoolYear.text = profile.schoolYear;
		Blood.text = profile.blood;
		Like.text = profile.like;
		Bad.text = profile.bad;
		// Family and Skill are filled only when assigned; every other text field must be set in
		// the scene.
		if (Family != null) {
			Family.text = profile.family;
		}

		if (Skill != null) {
			Skill.text = profile.skill;	
		}

		Remark.text = profile.remark;
		VoioceActot.text = profile.voice_avtor;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
