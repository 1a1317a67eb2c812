/*
 * Shows the selected character's profile in a normal or a beast form by switching paired
 * normal/beast images and the two form buttons. Each enable, and each change of Me.Instance's
 * selected id that Update polls, resets the profile to the normal form without animation. Clicks
 * go through TransformationPlayAnimation, which sets the same visuals and fires an Animator
 * trigger. TransformBeastFinish and TransformNormalFinish reapply each form's final state without
 * a trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using Api;

public class CharaProfileController : MonoBehaviour {

	public string PreCharaId;

	//獣化
	public bool BeastMode;
	/// <summary>
	/// Each pair holds the normal and beast versions, and only one Image of each pair is enabled at
	/// a time.
	/// </summary>
	public GameObject Triangle, TriangleBeast;
	public GameObject Avater, AvaterBeast;
	public GameObject Splash, SplashBeast;
	/// <summary>
	/// Only the button that switches to the other form is shown.
	/// </summary>
	public GameObject ToNormalButton, ToBeastButton;

	void OnEnable(){
		this.PreCharaId = Me.Instance.getPreCharaId ();
		Transformation (false);
	}

	void Update () {
		if (this.PreCharaId != Me.Instance.getPreCharaId()) {
			this.PreCharaId = Me.Instance.getPreCharaId();
			Transformation (false);
		}
	}

	/// <summary>
	/// True switches to the beast form, false back to normal.
	/// </summary>
	public void OnClickTransformation(bool _BeastMode){
		TransformationPlayAnimation (_BeastMode);
	}
		
	/// <summary>
	/// Reads the id from Me.Instance rather than the cached PreCharaId.
	/// </summary>
	public void OnClickCharaDetail(){
		MypagePopupController.instance.ShowCharaDetail (Me.Instance.getPreCharaId ());
	}


	// 獣化の形態変化
	private void Transformation (bool BeastMode){
		if (BeastMode) {
			ToNormalButton.SetActive (true);
			ToBeastButton.SetActive (false);
			Triangle.GetComponent<Image> ().enabled = false;
			TriangleBeast.GetComponent<Image> ().enabled = true;
			Avater.GetComponent<Image> ().enabled = false;
			AvaterBeast.GetComponent<Image> ().enabled = true;
			Splash.GetComponent<Image> ().enabled = false;
			SplashBeast.GetComponent<Image> ().enabled = true;
		} else {
			ToNormalButton.SetActive (false);
			ToBeastButton.SetActive (true);
			Triangle.GetComponent<Image> ().enabled = true;
			TriangleBeast.GetComponent<Image> ().enabled = false;
			Avater.GetComponent<Image> ().enabled = true;
			AvaterBeast.GetComponent<Image> ().enabled = false;
			Splash.GetComponent<Image> ().enabled = true;
			SplashBeast.GetComponent<Image> ().enabled = false;
		}
	}
	// 獣化の形態変化
	private void TransformationPlayAnimation (bool BeastMode){
		if (BeastMode) {
			ToNormalButton.SetActive (true);
			ToBeastButton.SetActive (false);
			Triangle.GetComponent<Image> ().enabled = false;
			TriangleBeast.GetComponent<Image> ().enabled = true;
			Avater.GetComponent<Image> ().enabled = false;
			AvaterBeast.GetComponent<Image> ().enabled = true;
			Splash.GetComponent<Image> ().enabled = false;
			SplashBeast.GetComponent<Image> ().enabled = true;
			// Uses the Animator on this same GameObject, looked up on each call.
			gameObject.GetComponent<Animator>().SetTrigger ("TransformBeast");
		} else {
			ToNormalButton.SetActive (false);
			ToBeastButton.SetActive (true);
			Triangle.GetComponent<Image> ().enabled = true;
			TriangleBeast.GetComponent<Image> ().enabled = false;
			Avater.GetComponent<Image> ().enabled = true;
			AvaterBeast.GetComponent<Image> ().enabled = false;
			Splash.GetComponent<Image> ().enabled = true;
			SplashBeast.GetComponent<Image> ().enabled = false;
			gameObject.GetComponent<Animator>().SetTrigger ("TransformNormal");
		}
	}
		
	public void TransformBeastFinish(){
		Debug.Log ("ケモノバージョンだよ");
		ToNormalButton.SetActive (true);
		ToBeastButton.SetActive (false);
		Triangle.GetComponent<Image> ().enabled = false;
		TriangleBeast.GetComponent<Image> ().enabled = true;
		Avater.GetComponent<Image> ().enabled = false;
		AvaterBeast.GetComponent<Image> ().enabled = true;
		Splash.GetComponent<Image> ().enabled = false;
		SplashBeast.GetComponent<Image> ().enabled = true;
	}

	public void TransformNormalFinish(){
		Debug.Log ("ノーマルバージョンだよ");
		ToNormalButton.SetActive (false);
		ToBeastButton.SetActive (true);
		Triangle.GetComponent<Image> ().enabled = true;
		TriangleBeast.GetComponent<Image> ().enabled = false;
		Avater.GetComponent<Image> ().enabled = true;
		AvaterBeast.GetComponent<Image> ().enabled = false;
		Splash.GetComponent<Image> ().enabled = true;
		SplashBeast.GetComponent<Image> ().enabled = false;
	}

}
