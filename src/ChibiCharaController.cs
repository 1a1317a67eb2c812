/*
 * Drives a player character through a walking and attacking state machine. Walking wanders to
 * random points around the spawn position and moves to clicked points hit on the Field layer. Any
 * trigger contact switches to attacking, which plays the attack animation, stops movement and
 * returns to walking once ChibiCharaAnimation reports the attack finished. Requests made through
 * ChangeState take effect at the end of Update, where the new state's start method runs.
 */
using UnityEngine;

public class ChibiCharaController : MonoBehaviour {

	private enum State
	{
		Walking,
		Attacking
	}

	[SerializeField]
	private float WaitBaseTime = 2.0f;

	[SerializeField]
	private float WalkRange = 5.0f;


	private ChibiCharaStatus Status;

	[SerializeField]
	private ChibiCharaAnimation CharaAnimation;

	private CharacterMove Move;
	private float WaitTime;
	private Vector2 BasePosition;
	private State CurrentState;
	private State NextState;

	private const float RAY_CAST_MAX_DISTANCE = 100.0f;


	// Use this for initialization
	void Start () {
		Status = GetComponent<ChibiCharaStatus>();
		Move = GetComponent<CharacterMove>();

		BasePosition = (Vector2)transform.position;
		WaitTime = WaitBaseTime;
	}
	
	// Update is called once per frame
	void Update () {
		


		switch(CurrentState)
		{
			case State.Walking:
				Walking();
				break;
			case State.Attacking:
				Attacking();
				break;

		}

		// Both fields default to Walking, so WalkStart never runs for the initial state; a change
		// requested by this frame's handler is applied, and its start method run, right here.
		if (CurrentState != NextState) 
		{
			CurrentState = NextState;

			
			switch(CurrentState)
			{
				case State.Walking:
					WalkStart();
					break;
				case State.Attacking:
					AttackStart();
					break;
				
			}
		}

	}

	private void ChangeState(State nextState)
	{
		NextState = nextState;
	}


	#region "Walk Control"
	private void WalkStart()
	{
		StateStartCommon();
	}

	private void Walking()
	{
		if (SingletonMonoBehaviour<InputManager>.Instance.Clicked())
		{
			
			Ray ray = Camera.main.ScreenPointToRay(SingletonMonoBehaviour<InputManager>.Instance.GetCursorPosition());
			RaycastHit2D hit2d = Physics2D.Raycast(ray.origin, ray.direction, RAY_CAST_MAX_DISTANCE, 1 << LayerMask.NameToLayer("Field"));

			if( hit2d.collider != null)
			{
				// A click postpones the next random wander to twice the base wait after the click.
				WaitTime = WaitBaseTime * 2.0f;

				if (hit2d.collider.name.Equals("Field"))
				{
					GetComponent<CharacterMove>().SetDestination(hit2d.point);
				}

				if (hit2d.collider.gameObject.layer == LayerMask.NameToLayer("Enemy"))
				{
					GetComponent<CharacterMove>().SetDestination(hit2d.point);
				}
			}
		}

		if (WaitTime > 0)
		{
			WaitTime -= Time.deltaTime;
			// When the countdown crosses zero the target is a random point within WalkRange of the
			// spawn position; with WalkRange 5 it lies up to 5 units away.
			if ( WaitTime <= 0f)
			{
				// ランダムな目的地を作る
				Vector2 randomCircle = Random.insideUnitCircle;
				randomCircle = randomCircle * WalkRange;
				Vector2 destination = BasePosition + randomCircle;
				GetComponent<CharacterMove>().SetDestination(destination);

			}
		}
		else if (Move.IsArrived)
		{
			// 移動が終わっていたら、待ち時間をセットする
			WaitTime = Random.Range(WaitBaseTime, WaitBaseTime * 2.0f);
		}
	}


	


	public void CollideEnemy()
	{
		ChangeState(State.Attacking);
	}

	private void AttackStart()
	{
		StateStartCommon();
		Status.IsAttacking = true;
		CharaAnimation.Attack();

		Move.StopMove();
	}

	private void Attacking()
	{
		if (CharaAnimation.IsAttacked)
		{
			ChangeState(State.Walking);
		}
		// Rewritten every frame, so walking resumes with a fresh pause between WaitBaseTime and
		// twice it.
		WaitTime = Random.Range(WaitBaseTime, WaitBaseTime * 2.0f);
	}
	#endregion



	private void StateStartCommon()
	{
		Status.IsAttacking = false;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		CollideEnemy();
	}

	

}
