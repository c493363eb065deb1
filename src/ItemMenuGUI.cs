/*
 * Runs the radial item wheel. While the HUD enables it, the camera stick picks one of eight slots,
 * and pressing Item again applies the pick and closes the wheel. The first enabled Update builds
 * the slot buttons, and finishItemMenu hides the wheel, disables this component and frees the
 * camera. A currentItemSelected of -1 means no slot is chosen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("ESE Interface/Item Menu GUI")]
public class ItemMenuGUI : MonoBehaviour
{
	/// <summary>
	/// Null until initItemMenu runs; Update checks for this because selection is computed before
	/// the first init.
	/// </summary>
	private ArrayList buttons = null;
	private int currentItemSelected = 0;
	private GUIAction currentButtonSelected;
	private bool started = false;
	
	
	
	public float timeTillReset;
	
	public Transform pizzaSlices;
	
	private Transform arrow;
	private Transform highlight;
	
	
	private float vertical = 0;
	private float horizontal = 0;
	private float stickAngle;
	private float angle;
	
	
	public void Awake(){
		
		arrow = pizzaSlices.Find("root/arrow");
		highlight = pizzaSlices.Find("root/selection_highlight");
		
		// This runs after highlight is found, because doDeselect does nothing while highlight is
		// null.
		doDeselect();
		
	
		pizzaSlices.gameObject.SetActiveRecursively(false);
	}
	
	
	public void OnLevelWasLoaded(){
		doDeselect();
			
		//Turn off item menu to start off with..
		pizzaSlices.gameObject.SetActiveRecursively(false);

	}
	public void initItemMenu(){
		// Locks the orbital camera so the stick steers the wheel instead of the view;
		// finishItemMenu releases it.
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<OrbitalCamera>().cameraLock = true;
		
		buttons = new ArrayList(8);
		pizzaSlices.gameObject.SetActiveRecursively(true);
		
		// All four item icons are hidden first, and only those for owned items are shown again
		// below.
		pizzaSlices.Find("root/slot_01/item_01").gameObject.SetActiveRecursively(false);
	
		pizzaSlices.Find("root/slot_02/item_02").gameObject.SetActiveRecursively(false);
	
		pizzaSlices.Find("root/slot_03/item_03").gameObject.SetActiveRecursively(false);
		
		pizzaSlices.Find("root/slot_04/item_04").gameObject.SetActiveRecursively(false);
		
		
		// Exactly eight entries are added: 0 None, 1 Compass, 2 Remote, 3 Grappling Hook, 4 Karma
		// Bomb, 5 to 7 None. Every index Update computes falls inside this range.
		MakeItemButton("None",SelectedItemType.None);
		
		
		if(PlayerStatusManager.haveCompass){
			MakeItemButton("Compass",SelectedItemType.Compass);
			pizzaSlices.Find("root/slot_01/item_01").gameObject.SetActiveRecursively(true);
		}
		else
			MakeItemButton("None",SelectedItemType.None);
		
		if(PlayerStatusManager.haveRemote){
			MakeItemButton("Universal Remote",SelectedItemType.universalRemote);
			pizzaSlices.Find("root/slot_02/item_02").gameObject.SetActiveRecursively(true);
		}
		
		else
			MakeItemButton("None",SelectedItemType.None);
		
		if(PlayerStatusManager.haveGrappling){
			MakeItemButton("Grappling Hook",SelectedItemType.freeFormGrapple);
			pizzaSlices.Find("root/slot_03/item_03").gameObject.SetActiveRecursively(true);
		}
		
		else
			MakeItemButton("None",SelectedItemType.None);
		
		if(PlayerStatusManager.haveBomb){
			MakeItemButton("Karma Bomb",SelectedItemType.karmaBomb);
			pizzaSlices.Find("root/slot_04/item_04").gameObject.SetActiveRecursively(true);
		}
		
		else
			MakeItemButton("None",SelectedItemType.None);
		
		MakeItemButton("None",SelectedItemType.None);
		MakeItemButton("None",SelectedItemType.None);
		MakeItemButton("None",SelectedItemType.None);
	}
	
	public void Update(){
		
		
		
		if(HudManager.Instance.EnableItemMenu){
			
			if (InputButton.Button(ButtonNames.Item))
			{
				finishItemMenu();
				return;
			}
				
			//Update what they're pointing to
			vertical = InputButton.Axis(ButtonNames.CameraY);
			horizontal = InputButton.Axis(ButtonNames.CameraX);
			
			
			// With the stick centred, the previous slot and arrow angle are kept.
			if(vertical != 0 || horizontal != 0){
				
				stickAngle = (Mathf.Atan2(horizontal, vertical));
				
				// Atan2 returns values in (-π, π]; angles below -π/2 are raised by 2π, so the
				// range becomes [-π/2, 3π/2).
				if(stickAngle < -Mathf.PI*.5f)
					stickAngle = Mathf.PI*2 + Mathf.Atan2(horizontal, vertical);
			
				
				// Stick up gives (0 + 1.571 - 0.8) × 1.29 ≈ 0.99, so slot 1. Right gives ≈ 3.02,
				// slot 3, and down ≈ 5.05, slot 5. Exactly left gives ≈ -1.03, which rounds to -1
				// and wraps to 7; the top of the range gives ≈ 7.07, also slot 7.
				currentItemSelected = Mathf.RoundToInt((stickAngle + Mathf.PI*.5f -.8f)*1.29f);
				if(currentItemSelected < 0){
					currentItemSelected = 7;
				}
				
				angle = stickAngle*57.5f;
				
				if(buttons != null && buttons.Count > 0){
				
					currentButtonSelected = buttons[currentItemSelected] as GUIAction;
					// A fresh stick choice makes the highlight visible again after doDeselect
					// shrank it to zero.
					highlight.localScale = Vector3.one;
				}
			}
			
			
			// Init runs on the first enabled frame, and again after each finishItemMenu resets
			// started.
			if(!started){
				started = true;
				this.initItemMenu();
			}
	
			
			arrow.rotation = Quaternion.Euler(new Vector3(arrow.rotation.eulerAngles.x,arrow.rotation.eulerAngles.y,angle));
			// Slot 1 maps to 0 degrees, and each further slot adds 45, so slot 3 gives 90.
			highlight.rotation = Quaternion.Euler(new Vector3(highlight.rotation.eulerAngles.x,highlight.rotation.eulerAngles.y,(45*(currentItemSelected-1))));
			
			
			
			
		}
	}
	
	public void finishItemMenu(){
		// The -1 check keeps a stale currentButtonSelected from firing after a deselect.
		if(currentButtonSelected != null && currentItemSelected != -1)
			currentButtonSelected.Event();
		
		started = false;
		//Turn off
		pizzaSlices.gameObject.SetActiveRecursively(false);
		HudManager.Instance.EnableItemMenu = false;
		
		
		// With the component disabled, Update stops until something enables it again.
		GetComponent<ItemMenuGUI>().enabled = false;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<OrbitalCamera>().cameraLock = false;
	}
	
	public IEnumerator setNeutralSelection(){
		// As a coroutine, it clears the choice after timeTillReset seconds, but only if the stick
		// is still centred.
		yield return new WaitForSeconds(timeTillReset);
		if(vertical == 0 && horizontal == 0 && currentItemSelected != -1 )
			this.doDeselect();
	
	}
	
	public void doDeselect(){
		
		if(highlight != null){
			highlight.localScale = Vector3.zero;
			currentItemSelected = -1;
		}
		
	}
	
	private void MakeItemButton(string name, SelectedItemType item){
		ItemButton button = new ItemButton();
		
		button.setItemButton(name,item);
		
		
		buttons.Add(button);
		
	}
	
}
