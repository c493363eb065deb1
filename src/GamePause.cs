using UnityEngine;

/**
GamePause forces "OnDidPause..." method call all GameObject in the current scene.
Usefull for stopping any input controler that intercept GetButton.
*/
public class GamePause : MonoBehaviour
{
	private static GamePause instance = null;
	
	// if the game is currently paused
	private static bool paused = false ;
	
	// Property for the paused state
	public static bool Paused {
		set {
			paused = value;
		}
		
		get {
			return paused ;
		}
	}
	
	// Property for GamePause
	public static GamePause Instance {
		get {
			if (instance == null) {
				instance = (GamePause)FindObjectOfType(typeof(GamePause));
				if (!instance) {
					Debug.LogError("GamePause could not find itself!!");
				}
			}
			return instance;
		}// END of get
	}// END of Instance
	
	// Update is called once per frame
	public void Update ()
	{
	}
	
	public void SetPause(bool pause)
	{
		// Pause messages are sent when the requested state differs from the stored one, or when
		// the time scale does not match a paused game.
		if(Paused != pause || IsPauseOppositeOfTimeScale( pause ))
		{
			Object[] objects = FindObjectsOfType(typeof(GameObject));
			foreach (GameObject go in objects)
			{
				// Every GameObject gets DidPause, including this one, which is how Paused and
				// Time.timeScale change.
				go.SendMessage("DidPause", pause, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	private bool IsPauseOppositeOfTimeScale (bool pause)
	{
		bool timeIsZero = Time.timeScale == 0;
		if (pause && timeIsZero == false) {
			return true ;
		}
		
		if (pause == false) {
			if (timeIsZero){
				return true ;
			}
		}
		return false ;
	}
	
	public void OnApplicationQuit ()
	{
		// Brings the time scale back to normal so the game does not stay frozen after it quits.
		Time.timeScale = 1.0f ;
	}
	
	public void DidPause(bool pause)
	{
		Paused = pause ;
		if(pause)
		{
			// A time scale of zero stops time-based updates while paused.
			Time.timeScale= 0;
		}
		else
		{
			Time.timeScale = 1;		
		}
	} // END of DidPause
	
	public bool IsPaused ()
	{
		return Paused;
	}
}// Enf of Class
