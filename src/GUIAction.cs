/*
 * Contract for a GUI element with an id, a name, a rectangle and a boolean Event call.
 */
using UnityEngine;

public interface GUIAction {
	int Id{
		get; set;
	}
	
	string Name{
		get; set;
	}
	
	Rect Rectangle{
		get; set;
	}
	
	bool Event();
}
