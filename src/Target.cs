/*
 * Drives one tappable character. SetData stores its hp, score and sparkle chance, then tints and
 * scales it by hp. It also offsets every part's sorting order and starts Walking and Escape.
 * Walking keeps picking a new random heading, pausing briefly each second, and Escape destroys the
 * object after a delay tied to its score. Each tap lowers hp, plays an attack on the chibi
 * animation and pulses the scale. The pulse awards the score once hp is below 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Target : MonoBehaviour {

	int oreder_root;

	/// <summary>
	/// Per-part layer offsets added to a base in SetData, where a higher value draws in front. The
	/// face sits over the body, and the tails sit behind everything.
	/// </summary>
	int order_body = 9;
	int order_face = 10;
	int order_smile = 11;
	int order_hand_left = 11;
	int order_hand_right = 8;
	int order_leg_left = 6;
	int order_leg_right = 5;
	int order_tail_3 = 4;
	int order_tail_2 = 3;
	int order_tail_1 = 2;

	public int score = 1;
	public int hp = 1;
	public int hp_org = 1;

	public SpriteRenderer Root;
	public SpriteRenderer Body;
	public SpriteRenderer Face;
	public SpriteRenderer Smile;
	public SpriteRenderer HandLeft;
	public SpriteRenderer HandRight;
	public SpriteRenderer LegLeft;
	public SpriteRenderer LegRight;
	public SpriteRenderer Tail3;
	public SpriteRenderer Tail2;
	public SpriteRenderer Tail1;

	private float alfa = 1.0f;
	private float speed = 0.5f;
	private int kira_per;
	private bool scored = false;

	// Use this for initialization
	void Start () {
		var x = Random.Range(-2.7f, 2.7f);
		var y = Random.Range(-2.7f, 2.7f);
		// Start gives an initial random heading at speed 0.2, before Walking takes over.
		var direction = Random.Range (0, 359);
		var spd = 0.2f;
		SetVelocity (direction, spd);
	}

	public void SetVelocity(float direction, float speed)
	{
		Vector2 velocity;
		// Direction is in degrees, so 90 at speed 0.2 gives a velocity of about (0, 0.2).
		velocity.x = Mathf.Cos(Mathf.Deg2Rad * direction) * speed;
		velocity.y = Mathf.Sin(Mathf.Deg2Rad * direction) * speed;
		this.gameObject.GetComponent<Rigidbody2D>().velocity = velocity;
	}

	void OnCollisionEnter2D(Collision2D coll){

	}

	void OnCollisionExit2D(Collision2D coll){

	}
	// Update is called once per frame
	void Update () {
	}

	public IEnumerator Walking(){
		while (true) {
			yield return new WaitForSeconds (1f);
			var velocity = new Vector2 (0f,0f); ;
			// Stops the target for 0.2 seconds in every 1.2-second cycle.
			SetVelocity (0f, 0f);
			yield return new WaitForSeconds (0.2f);
			var direction = Random.Range (0, 359); 
			var spd = 0.2f;
			SetVelocity (direction, spd);
		}
	}

	public IEnumerator Escape(){
		// A score of 4 waits 2 seconds. Then alfa falls by 0.5 every 0.5 seconds and hits 0 after
		// two steps, so destruction comes about 1 second later.
		yield return new WaitForSeconds (score/2f);
		while (true) {
			alfa -= speed;
			yield return new WaitForSeconds (speed);
			if(alfa <= 0) {
				break;
			}
		}
		if (this.gameObject != null) {
			Destroy (this.gameObject);
		}
	}

	public void SetData(int number , int hp_ ,int score_ ,int kira_per_){
		// With number 3 the base is 103, so Body gets 112, Face 113 and Tail1 105. This keeps each
		// target's parts grouped together in draw order.
		number = 100 + number;
		hp = hp_;
		hp_org = hp_;
		score = score_;
		kira_per = kira_per_;

		// An hp of 5 or more gives red at 1.2 scale, 2 to 4 gives blue-grey at 1.1, and 1 or less
		// gives white at normal size.
		if (hp >= 5) {
			Body.color = new Color (1,0,0,1);
			this.gameObject.transform.localScale = new Vector3(1.2f,1.2f,0);
		} else if(hp > 1 && hp < 5){
			Body.color = new Color (0.2f,0.3f,0.4f,1);
			this.gameObject.transform.localScale = new Vector3(1.1f,1.1f,0);
		} else {
			Body.color = new Color (1, 1, 1, 1);
			this.gameObject.transform.localScale = new Vector3(1f,1f,0);
		}
			
		Root.sortingOrder = oreder_root + number;

		Body.sortingOrder = (order_body + number) ;
		Face.sortingOrder = (order_face + number);
		Smile.sortingOrder = (order_smile + number);

		HandLeft.sortingOrder = (order_hand_left + number);
		HandRight.sortingOrder = (order_hand_right + number);
		LegLeft.sortingOrder = (order_leg_left + number);
		LegRight.sortingOrder = (order_leg_right + number);
		Tail3.sortingOrder = (order_tail_3 + number);
		Tail2.sortingOrder = (order_tail_2 + number);
		Tail1.sortingOrder = (order_tail_1 + number);

		StartCoroutine ("Escape");
		StartCoroutine ("Walking");
	}

	void OnMouseDown(){
		// hp can go below zero on extra taps, but the scored flag in DoDamage keeps the award to
		// one.
		hp--;
		FindObjectOfType<ChibiCharaAnimation> ().Attack ();
		StartCoroutine ("DoDamage");
		Debug.Log ("Touch");
	}

	public IEnumerator DoDamage(){
		var org_vec = this.gameObject.transform.localScale;
		this.gameObject.transform.localScale = new Vector3(org_vec.x * 1.2f,org_vec.y * 1.2f,0);
		yield return new WaitForSeconds (0.1f);
		this.gameObject.transform.localScale = new Vector3(org_vec.x,org_vec.y,0);
		// The score is awarded once, after the 0.1 second pulse, by the first tap that finds hp below 1.
		if (hp < 1 && !scored) {
			scored = true;
			FindObjectOfType<Game> ().AddScore (score ,false);
			if (this.gameObject != null) {
				// The integer Random.Range excludes the max, giving 1 to 99, so a kira_per of 99
				// or more always sparkles and 0 never does.
				var random = UnityEngine.Random.Range (1, 100);
				if (kira_per >= random) {
					FindObjectOfType<Kirakira> ().SetStar (this.gameObject.transform);
				} 
			}
		}
	}

}
