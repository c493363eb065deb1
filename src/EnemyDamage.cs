using UnityEngine;
using System.Collections;


[AddComponentMenu("ESE Player/Enemy Damage")]
public class EnemyDamage : CharacterDamage
{
	private EnemyBehaviour behaviour;
	public int health = 100;
	public GameObject deathTrigger;


	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
		behaviour = GetComponent<EnemyBehaviour>();
	}

	
	/// <summary>
	/// Every hit starts the GotHit pause, even the killing one, and is always reported as applied.
	/// </summary>
	protected override bool RemoveHealth(int damage)
	{
		// A later hit starts the pause over, so an earlier hit's wait does not cut it short.
		StopCoroutine("GotHit");
		StartCoroutine("GotHit");
		health -= damage;

		if(health <= 0)
		{
			// Die is reached by message, so other components on the object can react too.
			SendMessage("Die");
		}		

		return true;
	}
	
	
	private IEnumerator GotHit()
	{
		behaviour.State = EnemyState.GotHit;



		// The enemy stays in GotHit for five seconds before following again.
		yield return new WaitForSeconds(5.0f);

		behaviour.State = EnemyState.Following;

	}

	public void Die()
	{
		// OnDisable is sent by hand before the object is destroyed.
		SendMessage ("OnDisable");
		if(deathTrigger)
		{
			deathTrigger.SendMessage("DoActivateTrigger");
		}

		GameObject.Destroy(this.gameObject);

	}
}
