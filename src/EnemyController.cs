/*
 * Runs an enemy's wander-or-damaged state machine. Start registers the enemy with EnemyManager and
 * enlarges master ids "2" and "3" by 1.2 and 1.4 times, so EnemyData must be set before Start, as
 * EnemyGenerator does. Walking wanders around the spawn position; the first trigger contact
 * unregisters the enemy, reports its data to MiniGameSceneController for scoring and switches to
 * Damage, where CharacterMove.DamageMove flings it away until it destroys itself.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

	private enum State
	{
		Walking,
		Damage
	}

	private CharacterMove Move;
	private Animator EnemyAnimator;

	[SerializeField]
	private float WaitBaseTime = 2.0f;

	[SerializeField]
	private float WalkRange = 5.0f;


	private float WaitTime;
	private Vector2 BasePosition;
	private State state;
	private State nextState;

	public TMiniGameEnemyMaster EnemyData { get; set; }

	private const float RayCastMaxDistance = 100.0f;

	// Use this for initialization
	void Start () {
		SingletonMonoBehaviour<EnemyManager>.Instance.AddEnemy(this);

		if (EnemyData.mini_game_enemy_master_id.Equals("2"))
		{
			transform.localScale = new Vector3(transform.localScale.x*1.2f, transform.localScale.y*1.2f);
		}

		if (EnemyData.mini_game_enemy_master_id.Equals("3"))
		{
			transform.localScale = new Vector3(transform.localScale.x*1.4f, transform.localScale.y*1.4f);
		}

		Move = GetComponent<CharacterMove>();

		BasePosition = (Vector2)transform.position;
		WaitTime = WaitBaseTime;
		EnemyAnimator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		switch(state)
		{
			case State.Walking:
				Walking();
				break;
			case State.Damage:
				Damage();
				break;

		}

		// State changes requested in a handler or in the trigger take effect here, and DamageStart
		// runs once on entering Damage.
		if (state != nextState) 
		{
			state = nextState;

			
			switch(state)
			{
				case State.Walking:
					WalkStart();
					break;
				case State.Damage:
					DamageStart();
					break;
				
			}
		}

	}

	private void ChangeState(State nextState)
	{
		this.nextState = nextState;
	}


	#region "Walk Control"
	private void WalkStart()
	{

	}

	// Damageモーション開始
	private void DamageStart()
	{
        EnemyAnimator.SetBool("IsDamage", true);
        // Picks the fly-off target once; Damage then steers toward it every frame.
        Move.SetDamageDestination();
    }

	// 通常動作
	private void Walking()
	{
		if (WaitTime > 0)
		{
			WaitTime -= Time.deltaTime;
			// After the wait runs out the enemy heads to a random point within WalkRange of its
			// spawn, and once it arrives a new wait between WaitBaseTime and twice it begins.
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

	private void OnTriggerEnter2D(Collider2D collider)
	{
		// A hit counts once: the enemy leaves the count, scores, and flies off in the Damage state.
		if (nextState == State.Damage)
		{
			return;
		}
		ChangeState(State.Damage);
		SingletonMonoBehaviour<EnemyManager>.Instance.RemoveEnemy(this);
		SingletonMonoBehaviour<MiniGameSceneController>.Instance.DamageEnemy(EnemyData);
	}
	#endregion



	// Damage と Deleteの切り替え
	private void Damage()
	{
        Move.DamageMove();
    }
}
