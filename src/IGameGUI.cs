/*
 * Contract for a GUI that can be enabled, shown, reset and asked whether to pause.
 */
using UnityEngine;

public interface IGameGUI {
	
	bool EnableGUI {
		get; set;
	}
	
	bool PauseWhenEnabled();
	
	void ShowGUI();
	
	void ResetGUI();

}
