using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("ESE Interface/Main Menu GUI")]
public abstract class AbstractMenuGUI : AbstractGameGUI
{
	protected float defaultButtonWidth = 512f;
	protected float defaultButtonHeight = 128f;
	protected float defaultLabelHeight = 64f;
	protected float defaultButtonGap = 30f;
	protected float defaultButtonPaddingX = 64f;
	protected float defaultButtonPaddingY = 416f;
	
	private Vector2 currentMousePosition;
	private bool canSelectUsingController = true;
	private List<GUIAction> buttons;
	private int currentItemSelected;
	private GUIAction currentButtonSelected;
	public AudioClip selectButtonSound;
	
	public virtual void Start()
	{
		buttons = new List<GUIAction>();
	}

	public override void ResetGUI()
	{
		canSelectUsingController = true;
		currentItemSelected = 0;
		currentButtonSelected = null;
	}
	
	protected override void UpdateEnabledGUI()
	{
		GetCurrentSelectedFromInput();
		
		if(buttons != null && buttons.Count > 0)
		{
			CurrentSelectedItemPressed();
		}
		
		// The list is rebuilt every frame by the GUI pass, so input works on the controls drawn
		// last frame.
		buttons = new List<GUIAction>();
	}

	private void GetCurrentSelectedFromInput ()
	{
		int selectedUsingMouse = GetSelectedItemUsingMouse ();
		
		// Mouse hover wins over gamepad; -1 means the pointer is over no control.
		if (selectedUsingMouse >= 0)
		{
			currentItemSelected = selectedUsingMouse;
		} else if (GameOptions.Instance.IsValidJoysticConnected()) 
		{
			GetSelectedItemUsingController();
		}
	}
	
	
	private int GetSelectedItemUsingMouse ()
	{
		//	Check if the control that the mouse is hovering is in the buttons list
		if(buttons != null && buttons.Count > 0)
		{
			int index = 0;
			foreach(GUIAction button in buttons)
			{
				if(button.Rectangle.Contains(currentMousePosition))
				{
					return index;
				}
				index++;
			}
		}
		return -1;
	}
	
	private void GetSelectedItemUsingController ()
	{
		float vertical = InputButton.Axis (ButtonNames.Vertical);
		
		// One step per stick push: the stick must return to zero before it can move the selection
		// again.
		if (vertical == 0)
		{
			canSelectUsingController = true;
		}
		else if (buttons != null && vertical != 0 && canSelectUsingController)
		{
			currentItemSelected = LocateCurrentSelectedControl (vertical, currentItemSelected);
			canSelectUsingController = false;
		}
	}
	
	private int LocateCurrentSelectedControl (float vertical, int currentSelected)
	{
		int newSelected = currentSelected;
		// A positive vertical axis moves up the list; both ends wrap around.
		if (vertical > 0)
		{
			newSelected = GetDecreasedSelected (newSelected);
		}
		else if (vertical < 0)
		{
			newSelected = GetIncreasedSelected (newSelected);
		}
		return newSelected;
	}
	
	private int GetDecreasedSelected (int current)
	{
		current--;
		if (current < 0)
		{
			current = buttons.Count - 1;
		}
		return current;
	}
	
	private int GetIncreasedSelected (int current)
	{
		current++;
		if (current >= buttons.Count)
		{
			current = 0;
		}
		return current;
	}
	
	protected void CurrentSelectedItemPressed ()
	{
		// currentItemSelected is not clamped here, so it must stay below the number of controls
		// from the last frame.
		currentButtonSelected = buttons[currentItemSelected];
		if ( currentButtonSelected.Event() )
		{
			// Resetting axes stops the same press from firing the next control too.
			Input.ResetInputAxes(); // Fugly hack to make buttons not get double activated
		}
	}

	protected override void AfterGUICreated()
	{
		CalculateCurrentMousePosition();
		FocusSelectedControl();
	}
	
	private void CalculateCurrentMousePosition()
	{
		float x,  y;
		x = Input.mousePosition.x;
		// Screen y runs up from the bottom and GUI y runs down from the top, so it is flipped
		// before mapping into the scaled group.
		y = Screen.height - Input.mousePosition.y;
		Vector2 mousePosition = new Vector2(x, y);
		currentMousePosition = GUIUtility.ScreenToGUIPoint(mousePosition);
	}
	
	/*
	 * Make sure the selected control is in focus
	 */
	
	private void FocusSelectedControl ()
	{
		if (currentButtonSelected != null)
		{
			string buttonName = currentButtonSelected.Name;
			GUI.FocusControl (buttonName);
		}
	}
	
	/*
	 * Non-actionable controls... used like buttons without the action brings
	 */
	
	protected void MakeLabel(float left, float top, GUIAction action)
	{
		MakeLabel(left, top, action.Name);
	}
	
	protected void MakeLabel(float left, float top, string text)
	{
		MakeLabel(left, top, defaultButtonWidth, defaultButtonHeight, text);
	}
	
	protected void MakeLabel(float left, float top, float width, float height, GUIAction action)
	{
		Rect rectangle = new Rect(left, top, width, height);
		GUI.Label (rectangle, action.Name);
	}
	
	protected void MakeLabel(float left, float top, float width, float height, string text)
	{
		Rect rectangle = new Rect(left, top, width, height);
		GUI.Label (rectangle, text);
	}
	
	/*
	 * Actionable controls... used like buttons BECAUSE they are buttons!
	 */
	
	protected float MakeHorizontalSlider(float left, float top, GUIAction action, float value, float leftValue, float rightValue)
	{
		//	Create Rectangle
		Rect rectangle = new Rect(left, top, defaultButtonWidth, defaultButtonHeight);
		
		//	Check if the mouse pointer is hovering one of the controls,
		//	to determine which one is the current active one.
		//	Substitute the control name the the button name, so that
		//	it's actually focused
		GUIContent gui = AddGUIControl(action, rectangle);

		// The text is cleared so the slider shows no caption; the label beneath gives the named
		// control a focus target.
		gui.text = "";
		GUI.Label (rectangle, gui);	// For when the slider is focused
		return GUI.HorizontalSlider(rectangle, value, leftValue, rightValue);
	}
	
	protected bool MakeToggle(float left, float top, GUIAction action, bool value)
	{
		//	Create Rectangle
		Rect rectangle = new Rect(left, top, defaultButtonWidth, defaultButtonHeight);
		
		//	Check if the mouse pointer is hovering one of the controls,
		//	to determine which one is the current active one.
		//	Substitute the control name the the button name, so that
		//	it's actually focused
		GUIContent gui = AddGUIControl(action, rectangle);
		return GUI.Toggle (rectangle, value, gui);
	}
	
	protected bool MakeButton(float left, float top, GUIAction action)
	{
		//	Create Rectangle
		Rect rectangle = new Rect(left, top, defaultButtonWidth, defaultButtonHeight);
		
		//	Check if the mouse pointer is hovering one of the controls,
		//	to determine which one is the current active one.
		//	Substitute the control name the the button name, so that
		//	it's actually focused
		GUIContent gui = AddGUIControl(action, rectangle);
		return GUI.Button(rectangle, gui);
	}
	
	protected GUIContent AddGUIControl(GUIAction button, Rect rectangle)
	{
		button.Rectangle = rectangle;
		GUI.SetNextControlName(button.Name);

		// Only the first ten controls per frame can be selected; any beyond that are drawn but
		// cannot be picked.
		if(buttons != null && buttons.Count < 10)
			buttons.Add(button);
		
		// The control id goes in as the tooltip text, as SelectControl does.
		return new GUIContent(button.Name, "" + button.Id);
	}
}
