/*
 * Component whose Update does nothing.
 */
using UnityEngine;

public class GrapplingPoint : MonoBehaviour {
	public void Update () {
	
	}
}
