using UnityEngine;

/// <summary>
/// Exit game button.
/// </summary>
public class ExitGameButton : AbstractButton {
	public ExitGameButton(int id) : base(id, "Exit Game") { }
	
	public override void EventFired () {
		// Application.Quit has no effect in the editor.
		Application.Quit();
	}
}
