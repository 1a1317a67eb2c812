/*
 * Moves a Rigidbody2D character toward a destination each frame, easing its velocity and latching
 * an arrived flag; SetDestination turns it to face the target, clamps the target to the
 * FieldSetting bounds and clears that flag. A second mode, SetDamageDestination once and then
 * DamageMove every frame, sends the object spinning toward a random point above the field and
 * destroys it once it leaves the ±5 local square. The Rigidbody is fetched in Start, so the
 * movement methods need Start to have run.
 */
using UnityEngine;

public class CharacterMove : MonoBehaviour {
	/// <summary>
	/// Within 0.6 units of the target the character counts as arrived.
	/// </summary>
	private const float StoppingDistance = 0.6f;


	private bool _isArrived;
	public bool IsArrived
	{
		get
		{
			return _isArrived;
		}
	}



	private Vector2 Destination;

	//必要なコンポーネント列挙
	private Rigidbody2D Rigidbody;

	[SerializeField]
	private float WalkSpeed = 6.0f;

	private Vector2 Velocity = Vector2.zero;

	private bool _isFront = true;

	public bool IsFront
	{
		get
		{
			return _isFront;
		}
	}

	private enum Direction
	{
		Left,
		Right
	}

	private Direction CurrentDirection = Direction.Right;
	

	
    private Vector2 DamageDestination = Vector2.zero;

	// Use this for initialization
	void Start () {
		Destination = (Vector2)transform.position;

		Rigidbody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		Vector2 dest = Destination;
		Vector2 nowPos = (Vector2)transform.position;
		Vector2 vect = (dest - nowPos).normalized;

		float dist = Vector2.Distance(nowPos, dest); 

		Vector2 lastVelocity = Velocity;
		// Once set, the arrived flag stays true until SetDestination clears it.
		if (IsArrived || dist < StoppingDistance)
		{
			_isArrived = true;
		}

		if (IsArrived == true)
		{
			Velocity = Vector2.zero;
		}
		else
		{
			Velocity = vect * WalkSpeed;
			
		}


		// Velocity eases toward the target at rate min(deltaTime*5, 1); at 60 fps that closes
		// about 0.083 of the gap per frame, so starting and stopping are gradual.
		Velocity = Vector2.Lerp(lastVelocity, Velocity, Mathf.Min(Time.deltaTime * 5.0f, 1.0f));

		Rigidbody.velocity = Velocity;

		//到着してるかどうかのフラグ
		if (Rigidbody.velocity.magnitude < 0.1f)
		{

			_isArrived = true;
		}
		
	}



	public void SetDestination(Vector2 destination)
	{
		

		SetDirection(destination);



		destination.x = Mathf.Clamp(destination.x, SingletonMonoBehaviour<FieldSetting>.Instance.MinX, SingletonMonoBehaviour<FieldSetting>.Instance.MaxX);
		destination.y = Mathf.Clamp(destination.y, SingletonMonoBehaviour<FieldSetting>.Instance.MinY, SingletonMonoBehaviour<FieldSetting>.Instance.MaxY);

		_isArrived = false;
		Destination = destination;
	}

	public void SetDirection(Vector2 direction)
	{
		Vector2 nowPos = (Vector2)transform.position;

		// 左向いてって
		if (direction.x < nowPos.x)
		{
			if (CurrentDirection != Direction.Left)
			{
				CurrentDirection = Direction.Left;
				// Facing is flipped by negating localScale.x only when the direction actually
				// changes, so repeated calls do not toggle it; an equal x keeps the current
				// facing.
				transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y);
			}
		}

		if (direction.x > nowPos.x)
		{
			if (CurrentDirection != Direction.Right)
			{
				CurrentDirection = Direction.Right;
				transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y);
			}
		}

		// Moving up shows the back and moving down the front; an equal y leaves IsFront unchanged.
		if (direction.y > nowPos.y)
		{
			_isFront = false;
		}

		if (direction.y < nowPos.y)
		{
			_isFront = true;
		}
	}

	public void StopMove()
	{
		// The arrived flag is not cleared here; the next Update sees distance 0 and marks arrival.
		Destination = (Vector2)transform.position;
	}

	public void SetDamageDestination()
	{
        float randX = Random.Range(-6.0f, 6.0f);
        DamageDestination = new Vector2(randX, 6.0f);
    }

    public void DamageMove()
    {
        Vector2 nowPos = (Vector2)transform.position;

        Vector2 vect = (DamageDestination - nowPos).normalized;

        Velocity = vect * WalkSpeed;

        Rigidbody.velocity = Velocity;
        transform.Rotate(0.0f, 0.0f, 4.0f);
        if (transform.localPosition.y < -5.0f)
        {
            Destroy(gameObject);
        }
        if (transform.localPosition.y > 5.0f)
        {
            Destroy(gameObject);
        }
        if (transform.localPosition.x < -5.0f)
        {
            Destroy(gameObject);
        }
        if (transform.localPosition.x > 5.0f)
        {
            Destroy(gameObject);
        }

    }
}
