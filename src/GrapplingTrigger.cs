/*
 * A hidden trigger volume that offers the player a grapple target while they are inside it with
 * the free-form grapple selected. Leaving clears only the per-frame flag, so GrapplingHook's grace
 * period lets the latched target lapse.
 */
using UnityEngine;

public class GrapplingTrigger : MonoBehaviour {



	public GameObject grapple_point;
	public GameObject alt_grapple_point;
	
	public void Start (){
		collider.isTrigger = true;
		if(renderer)
			renderer.enabled = false;
	}
	
	public void OnTriggerStay (Collider collider){
		if(collider.tag == "Player" && PlayerStatusManager.selectedItem == SelectedItemType.freeFormGrapple){
			
			if(collider.GetComponent<GrapplingHook>()){
				collider.GetComponent<GrapplingHook>().grapple_trigger = true;
				collider.GetComponent<GrapplingHook>().grappleTriggerReal = true;
				
				if(grapple_point){
					// If already hooked to grapple_point, the alternate point is offered, so the
					// player can chain between the two.
					if(collider.GetComponent<GrapplingHook>().hook_object == grapple_point && alt_grapple_point){
						collider.GetComponent<GrapplingHook>().trigger_target = alt_grapple_point;
					}else{
						collider.GetComponent<GrapplingHook>().trigger_target = grapple_point;
					}
				}
				
				// With no alternate, being hooked to the only point stops the refresh.
				if(collider.GetComponent<GrapplingHook>().hook_object == grapple_point && !alt_grapple_point){
					collider.GetComponent<GrapplingHook>().grappleTriggerReal = false;
				}

			}
		}
	}
	
	public  void OnTriggerExit (Collider collider){
		if(collider.tag == "Player"){
			if(collider.GetComponent<GrapplingHook>()){
				collider.GetComponent<GrapplingHook>().grappleTriggerReal = false;
			}
		}
	}
}
