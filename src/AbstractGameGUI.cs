/*
 * Base component for full-screen menus that, each frame while enabled, checks the two menu buttons
 * and otherwise hands control to the subclass's UpdateEnabledGUI. The wasEnabled flag records the
 * state seen on the previous Update, so GuiGotEnabled (which calls ResetGUI) runs once on the
 * first enabled frame and GuiGotDisabled runs once after disabling. ShowGUI is the drawing entry
 * point: it scales the immediate-mode GUI matrix so subclasses lay out CreateGUI in fixed native
 * units, then calls the before and after hooks around it.
 */
using UnityEngine;

[AddComponentMenu("ESE Interface/Main Menu GUI")]
public abstract class AbstractGameGUI : MonoBehaviour, IGameGUI
{
	public bool enableGUI = false;
	/// <summary>
	/// Holds the EnableGUI value seen on the last Update, so enable and disable edges are detected
	/// only once each.
	/// </summary>
	private bool wasEnabled = false;
	/// <summary>
	/// Layout units that CreateGUI draws in; only the vertical value sets the scale factor.
	/// </summary>
	protected float nativeVerticalResolution= 1200;
	protected float nativeHorizontalResolution = 1900;

	public bool EnableGUI
	{
		get
		{
			return enableGUI;
		}
		set
		{
			enableGUI = value;
		}
	}
	
	public void Update()
	{
		if(EnableGUI)
		{
			// On the first enabled frame, the reset runs before any input is read.
			if(!wasEnabled)
			{
				GuiGotEnabled();
			}
			bool menuIsPressed = InputButton.ButtonDown(ButtonNames.Menu);
			bool menuGamePadIsPressed = InputButton.ButtonDown(ButtonNames.MenuGamePad);
			// The keyboard menu button wins over the gamepad one, and a frame with either press
			// skips UpdateEnabledGUI.
			if( menuIsPressed )
			{
				OnMenuPressed();
			} else if( menuGamePadIsPressed )
			{
				OnMenuGamePadPressed();
			} else
			{
				UpdateEnabledGUI();
			}
		} else
		{
			if( wasEnabled)
			{
				GuiGotDisabled();
			}
		}
	}
	
	protected virtual void GuiGotEnabled()
	{
		wasEnabled = true;
		ResetGUI();
	}
	
	protected virtual void GuiGotDisabled()
	{
		wasEnabled = false;
	}

	public abstract void OnMenuPressed();
	public abstract void ResetGUI();
	public abstract bool PauseWhenEnabled();
	protected abstract void UpdateEnabledGUI();

	public void ShowGUI()
	{
		BeforeGUICreated();
		
		Vector3 scalingOffset = Vector3.zero;
		// Both axes use the height ratio, so proportions keep: a 600-pixel-high screen gives 600 /
		// 1200 = 0.5.
		Vector3 scaleFactor = new Vector3(Screen.height / this.nativeVerticalResolution, Screen.height / this.nativeVerticalResolution, 1f);
		GUI.matrix = Matrix4x4.TRS(scalingOffset, Quaternion.identity, scaleFactor);
		// For a 1000 by 600 screen this gives 1900 / 600 * 1000 ≈ 3166.7 layout units of width.
		float tweakedWidth = this.nativeHorizontalResolution/Screen.height*Screen.width;
		Rect groupRect = new Rect(0f,0f, tweakedWidth, this.nativeVerticalResolution);

		GUI.BeginGroup(groupRect);
		{
			CreateGUI();
			AfterGUICreated();
		}
		GUI.EndGroup();
	}

	protected abstract void CreateGUI();
	
	public void SelectControl(int id)
	{
		// Stores the id as text, e.g. 5 becomes "5", the same form AbstractMenuGUI.AddGUIControl
		// puts in a control's tooltip.
		GUI.tooltip = "" + id;
	}
	
	/// <summary>
	/// By default the gamepad menu button acts exactly like the keyboard one.
	/// </summary>
	public virtual void OnMenuGamePadPressed()
	{
		OnMenuPressed();
	}
	
	protected virtual void BeforeGUICreated()
	{}
	
	protected virtual void AfterGUICreated()
	{}
}
