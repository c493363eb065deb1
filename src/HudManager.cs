/*
 * Each frame it opens and closes the radial item menu while the radial button is held, maps
 * item-slot buttons to item selection, and plays a sound on use presses. In OnGUI it applies the
 * skin, toggles the logo renderer and draws each enabled GUI in registration order. Any enabled
 * GUI that asks for a pause blocks these inputs. In LateUpdate, an unlocked cursor brings up the
 * main menu and pauses through GamePause. ChangeLevel hides the GUIs, shows a loading image and
 * loads the scene at frame end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
This is the central hub for all GUIS it manages enabling/disabling them, changing levels, and some input commands.
*/
public class HudManager : MonoBehaviour {
	//for radial menu
	public bool EnableItemMenu  ;
	public GUISkin  guiSkin ;
	/// <summary>
	/// Holds the GUIs found in Start, in draw order. It is null until Start runs, which
	/// IsMenuEnabledForPause allows for.
	/// </summary>
	private ArrayList  guis ;
	private ItemMenuGUI itemMenu ;
	private bool itemButtonReleased = true;
	public Renderer gameLogo ;
	private Vector2 currentMousePosition ;
	
	//for audio
	public AudioClip 	useButtonSound ;
	
	private static HudManager  instance = null;
	
	public GUISkin GuiSkin {
		get {
			return guiSkin;
		}
		set {
			guiSkin = value;
		}
	}

	// Property for HUdManager
	public static HudManager Instance {
		get {
			if (instance == null) {
				instance = (HudManager)FindObjectOfType(typeof(HudManager));
				if (!instance) {
					Debug.LogError("HUDManager could not find itself!!");
				}
			}
			return instance;
		}//END of get
	}//END of HudManager
	
	void Start ()   {
		EnableGameLogo (false);
       	// DisplayWarning only logs here. Without an item menu, Update skips all radial and
       	// item-slot handling.
       	itemMenu = GetComponent<ItemMenuGUI> ();
       	DisplayWarning (itemMenu, "itemMenu");
        
        guis = new ArrayList ();
        
        AddGUI (GetComponent<FullScreenBackgroundGUI> (), "FullScreenBackgroundGUI");
        AddGUI (GetComponent<MainMenuGUI> (), "MainMenuGUI");
        AddGUI (GetComponent<OptionsGUI> (), "OptionsGUI");
        AddGUI (GetComponent<ExitSplashGUI> (), "ExitSplashGUI");
        // Registration order is draw order in ShowGUIs. A missing component is logged and left
        // out.
        AddGUI (GetComponent<GameGUI> (), "GameGUI");
        AddGUI (GetComponent<DialogGUI> (), "DialogGUI");
        
        if (itemMenu) {
        	itemMenu.enabled = false;
        }
      }

	private void EnableGameLogo (bool enable)   {
 		if (gameLogo) {
			gameLogo.enabled = enable ;        
		}
	}

	private void AddGUI (IGameGUI gui, string text)   {
		MonoBehaviour mono = gui as MonoBehaviour;
        // Only components that exist are kept, so the loops over guis need no null checks.
        if (!DisplayWarning (mono, text)) {
        	guis.Add (gui);
		}
	}
	
	private bool DisplayWarning (MonoBehaviour mono, string text)   {
		if (!mono) {
       		Debug.LogWarning ("HudManager cant find " + text);
       		return true ;
		}
		return false;
	}
	
   public void OnApplicationQuit ()   {
      // Clears the cache so a later Instance lookup searches the scene again.
      instance = null;
   }

   public void Update ()   {
   	  if (itemMenu) {
   	  	// The menu opens only on the first held frame, while itemButtonReleased is still true. It
   	  	// closes on the frame after the button is first seen up, because the flag below is reset
   	  	// only after this check.
   	  	if (InputButton.Button (ButtonNames.RadialMenu) && !IsMenuEnabledForPause()) {
	     	if (itemButtonReleased) {
		        EnableItemMenu = true;
		        itemMenu.enabled = true;
		     }
		  } else if (EnableItemMenu && itemButtonReleased) {
		     itemMenu.finishItemMenu ();
		     itemMenu.enabled = false;
		     EnableItemMenu = false;
		  }
		
		  if (InputButton.Button (ButtonNames.RadialMenu)) {
		     itemButtonReleased = false;
		  } else if (!itemButtonReleased) {
		     itemButtonReleased = true;
		  }
		  SelectItemInputs ();
	   }	   
	   PlayUseButton();
   }
   
   public void LateUpdate ()   {
   	  EnableMainMenuAfterCursorIsLost();
   }
   
   private void EnableMainMenuAfterCursorIsLost ()   {
   	  // This runs every LateUpdate while the cursor is unlocked, so a pause is requested each
   	  // frame. GamePause only broadcasts when its state or time scale disagrees with the request.
   	  if (Screen.lockCursor == false) {
		  if (IsMenuEnabledForPause () == false) {
		  	  Debug.LogWarning ("had to enable gui because we lost cursor");
		  	  EnableMainMenu (); 
	   			PauseTheGame ();
		  } else   {
		  	  PauseTheGame();
		  }
   	  }
   }
   
