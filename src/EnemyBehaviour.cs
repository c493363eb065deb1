/*
 * Drives an enemy's state machine toward a target, found by tag when none is assigned. Start
 * enters Spawning, sends DidSpawn and after spawnLength seconds switches to Seeking. Each unfrozen
 * Update recomputes the offset to the target, which EnemyDirection reads, and unless the enemy is
 * busy picks Seeking, Following, Attacking or Blocking from the distance. Other components also
 * set State, such as EnemyAttack returning it to Following after an attack.
 */
using UnityEngine;
using System.Collections;


public class EnemyBehaviour : MonoBehaviour
{
	public string targetTag = "Player";
	public GameObject target;
	/// <summary>
	/// Vector from this enemy to the target, refreshed each unfrozen Update before the busy check.
	/// </summary>
	public Vector3 distanceFromTarget;
	public float spawnLength;
	private float distanceToTarget;
    private CharacterState charState;


	public EnemyState state;
	private CharacterMoving targetMoving;

	// Enemy Behaviour
	public float distanceBeforeAggro = 20.0f;
	public float distanceBeforeAttack = 10.0f;

	// blocking
	public float minBlockLength = 0.5f;
	public float maxBlockLength = 3.0f;

	public GameObject Target {
		get{ return target; }
		set{ target = value; }
	}
	
	public EnemyState State {
		get{ return state; }
		set{ state = value; }
	}
	
	public CharacterMoving TargetMoving {
		get{ return targetMoving; }
		set{ targetMoving = value; }
	}
	
	
	
	
	// Use this for initialization
	public void Start ()
	{

        charState = GetComponent<CharacterState>();

		if (!Target)
			Target = GameObject.FindGameObjectWithTag(targetTag);

		targetMoving = target.GetComponent<CharacterMoving>();

		State = EnemyState.Spawning;
		StartCoroutine( Spawn());
	}


	public IEnumerator Spawn(){
		SendMessage ("DidSpawn", spawnLength);
		yield return new WaitForSeconds(spawnLength);
		State = EnemyState.Seeking;
	}

	private bool IsEnemyBusy()
	{
		if (State == EnemyState.Spawning || 
		    State == EnemyState.GotHit ||
		    State == EnemyState.Attacking ||
		    State == EnemyState.Blocking)
        { 
			return true; 
		}
		else
			return false;
	}
	
	// Update is called once per frame
	public void Update ()
	{

        if (!charState.Freezing)
        {

            // When an attack starts while a block is on, the block is dropped and the attack wins.
            if (charState.Attacking == true && charState.Blocking == true)
            {
                charState.Blocking = false;
                State = EnemyState.Attacking;
            }


            distanceFromTarget = target.transform.position - transform.position;
            distanceToTarget = distanceFromTarget.magnitude;

            if (IsEnemyBusy())
                return;

            if (distanceToTarget > distanceBeforeAttack && State != EnemyState.Spawning)
            {
                State = EnemyState.Following;
            }

            if (State == EnemyState.Spawning ||
                State == EnemyState.GotHit ||
                State == EnemyState.Attacking ||
                State == EnemyState.Blocking)
                return;

            // With the defaults, over 20 units means Seeking, 10 to 20 Following, and under 10 a
            // choice between attacking and blocking.
            if (distanceToTarget > distanceBeforeAggro)
                State = EnemyState.Seeking;

            if (State == EnemyState.Seeking &&
                distanceToTarget < distanceBeforeAggro)
                State = EnemyState.Following;

            if (State == EnemyState.Following && distanceToTarget < distanceBeforeAttack)
            {
                // Integer Random.Range excludes the upper bound, giving 0 to 8: 5 to 8 (4 of 9)
                // attack, 0 to 4 (5 of 9) block.
                if (Random.Range(0, 9) >= 5)
                {
                    if (charState.Blocking == false)
                    {
                        State = EnemyState.Attacking;

                    }
                }
                else
                {
                    if (charState.Attacking == false)
                    {
                        StartCoroutine(Block());
                    }
                }

            }

        }

    }
	
	/// <summary>
	/// Holds Blocking for a random 0.5 to 3 seconds by default, during which Update returns early
	/// as busy, then resumes Following.
	/// </summary>
	private IEnumerator Block()
	{
		State = EnemyState.Blocking;
        charState.Blocking = true;

		yield return new WaitForSeconds(Random.Range(minBlockLength, maxBlockLength));

        charState.Blocking = false;

		State = EnemyState.Following;
		
	}
	
	
}
