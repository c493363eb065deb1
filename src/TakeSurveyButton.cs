using UnityEngine;

[AddComponentMenu("ESE Buttons/Take Survey")]
public class TakeSurveyButton : OpenURLButton  {
	
	/// <summary>
	/// The id must be given because the GUI relies on it to update.
	/// </summary>
	public TakeSurveyButton (int id) :
	base(id, "Take Survey", "http://www.surveygizmo.com/s3/000000/Prototype-Feedback") {
		//If there is no id, the GUI won't update properly.
	}
	
	public override void EventFired ()
	{
		base.EventFired ();
		// The base call runs first to open the survey, then the game quits.
		Application.Quit();
	}
}
