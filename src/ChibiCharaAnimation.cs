using UnityEngine;

/// <summary>
/// Plays the attack animation on this object's Animator. IsAttacked is set once an attack ends and
/// is cleared when a new attack starts.
/// </summary>
public class ChibiCharaAnimation : MonoBehaviour {

	private Animator BodyAnimator;

	[SerializeField]
	private Rigidbody2D Rigidbody;

	[SerializeField]
	private ChibiCharaStatus Status;

	[SerializeField]
	private CharacterMove Move;


	private bool _isAttacked;
	public bool IsAttacked
	{
		get
		{
			return _isAttacked;
		}
	}


	// Use this for initialization
	void Start () {
		BodyAnimator = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void Attack()
	{
		_isAttacked = false;
		BodyAnimator.SetBool("IsAttacking", true);
	}

	/// <summary>
	/// Clears the attack animation flag and records that an attack has finished.
	/// </summary>
	public void EndAttack()
	{
		BodyAnimator.SetBool("IsAttacking", false);

		_isAttacked = true;
	}
}
