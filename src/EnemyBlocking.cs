using UnityEngine;

/// <summary>
/// Sends DidBlock to this object every frame while the enemy is blocking.
/// </summary>
[AddComponentMenu("ESE Enemy/Enemy Blocking")]
public class EnemyBlocking : MonoBehaviour {

	EnemyBehaviour behave;
	// Use this for initialization
	public void Start () {
		behave = GetComponent<EnemyBehaviour>();
	}
	
	// Update is called once per frame
	public void Update () {
		if(behave.State == EnemyState.Blocking)
		{
			SendMessage("DidBlock");
		}
	}
	
}
