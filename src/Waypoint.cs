using UnityEngine;

[AddComponentMenu("ESE Character/Character Direction")]
public class Waypoint : MonoBehaviour {
	
	// linke alle Wpts ein!
	public GameObject[] wptList;
	public bool returnRandomWpt = true;

	// Returns next waypoint to get
	public GameObject getNextWpt()
	{
		if(returnRandomWpt)
		{
			// An int Random.Range excludes the max, so every index from 0 to Length-1 can come up;
			// an empty list throws.
			return wptList[Random.Range(0, wptList.Length)];
		}
		return wptList[0];
	}
	
	// Make distance of wpt visible
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.magenta;
		// The 5-unit sphere is drawn for the editor only and sets no range in code.
		Gizmos.DrawWireSphere (transform.position, 5.0f);
		
		Gizmos.color = Color.yellow;
		
		if(wptList.Length > 0)
		{
			foreach(GameObject wpt in wptList)
			{
				Gizmos.DrawLine (transform.position, wpt.transform.position);
			}
		}
	}
}
