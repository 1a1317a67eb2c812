/*
 * Plays story screen effects picked by a string animation id that comes with three kinds of story
 * record. Most ids copy one serialized effect object, attach the copy under this object's
 * transform with an id-specific scale, and show it. RemoveScroll destroys every child of this
 * transform, so each call that starts an effect first clears the copies left by earlier calls. The
 * int continueanimeflg holds the id last started. All three PlayAnimation overloads and the
 * SakuyaFuku coroutine write it, but only the TStory overload reads it, to skip a line that
 * repeats the running effect. For ids "3" and "15" the TStory overload shows and restarts the
 * referenced SAKUYA and SYUCHUU objects themselves instead of copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryAnimationController : MonoBehaviour {

	/// <summary>
	/// These are the effect sources. The overloads pass most of them to Instantiate. The TStory
	/// overload also activates SAKUYA and SYUCHUU directly and calls GetComponent&lt;Animator&gt;()
	/// on them, so those two need an Animator or that path throws.
	/// </summary>
	[SerializeField]
	private GameObject TATSUMAKI;
	[SerializeField]
	private GameObject HIKARU;
	[SerializeField]
	private GameObject SAKUYA;
	[SerializeField]
	private GameObject HANAMAI;
	[SerializeField]
	private GameObject HONOO01;
	[SerializeField]
	private GameObject HONOO02;
	[SerializeField]
	private GameObject KIRAKIRA;
	[SerializeField]
	private GameObject MAHOUZIN;
	[SerializeField]
	private GameObject MIZU;
	[SerializeField]
	private GameObject MOYA;
	[SerializeField]
	private GameObject TSUTA;
	[SerializeField]
	private GameObject KAZE;
	[SerializeField]
	private GameObject KAMAITACHI;
	[SerializeField]
	private GameObject TENKAN;
	[SerializeField]
	private GameObject TENKAN2;
	[SerializeField]
	private GameObject SYUCHUU;

	/// <summary>
	/// Holds the id of the effect last started, or 0 when none, which is also its starting value.
	/// The TStory overload compares its ToString form with the incoming string: 12 becomes "12". An
	/// id therefore matches only in plain decimal form, with no leading zero or padding.
	/// </summary>
	private int continueanimeflg; 
	/* 0: 空のアニメID
	 * 1: 竜巻
	 * 2: 光
	 * 3: 咲夜追加
	 * 4: 花吹雪
	 * 5: 炎1
	 * 6: 炎2
	 * 7: きらきら
	 * 8: 魔法陣
	 * 9: 水
	 * 10: 霧
	 * 11: 蔦
	 * 12: 風
	 * 13: カマイタチ
	 * 14: 転換
	 * 15: 集中
	*/
	private int touchno;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Plays the effect for one TStory line and leaves the current effect running when the line
	/// repeats its id. Trace: with the flag at 5, a line "5" returns at once and leaves the fire
	/// copy in place. A line "7" hides SAKUYA and SYUCHUU, destroys the fire copy, resets the flag,
	/// creates a KIRAKIRA copy at 7,1,7 and sets the flag to 7. A null id matches no literal, so it
	/// hides both objects, clears, and leaves the flag at 0.
	/// </summary>
	public void PlayAnimation(TStory story){
		// These two are scene objects switched on by ids "3" and "15", not children made here.
		// They are hidden on every line except one repeating the running id, so they never
		// outlive the line that started them.
		if (story.story_animation_id == "0" || story.story_animation_id != this.continueanimeflg.ToString ()) {
			SAKUYA.SetActive (false);
			SYUCHUU.SetActive (false);
		}
		if (story.story_animation_id == "0") {
			Debug.Log("0いれた");
			// Setting the flag to 0 here makes the repeat check below true for "0", so an id "0"
			// always returns there. The RemoveScroll call on the next line is needed because that
			// return skips the later clearing call.
			this.continueanimeflg = 0;
			this.RemoveScroll ();
		}
		// もし同じアニメを再生しようとしていたらアニメを再生しない
		if (story.story_animation_id == this.continueanimeflg.ToString ()) {
			Debug.Log ("おなじあにめ");
			return;
		}
		// Any id that is not handled below still reaches this line, so effects are cleared and the
		// flag is reset to 0.
		this.RemoveScroll ();
		// The flag is reset before branching so that only a branch that really starts an effect
		// records a new id. For "3" the id is recorded only by SakuyaFuku, after its one-second
		// wait.
		this.continueanimeflg = 0;
		if (story.story_animation_id == "1") {
			Debug.Log("アニメ再生");
			// Instantiate copies the source along with its active state, so SetActive(true) below
			// is what makes the copy visible. SetParent with false keeps the copy's local
			// position, rotation and scale, so it is placed relative to this object. Only x and z
			// are scaled here, and y stays 1.
			GameObject scrollParent = Instantiate (TATSUMAKI) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 1;
		}
		if (story.story_animation_id == "2") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HIKARU) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,11.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 2;
		}
		if (story.story_animation_id == "3") {
			Debug.Log("アニメ再生");
			// The coroutine activates the SAKUYA object itself rather than a copy. The hiding step
			// at the top of this method turns it off when a later line carries "0" or a different
			// id. Because the flag stays 0 for the first second, a second "3" in that time hides
			// it, clears, and starts the coroutine again.
			StartCoroutine (this.SakuyaFuku());
		}
		if (story.story_animation_id == "4") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HANAMAI) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 4;
		}
		if (story.story_animation_id == "5") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HONOO01) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			// HONOO01 alone also gets a local offset of 0.07 units along this object's y axis. The
			// copy's own localScale set next does not change this offset.
			scrollParent.transform.localPosition= new Vector3(0f,0.07f,0f);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 5;
		}
		if (story.story_animation_id == "6") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HONOO02) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,6.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 6;
		}
		if (story.story_animation_id == "7") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (KIRAKIRA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(7.0f,1.0f,7.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 7;
		}
		if (story.story_animation_id == "8") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (MAHOUZIN) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(2.0f,1.0f,2.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 8;
		}
		if (story.story_animation_id == "9") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (MIZU) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 9;
		}
		if (story.story_animation_id == "10") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (MOYA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(5.0f,1.0f,5.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 10;
		}
		if (story.story_animation_id == "11") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (TSUTA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 11;
		}
		if (story.story_animation_id == "12") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (KAZE) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 12;
		}
		if (story.story_animation_id == "13") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (KAMAITACHI) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,11.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 13;
		}
		if (story.story_animation_id == "14") {
			// Id "14" only clears and logs. The flag stays 0, so a later line carrying the earlier
			// id plays it again.
			Debug.Log("転換スタート");
		}
		if (story.story_animation_id == "15") {
			Debug.Log("アニメ再生");
			// The object is shown before Play is called. Play is given the hash of the state layer
			// 0 is currently in, layer 0 and normalized time 0, so it restarts that same state
			// from its beginning instead of resuming it.
			SYUCHUU.SetActive (true);
			SYUCHUU.GetComponent<Animator> ().Play (SYUCHUU.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).nameHash, 0, 0f);
			// Unlike "3", the flag is set at once here, so a repeat "15" on the next line is
			// skipped and the running animation continues.
			continueanimeflg = 15;
		}
	}

	/// <summary>
	/// Plays the effect for a TCharaStory with no repeat check. Every call clears the children
	/// first, even for an id equal to the flag, so a repeated id restarts its effect with a fresh
	/// copy. Ids with no branch, including "0" and "14", leave the flag as it was, and the TStory
	/// overload reads that same field.
	/// </summary>
	public void PlayAnimation(TCharaStory story){
		this.RemoveScroll ();
		if (story.story_animation_id == "1") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (TATSUMAKI) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 1;
		}
		if (story.story_animation_id == "2") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HIKARU) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,11.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 2;
		}
		if (story.story_animation_id == "3") {
			Debug.Log("アニメ再生");
			// Here SAKUYA is copied and parented like the other effects instead of being activated
			// in place. The next RemoveScroll destroys the copy, and the flag is set at once with
			// no wait.
			GameObject scrollParent = Instantiate (SAKUYA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,11.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 3;
		}
		if (story.story_animation_id == "4") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HANAMAI) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 4;
		}
		if (story.story_animation_id == "5") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HONOO01) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localPosition= new Vector3(0f,0.07f,0f);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 5;
		}
		if (story.story_animation_id == "6") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HONOO02) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,6.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 6;
		}
		if (story.story_animation_id == "7") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (KIRAKIRA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(7.0f,1.0f,7.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 7;
		}
		if (story.story_animation_id == "8") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (MAHOUZIN) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(2.0f,1.0f,2.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 8;
		}
		if (story.story_animation_id == "9") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (MIZU) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 9;
		}
		if (story.story_animation_id == "10") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (MOYA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(5.0f,1.0f,5.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 10;
		}
		if (story.story_animation_id == "11") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (TSUTA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 11;
		}
		if (story.story_animation_id == "12") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (KAZE) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 12;
		}
		if (story.story_animation_id == "13") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (KAMAITACHI) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			// KAMAITACHI gets 6,1,6 in this overload, while the TStory and TCardStory overloads
			// use 6,1,11.
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,6.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 13;
		}
		if (story.story_animation_id == "14") {
			Debug.Log("転換スタート");
		}
		if (story.story_animation_id == "15") {
			Debug.Log("アニメ再生");
			// SYUCHUU is copied and forced to unit scale, whatever the source's own scale is. As a
			// fresh object, its Animator starts from its default state, and the TStory overload's
			// Play call is not made here.
			GameObject scrollParent = Instantiate (SYUCHUU) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(1f , 1f, 1f);
			scrollParent.SetActive (true);
			continueanimeflg = 15;
		}
	}

	/// <summary>
	/// Uses the same id mapping as the TCharaStory overload, including copies for "3" and "15" and
	/// no repeat check, but KAMAITACHI uses 6,1,11 as in the TStory overload.
	/// </summary>
	public void PlayAnimation(TCardStory story){
		this.RemoveScroll ();
		if (story.story_animation_id == "1") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (TATSUMAKI) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 1;
		}
		if (story.story_animation_id == "2") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HIKARU) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,11.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 2;
		}
		if (story.story_animation_id == "3") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (SAKUYA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,11.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 3;
		}
		if (story.story_animation_id == "4") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HANAMAI) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 4;
		}
		if (story.story_animation_id == "5") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HONOO01) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localPosition= new Vector3(0f,0.07f,0f);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 5;
		}
		if (story.story_animation_id == "6") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (HONOO02) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,6.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 6;
		}
		if (story.story_animation_id == "7") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (KIRAKIRA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(7.0f,1.0f,7.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 7;
		}
		if (story.story_animation_id == "8") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (MAHOUZIN) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(2.0f,1.0f,2.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 8;
		}
		if (story.story_animation_id == "9") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (MIZU) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 9;
		}
		if (story.story_animation_id == "10") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (MOYA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(5.0f,1.0f,5.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 10;
		}
		if (story.story_animation_id == "11") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (TSUTA) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 11;
		}
		if (story.story_animation_id == "12") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (KAZE) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(4.0f,1.0f,4.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 12;
		}
		if (story.story_animation_id == "13") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (KAMAITACHI) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(6.0f,1.0f,11.0f);
			scrollParent.SetActive (true);
			continueanimeflg = 13;
		}
		if (story.story_animation_id == "14") {
			Debug.Log("転換スタート");
		}
		if (story.story_animation_id == "15") {
			Debug.Log("アニメ再生");
			GameObject scrollParent = Instantiate (SYUCHUU) as GameObject;
			scrollParent.transform.SetParent (this.transform, false);
			scrollParent.transform.localScale = new Vector3(1f , 1f, 1f);
			scrollParent.SetActive (true);
			continueanimeflg = 15;
		}
	}

	/// <summary>
	/// Shows the SAKUYA object, restarts its current layer-0 state from normalized time 0, and
	/// records id 3 only after one second. StartCoroutine ties the coroutine to this component, so
	/// if this object is deactivated or destroyed during the wait, the flag is never set to 3.
	/// </summary>
	private IEnumerator SakuyaFuku(){
		Debug.Log ("さくやふく");
		SAKUYA.SetActive (true);
		SAKUYA.GetComponent<Animator> ().Play (SAKUYA.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).nameHash, 0, 0f);
		// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the wait does not end
		// and the flag keeps its earlier value.
		yield return new WaitForSeconds(1.0f);
		continueanimeflg = 3;
	}

	/// <summary>
	/// Destroys every child of this object: the effect copies attached by the PlayAnimation
	/// overloads and anything else parented here. Destroy takes effect at the end of the frame, so
	/// iterating the transform while calling it works, and the old copies exist alongside a new one
	/// until then. It leaves the flag alone, and callers reset it themselves.
	/// </summary>
	public void RemoveScroll(){
		foreach(Transform n in this.transform){
			GameObject.Destroy(n.gameObject);
		}
	}
}