   public void EnableMainMenu ()   { 	
	  MainMenuGUI mainGui = GetComponent<MainMenuGUI> ();
 	  if (mainGui) {
  			mainGui.EnableGUI = true ;
  	  }
   }
   
   private void PauseGameWhenCursorIsOutOfScreen ()   {
   	  Rect resolutionArea = new Rect (0, 0, Screen.width, Screen.height);
   	  if (!resolutionArea.Contains (currentMousePosition)) {
   	  	  Debug.LogWarning ("The cursor isnt in here anymore, pausing " + currentMousePosition + " vs " + resolutionArea );
   	  	  PauseTheGame ();
   	  } else {
   	  	  print ("cursor inside " + currentMousePosition + " vs " + resolutionArea);
   	  }
   }
   
   private void PauseTheGame ()   {
		GamePause gamePause = GamePause.Instance ;
		
		if (gamePause) {
	   			gamePause.SetPause (true);
   		}
   }
   
   private void PlayUseButton ()   {
   		if (useButtonSound && !IsMenuEnabledForPause ()  && InputButton.ButtonDown (ButtonNames.Use) ) {			
			AudioSource.PlayClipAtPoint (useButtonSound, transform.position);
		}
   }
      
   private void SelectItemInputs ()   {
	   if (!IsMenuEnabledForPause ()) {
		  // The first held slot button in this order wins: slot 01 is the compass, 02 the remote,
		  // 03 the grapple and 04 the karma bomb.
		  if (InputButton.Button (ButtonNames.SelectItemSlot01)) {
		  	  PlayerStatusManager.Instance.selectItem (SelectedItemType.Compass);     	
		  } else if (InputButton.Button (ButtonNames.SelectItemSlot02)) {
   	   		  PlayerStatusManager.Instance.selectItem (SelectedItemType.universalRemote);     	
		  } else if (InputButton.Button (ButtonNames.SelectItemSlot03)) {
		  	  PlayerStatusManager.Instance.selectItem (SelectedItemType.freeFormGrapple);     	
		  } else if (InputButton.Button (ButtonNames.SelectItemSlot04)) {
		  	  PlayerStatusManager.Instance.selectItem (SelectedItemType.karmaBomb);     	
		  }
	   }
   }
   
   public void OnGUI ()   {
		
		if (GuiSkin) {	
   		GUI.skin = GuiSkin ;
   		}
   		
   		currentMousePosition = CalculateCurrentMousePosition ();
   		
   		ShowGameLogoOnPause();
   		ShowGUIs ();
   }
   
   private Vector2 CalculateCurrentMousePosition ()   {
   		float x , y;
   		x = Input.mousePosition.x;
		// Input.mousePosition starts at the bottom-left while GUI space starts at the top-left, so
		// y is flipped before converting into GUI space.
		y = Screen.height - Input.mousePosition.y;
		Vector2 mousePos = new Vector2 (x,y);
		
		return GUIUtility.ScreenToGUIPoint (mousePos);
   }
   
   private void ShowGameLogoOnPause ()  {
		// The logo renderer is shown exactly while some enabled GUI requests a pause.
		bool showLogo = IsMenuEnabledForPause();
		EnableGameLogo (showLogo);
   }
   
   private void ShowGUIs ()   {   	
		foreach (IGameGUI gui in guis) {
			
			if (gui.EnableGUI) {
				gui.ShowGUI ();
			}
		}
   }
   
   /// <summary>
   /// Returns true at the first enabled GUI whose PauseWhenEnabled is true.
   /// </summary>
   public bool IsMenuEnabledForPause ()   {
		if (guis != null) {
			foreach (IGameGUI gui in guis) {
				if (gui.EnableGUI && gui.PauseWhenEnabled ()) {
					return true ;	
				}
			}
		}
		return false ;
   }
   
   public void ChangeLevel (Texture2D loadingScreen, string levelName)   {
   	   StartCoroutine (ChangeLevelTo (loadingScreen, levelName));
   }

   private void EnableAllGUIs (bool enable)   {
   	  foreach (IGameGUI gui in guis) {
   	  	gui.EnableGUI = enable;
   	  } 
   }
      
   IEnumerator ChangeLevelTo (Texture2D loadingScreen, string levelName) {
   		// Every GUI is hidden first, then only the background is re-enabled with the loading image
   		// at full opacity.
   		EnableAllGUIs (false);
      FullScreenBackgroundGUI fsbg = GetComponent<FullScreenBackgroundGUI> (); 
      if(fsbg) {
		  	fsbg.fullScreenImage = loadingScreen;
		  	fsbg.FullScreenAlpha = 1;
		  	fsbg.EnableGUI = true;
		}
		
		// The time scale is restored to 1 so that a load started from a paused menu doesn't leave
		// the new scene frozen.
		Time.timeScale = 1;
		Screen.lockCursor=true;
		//waits until end of current frame (should help prevent rogue scripts that don't exit)
      yield return new WaitForEndOfFrame ();
       Application.LoadLevel (levelName);
   }
}///END OF Class
