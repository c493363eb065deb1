/*
 * Contract for a transition exposing factor and time values and a stop call.
 */
using UnityEngine;

public interface ITransition {
	
	float Factor{
		get; set;
	}
	
	float Time{
		get; set;
	}
	
	void StopTransition();
}
