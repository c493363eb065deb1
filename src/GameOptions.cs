/*
 * Holds player settings. Axis inversion and axis speeds persist through PlayerPrefs, while the
 * beard flag and the controller flags live only in memory for the current session. Other code
 * reaches one shared scene object through the lazily cached Instance. On Start it scans the
 * joystick names once to record which kinds of controller are present. Booleans are stored as the
 * integers 1 and 0.
 */
using UnityEngine;

[AddComponentMenu("ESE Interface/Options GUI")]
public class GameOptions : MonoBehaviour
{
	private string invertHorizontalAxis = "invertHorizontalAxis";
	private bool defaultInvertHorizontalAxis = false;
	private string invertVerticalAxis = "invertVerticalAxis";
	private bool defaultInvertVerticalAxis = false;
	
	/// <summary>
	/// Inspector-editable fallback speed, returned whenever no saved value exists yet.
	/// </summary>
	public float defaultHorizontalAxisSpeed = 1f;
	private string horizontalAxisSpeed = "horizontalAxisSpeed";
	public float defaultVerticalAxisSpeed = 1f;
	private string verticalAxisSpeed = "verticalAxisSpeed";
	
	/// <summary>
	/// Not saved to PlayerPrefs, so it starts false on every launch.
	/// </summary>
	private bool showBeard = false;
	
	private bool xboxControllerConnected;
	private bool playStationControllerConnected;
	
	private bool joysticConnected;
	public bool InvertHorizontalAxis
	{
		// An absent key yields the default, and any stored value other than 1 reads as false.
		get{return GetBool(invertHorizontalAxis, defaultInvertHorizontalAxis);}
		set{SetBool(invertHorizontalAxis, value);}
	}
	
	public bool InvertVerticalAxis
	{
		get{return GetBool(invertVerticalAxis, defaultInvertVerticalAxis);}
		set{SetBool(invertVerticalAxis, value);}
	}

	public float  HorizontalAxisSpeed
	{
		// PlayerPrefs falls back to the default only when the key is absent, so a saved 0 stays 0.
		get{return PlayerPrefs.GetFloat(horizontalAxisSpeed, defaultHorizontalAxisSpeed);}
		set{PlayerPrefs.SetFloat(horizontalAxisSpeed, value);}
	}

	public float VerticalAxisSpeed
	{
		get{return PlayerPrefs.GetFloat(verticalAxisSpeed, defaultVerticalAxisSpeed);}
		set{PlayerPrefs.SetFloat(verticalAxisSpeed, value);}
	}
	
	public bool ShowBeard
	{
		get{return showBeard;}
		set{showBeard = value;}
	}
	
	public bool XboxControllerConnected
	{
		get{return xboxControllerConnected;}
		set{xboxControllerConnected = value;}
	}
	
	public bool PlayStationControllerConnected
	{
		get{return playStationControllerConnected;}
		set{playStationControllerConnected = value;}
	}
	
	public bool JoysticConnected
	{
		get{return joysticConnected;}
		set{joysticConnected = value;}
	}
	
	private static GameOptions instance;
	public static GameOptions Instance
	{
		get
		{
			// The object is found once and cached. When no GameOptions exists, an error is logged,
			// null is returned, and the search is tried again on the next access.
			if (instance == null)
			{
				instance = (GameOptions)FindObjectOfType(typeof(GameOptions));
				if (!instance)
					Debug.LogError("GameOptions could not find itself!!");
			}
			return instance;	
		}
	}
	
	public void Start()
	{
		FindConnectedJoystics();
	}
	
	private void FindConnectedJoystics()
	{
		int numJoystics = Input.GetJoystickNames().Length;
		// Any joystick at all sets this flag, but IsValidJoysticConnected counts only Xbox or
		// PlayStation names.
		JoysticConnected = (numJoystics > 0);
		print("Number of connected joysticks: " + numJoystics);
		for (int i=0; i<numJoystics; i++)
		{
			// Names are lowercased so matching ignores case, and "XBOX" and "Xbox" both match.
			// These flags are only ever set here, never cleared.
			string joysticName = Input.GetJoystickNames()[i].ToLower();
			print("Name of joystick #" + i + ": " + joysticName);
			if(joysticName.Contains("xbox"))
			{
				XboxControllerConnected = true;
			}
			else if(joysticName.Contains("playstation"))
			{
				PlayStationControllerConnected = true;
			}
		}
	}
	
	public bool IsValidJoysticConnected()
	{
		return (XboxControllerConnected || PlayStationControllerConnected);
	}
	
	private float GetFloat(string key, float defaultValue)
	{
		float  result = PlayerPrefs.GetFloat(key);
		// A stored 0 cannot be told apart from a missing key here, so it is also replaced by
		// defaultValue.
		if (result == 0)
		{
			result = defaultValue;
		}
		return result;
	}
	
	private void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key , value ? 1 : 0);
	}
	
	private bool GetBool(string key, bool defaultValue)
	{
		int result = PlayerPrefs.GetInt(key, defaultValue ? 1 : 0);
		return (result == 1);
	}
}
