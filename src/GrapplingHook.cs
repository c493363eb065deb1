/*
 * Lets the player shoot a hook along a screen-centre aim ray and hang from a physics sphere that
 * the player's transform follows. Each LateUpdate casts the ray for grapple and swing targets and
 * keeps any target found alive for a grace period. On the Item button, with the free-form grapple
 * selected, it joins a ConfigurableJoint on the target to a new rigidbody sphere. While hanging,
 * the joint's linear limit is lerped toward a rope length, and grapple mode lets go once the lerp
 * ends. A shot with no target plays an out-and-back rope animation instead, and OnGUI draws a
 * pulsing crosshair over the current target.
 */
using UnityEngine;

[AddComponentMenu("ESE Player/GrapplingHook")]

public class GrapplingHook : MonoBehaviour {
	/// <summary>
	/// Added to the player position when setHookJoint measures the starting rope length.
	/// </summary>
	Vector3 shift_origin = Vector3.zero;
	/// <summary>
	/// Latched by the raycasts; cleared by degradationCheck after the grace period, by Die, or when
	/// a grapple pull finishes.
	/// </summary>
	bool can_hook = false;
	bool can_swing = false;
	/// <summary>
	/// True while a missed shot animates; it blocks both a new shot and the hanging logic.
	/// </summary>
	bool failed_hook = false;
	public GameObject hook_object;
	/// <summary>
	/// The rigidbody sphere that really moves during a hang; LateUpdate copies its position onto
	/// the player every frame.
	/// </summary>
	GameObject physic_object;
	CharacterState charState;
	CharacterController characterController;
	
	/// <summary>
	/// An empty tag accepts any surface the ray hits.
	/// </summary>
	public string swing_tag = "";
	public string grapple_tag = "";
	
	public int swing_angle = 80;
	public float swing_rope_length = 1;
	public float grapple_rope_length = 1;
	public int swing_max_shootout = 200;
	public int hook_max_shootout = 300;
	/// <summary>
	/// The rope lerp lasts grapple_distance / grapple_speed seconds, e.g. 20 units at 100 gives 0.2
	/// s.
	/// </summary>
	public int grapple_speed = 100;
	public int air_control = 70;
	/// <summary>
	/// One of "swing", "trigger" or "grapple", chosen when the hook fires.
	/// </summary>
	public string hook_mode = "swing";
	
	public int rope_tile_size = 1;
	
	public bool grapple_trigger = false;
	public GameObject trigger_target = null;
	
	public LayerMask layerMask;
	
	/// <summary>
	/// Set by pressing Item while hanging, so that the next frame re-hooks without a new press.
	/// </summary>
	bool swing_again;
	
	/// <summary>
	/// The joint limit is lerped from from_limit to target_limit as t_limit_time runs from 0 to 1.
	/// </summary>
	float from_limit = 0;
	float target_limit = 0;
	float t_limit_time = 0;
	/// <summary>
	/// Velocity carried from the sphere into the next hook; it is zeroed on the ground.
	/// </summary>
	Vector3 temp_velocity;
	
	Transform hook_graphic_top_transform;
	Transform hook_graphic_handle_transform;
	
	public GameObject hook_graphic_object;
	GameObject hook_graphic_pointer;
	GameObject hook_graphic_model;
	Transform annhas_hand_transform;
	
	public GameObject cross_gameobject;
	public GameObject attached_gameobject;
	public GameObject detached_gameobject;
	public GameObject shoot_gameobject;
	
	GameObject cross_GO_pointer;
	GameObject attached_pointer;
	GameObject detached_pointer;
	GameObject shoot_pointer;
	
	public bool effect_played_attached;
	
	float grapple_distance;
	
	public Vector3 physic_player_shift;
	public Transform[] transforms;
		
	public SoftJointLimit jointLimit;
	/// <summary>
	/// The sphere prefab needs a collider, because setHookJoint passes it to IgnoreCollision.
	/// </summary>
	public GameObject tempSphere;
	
	public GameObject camera_object;
	
	Ray ray;
	RaycastHit hit;
	
	public Vector3 hit_pos;
	Vector3 missed_hook_point;
	Vector3 swing_hit_pos;
	
	public Texture2D cross;
	public int cross_size = 20;
	public int cross_pulse_size = 10;
	public float cross_pulse_speed = 5;
	Vector3 guiCrossVec;
	float size;
	
	/// <summary>
	/// The "Real" flags mean a target was seen this frame, while can_hook and can_swing stay
	/// latched.
	/// </summary>
	bool canSwingReal;
	bool canHookReal;
	public bool grappleTriggerReal;
	
	/// <summary>
	/// The time a real target was last seen; the latched flags survive waitUntilRemove (3) seconds
	/// past it.
	/// </summary>
	float possibleTime = 0f;
	float waitUntilRemove = 3;
	
	
	public void Start () {
		ResetCharacterState();
	
		// Inverted once, so the inspector mask lists the layers the raycasts ignore.
		layerMask = ~layerMask;
		
		characterController = GetComponent<CharacterController>();
		transforms = gameObject.GetComponentsInChildren<Transform>();
		
		// The last child named "r_hand" wins; if none matches, the field stays null.
		foreach (Transform item in transforms)
			if (item.name ==  "r_hand")
				annhas_hand_transform = item;
	}

	void ResetCharacterState()
	{	
		charState = GetComponent<CharacterState>();
		charState.Hanging =  false;
	}
	
	
	/// <summary>
	/// Keeps the rope handle at the hand and aims it at the hook object or, after a miss, at the
	/// missed point.
	/// </summary>
	public void updateHookGfxModel () {
		if(hook_graphic_pointer)
		{
			if(hook_graphic_model)
			{
				Vector2 tVect = new Vector2(rope_tile_size,1);
				hook_graphic_model.renderer.material.mainTextureScale = tVect;
			}
			
			hook_graphic_handle_transform.position = annhas_hand_transform.position;
			if(hook_object)
				hook_graphic_handle_transform.LookAt(hook_object.transform);
			else
				hook_graphic_handle_transform.LookAt(missed_hook_point);
		}
	}
	
	
	/// <summary>
	/// A hit counts only when its tag matches and it lies more than 2 units from the player.
	/// </summary>
	void grappleRaycast (){
		canHookReal = false;
   		if (Physics.Raycast (ray, out hit, hook_max_shootout, layerMask.value )) {
   			Debug.DrawLine(ray.origin,hit.point+Vector3.up/2);
   			if(hit.transform.tag == grapple_tag || grapple_tag == "")
   				if(Vector3.Distance(transform.position, hit.point) > 2){
   					canHookReal = true;
   					can_hook = true;
	   				hit_pos = hit.point;
	   				swing_hit_pos = hit.point;
   				}
   		}
	}
	
	
	/// <summary>
	/// Runs after grappleRaycast on the same ray, so hit always holds this shorter cast's result,
	/// and a swing hit overwrites hit_pos.
	/// </summary>
	void swingRaycast (){
		canSwingReal = false;
   		if (Physics.Raycast (ray, out hit, swing_max_shootout, layerMask.value )) {
   			Debug.DrawLine(transform.position+Vector3.up, hit.point);
   			if(hit.transform.tag == swing_tag || swing_tag == ""){
   				can_swing = true;
   				canSwingReal = true;
   				swing_hit_pos = hit.point;
   				hit_pos = hit.point;
   			}
   		}
	}
	
	/// <summary>
	/// Example: if the last real target is seen at t=10, the latched flags clear once time passes
	/// 13.
	/// </summary>
	void degradationCheck(){
		if(canSwingReal || canHookReal || grappleTriggerReal)
			possibleTime = Time.time;
		
		if(Time.time > possibleTime + waitUntilRemove)
			if(can_hook || can_swing || grapple_trigger){
				can_hook = false;
   				can_swing = false;
   				grapple_trigger = false;
   				trigger_target = null;
			}
	}
	
	
	public void Die (){
		StopHook();
		can_hook = false;
   		can_swing = false;
   		grapple_trigger = false;
   		trigger_target = null;
   		ResetCharacterState();
   	}
 
	public void LateUpdate (){
		updateHookGfxModel ();
		
		// While hooked, the player follows the sphere and takes on its velocity.
		if(physic_object){
			transform.position = physic_object.transform.position;
			temp_velocity = physic_object.rigidbody.velocity;
		}
		else{
			if(characterController.isGrounded)
				temp_velocity = Vector3.zero;
				
			if(charState.Hanging) 
				StopHook();
		}
   
		
   		// The aim point sits 200 px above the screen centre; while paused, the previous ray is
   		// kept.
   		if(Camera.main && !HudManager.Instance.IsMenuEnabledForPause()){
   			Vector3 screen_center_point = new Vector3(Screen.width/2,Screen.height/2 +200,0);
   			//this will cast a ray fra center of of screen in front
   			ray = Camera.main.ScreenPointToRay (screen_center_point);
   		}   

   		grappleRaycast();
   		swingRaycast();
   		
   		degradationCheck();

   		// Idle branch: not hanging, no miss animating, and not frozen.
   		if(!charState.Hanging && !failed_hook && !charState.Freezing){
   			// Clearing the reference lets the attach effect spawn again on the next hang.
   			attached_pointer = null;
   			if(can_swing || can_hook || grapple_trigger){
				if(!charState.Hanging){
					if (swing_again || (InputButton.ButtonDown(ButtonNames.Item) && PlayerStatusManager.selectedItem == SelectedItemType.freeFormGrapple)){
						SendMessage("DidHang");
						effect_played_attached = false;
						// Priority is grapple, then trigger, then swing; e.g. with both can_swing
						// and can_hook set, the mode is grapple.
						if(can_swing && !can_hook && !grapple_trigger){
							hook_mode = "swing";
						}
					
						if(grapple_trigger && !can_hook){
							hook_mode = "trigger";
						}
					
						if(can_hook){
							hook_mode = "grapple";
						}
					
						if(physic_object)
						{
							Destroy(physic_object);
						}

						if(grapple_trigger && !can_hook){
							hook_object = trigger_target;
						}
						// A target kept only by the grace period is not the current hit, so it
						// gets a hinge at its remembered point.
						else if(!hit.rigidbody || !(canSwingReal || canHookReal)){
					
							// A kinematic body placed at the hit point gives the joint something
							// to sit on; StopHook destroys it by this name.
							hook_object = new GameObject ();
							hook_object.name = "destroy_me_hinge";
							hook_object.transform.position = hit_pos;
							hook_object.AddComponent<Rigidbody>();
							hook_object.rigidbody.isKinematic = true;
							hook_object.AddComponent<BoxCollider>();
						}
						else{
							// The hit object itself carries the joint, and StopHook later removes
							// only that joint.
							hook_object = hit.transform.gameObject;
						}
						
						if(!hook_object.GetComponent<ConfigurableJoint>()){
							hook_object.AddComponent<ConfigurableJoint>();
						}
						
						// The hinge's origin is already the hit point, and trigger targets get a
						// fixed anchor in setHookJoint.
						if(hook_object.name != "destroy_me_hinge" && (!grapple_trigger || can_hook))
							hook_object.GetComponent<ConfigurableJoint>().anchor  = hook_object.transform.InverseTransformPoint(hit_pos);
						
						// Order matters: setHookJoint moves the sphere to the hook object and
						// measures the limit from the player, then the sphere is moved to the
						// player.
						physic_object = (GameObject) Instantiate (tempSphere, Vector3.zero, Quaternion.identity);
						charState.Jumping = false;
						charState.Falling = false;
						
						physic_object.AddComponent<Rigidbody>();

						setHookJoint();
									
						physic_object.transform.position = transform.position;
					
						physic_object.AddComponent<TemporaryPhysicsPlayer>();
						physic_object.GetComponent<TemporaryPhysicsPlayer>().playerSpeed = air_control;
						physic_object.GetComponent<TemporaryPhysicsPlayer>().hook_pointer = this;
						physic_object.layer = 12;
						

						// The start of the lerp is the real current distance that setHookJoint
						// measured.
						from_limit = jointLimit.limit;
						
						
						if(hook_mode == "swing" || hook_mode == "trigger")
							target_limit = swing_rope_length;

						if(hook_mode == "grapple")
							target_limit = grapple_rope_length;
						
						t_limit_time = 0;
				
						// This divisor sets how long the rope lerp lasts.
						grapple_distance = Vector3.Distance(transform.position, hook_object.transform.position);
						
						// Only z is clamped, then the velocity is halved, e.g. (4,−6,5) becomes
						// (2,−3,0.5).
						temp_velocity.z = Mathf.Clamp(temp_velocity.z, -1, 1);
					
						physic_object.rigidbody.velocity = temp_velocity /2;
						
						
						//hook graphic intial put
						hook_graphic_pointer = (GameObject) Instantiate (hook_graphic_object, annhas_hand_transform.position, Quaternion.identity);
						hook_graphic_pointer.transform.parent = transform;
						
						
						// Must run after the graphic is parented, because it searches the player's
						// children.
						setHookGfx();
						
						if(hook_object)
							hook_graphic_handle_transform.LookAt(hook_object.transform);
						
						
						if(shoot_gameobject){
							shoot_pointer = (GameObject)Instantiate(shoot_gameobject,annhas_hand_transform.position,hook_graphic_handle_transform.rotation);
							
							shoot_pointer.transform.parent = annhas_hand_transform;
						}
					}
				}
			}
			swing_again = false;
   		}
   		else if(!failed_hook){
   			if(hook_object){
   				t_limit_time += 1*Time.deltaTime/(grapple_distance/grapple_speed);
	   			if(t_limit_time <= 1){
	   				jointLimit.limit = Mathf.Lerp(from_limit, target_limit, t_limit_time);
	   				hook_object.GetComponent<ConfigurableJoint>().linearLimit = jointLimit;
	   			}
		   			
	   			// A grapple ends when its lerp does; StopHook then throws the sphere toward
	   			// hit_pos.
	   			if(hook_mode=="grapple" && t_limit_time > 1){
	   				can_hook = false;
	   				StopHook();
	   				Destroy(physic_object);
	   			}
	   			
	   			if(hook_object != null && hook_object.name == "destroy_me_hinge"){
	   				// The hook head travels six times faster than the rope shortens and arrives at
	   				// t=1/6, e.g. after about 0.033 s of a 0.2 s lerp.
	   				hook_graphic_top_transform.position = Vector3.Lerp(annhas_hand_transform.position, hook_object.transform.position, t_limit_time*6);
	   				
	   				// The attach effect plays only once per hang.
	   				if(t_limit_time*6 > 1 && !attached_pointer && !effect_played_attached && attached_gameobject){
	   					attached_pointer = (GameObject)Instantiate(attached_gameobject, hook_object.transform.position, Quaternion.identity);
						effect_played_attached = true;
					}
				}
				else
					if(hook_graphic_top_transform != null && hook_object != null){
						hook_graphic_top_transform.position = Vector3.Lerp(annhas_hand_transform.position, hook_object.transform.TransformPoint(hook_object.GetComponent<ConfigurableJoint>().anchor),t_limit_time*6);
						if(t_limit_time*6 > 1 && !attached_pointer && !effect_played_attached && attached_gameobject){
							attached_pointer = (GameObject)Instantiate(attached_gameobject,hook_object.transform.TransformPoint(hook_object.GetComponent<ConfigurableJoint>().anchor), Quaternion.identity);
							effect_played_attached = true;
	   					}
					}
				}
			
			// Item or Jump lets go; Item also sets swing_again, so the idle branch re-hooks on the
			// next frame.
			if(InputButton.ButtonDown(ButtonNames.Item) || InputButton.ButtonDown (ButtonNames.Jump)){
				if(charState.Hanging){
					if(InputButton.ButtonDown(ButtonNames.Item))
						swing_again = true;
					
					if(!detached_pointer && detached_gameobject && hook_object != null)
						detached_pointer = (GameObject)Instantiate(detached_gameobject, hook_object.transform.position, Quaternion.identity);
	   				
	   				StopHook();
				}
			}
		}	
		
		//this is for if no grapple point was avaiable - makes missed hook effect
		if(!can_swing && !can_hook && !grapple_trigger && !charState.Hanging && !failed_hook)
			if(InputButton.ButtonDown(ButtonNames.Item) && PlayerStatusManager.selectedItem == SelectedItemType.freeFormGrapple){
				// A miss aims at the end of the ray at swing range.
				swing_hit_pos = ray.GetPoint(swing_max_shootout);
				missed_hook_point = swing_hit_pos;
				
				// The lerp fields are reused as a 0 to 1 timeline for the miss animation.
				failed_hook = true;
				
				t_limit_time =  0;
				from_limit =  0;
				target_limit =  1;
				
				grapple_distance = Vector3.Distance(transform.position, missed_hook_point);
						
				hook_graphic_pointer = (GameObject) Instantiate (hook_graphic_object, annhas_hand_transform.position, Quaternion.identity);
				hook_graphic_pointer.transform.parent = transform;
				
				hook_graphic_pointer.transform.LookAt(missed_hook_point);

				if(shoot_gameobject){
					shoot_pointer = (GameObject)Instantiate(shoot_gameobject, annhas_hand_transform.position, hook_graphic_pointer.transform.rotation);
				
					shoot_pointer.transform.parent = annhas_hand_transform;
				}

				setHookGfx();
			}
		
		if(failed_hook){
			// Four times faster than a hook, e.g. 200 units at 100 gives 0.5 s.
			t_limit_time += 4*Time.deltaTime/(grapple_distance/grapple_speed);
			float wave = Mathf.Lerp(from_limit, target_limit, t_limit_time);
			
			if (hook_graphic_pointer)
			{
				// Wave equals t here: the head goes out during the first half, then t*-2+2 brings
				// it back, e.g. t=0.75 puts it halfway home.
				if(wave < 0.5)
					hook_graphic_top_transform.position = Vector3.Lerp(annhas_hand_transform.position, missed_hook_point, t_limit_time*2);
				else
					hook_graphic_top_transform.position = Vector3.Lerp(annhas_hand_transform.position, missed_hook_point, t_limit_time*-2+2);
			}
			
			if(wave >= 1){
				failed_hook = false;

				if (hook_graphic_pointer)
				{
					Destroy(hook_graphic_pointer);
				}
			}
		}
	}
	

	/// <summary>
	/// Joins the sphere to the hook object's joint with all three linear axes limited.
	/// </summary>
	void setHookJoint(){
		ConfigurableJoint hookJoint = hook_object.GetComponent<ConfigurableJoint>();
		
		if(hookJoint){
			// With gravity off, the grapple pull does not sag.
			if(hook_mode == "grapple")
				physic_object.rigidbody.useGravity = false;
			

			
			// Keeps the player's own collider from pushing against the sphere.
			Physics.IgnoreCollision ( collider, physic_object.collider );
			
			physic_object.rigidbody.freezeRotation = true;
			
			physic_object.transform.position = hook_object.transform.position;
			
			// Trigger targets use a fixed anchor half a unit up; the others align the joint axis
			// with the camera's right.
			if(grapple_trigger && !can_hook)
				hookJoint.anchor = new Vector3(0,0.5f,0);
			else
				hookJoint.axis = Camera.main.transform.TransformDirection(Vector3.right);
			
			hookJoint.xMotion = ConfigurableJointMotion.Limited;
			hookJoint.yMotion = ConfigurableJointMotion.Limited;
			hookJoint.zMotion = ConfigurableJointMotion.Limited;
		
			// The starting limit equals the current distance, so attaching does not jerk the
			// player.
			jointLimit.limit =  Vector3.Distance (hook_object.transform.position, transform.position + shift_origin);
			hookJoint.linearLimit = jointLimit;
			
			hookJoint.connectedBody = physic_object.rigidbody;
		}

		if(grapple_trigger && !can_hook){
			hookJoint.connectedBody = physic_object.rigidbody;
		}
	}
	
	/// <summary>
	/// Finds the rope parts by their names "hook" and "root_handle", and the model by a material
	/// name starting with "grap".
	/// </summary>
	void setHookGfx(){
		Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();
		
		foreach (Transform item in transforms){
			if(item.name == "hook"){
				hook_graphic_top_transform = item;
			}
			
			if(item.name == "root_handle"){
				hook_graphic_handle_transform = item;
			}
			
			if (item.GetComponent<Renderer>() && item.gameObject.renderer.material.name.Substring(0,4) == "grap"){
				hook_graphic_model = item.gameObject;
			}
		}
	}	
	
	public void StopHook () {
		
		// Grapple release velocity is half the vector to the hit point, e.g. a hit 10 units above
		// gives 5 upward.
		if(hook_mode == "grapple" && physic_object != null){
			temp_velocity = hit_pos-physic_object.transform.position;
			physic_object.rigidbody.velocity = temp_velocity/2;
		}
		
		if(physic_object != null){
			physic_object.rigidbody.useGravity = true;

			// Hanging is cleared only when a sphere exists.
			charState.Hanging = false;
			charState.DoubleJumping = false;
		}
		
		// A hinge is destroyed outright; a real object loses only the joint.
		if(hook_object){
			if(hook_object.name == "destroy_me_hinge")
				Destroy(hook_object);
			else
				Destroy(hook_object.GetComponent<ConfigurableJoint>());
			
			hook_object = null;
		}
		
		Destroy(hook_graphic_pointer);
		
		
		if(cross_GO_pointer){
			Destroy(cross_GO_pointer);
		}
	}
	
	public void OnGUI () {
		// The crosshair shows while any target is latched and the grapple is selected.
		if((can_hook || can_swing || grapple_trigger) && PlayerStatusManager.selectedItem == SelectedItemType.freeFormGrapple){
			if(can_hook || can_swing)
				guiCrossVec = hit_pos;
			else if (grapple_trigger)
				guiCrossVec = trigger_target.transform.position;

			emitParticles();
			drawHud();
			
		}else{
			if(cross_GO_pointer){
				Destroy(cross_GO_pointer);
			}
		}
	}

	/// <summary>
	/// The world-space crosshair object is created once, then moved onto the target each call.
	/// </summary>
	void emitParticles () {
		if(!cross_GO_pointer)
			cross_GO_pointer = (GameObject) Instantiate (cross_gameobject, Vector3.zero, Quaternion.identity);
			
		cross_GO_pointer.transform.position = guiCrossVec;
	}
	
	void drawHud () {
		guiCrossVec = Camera.main.WorldToScreenPoint(guiCrossVec);
		// Pulses between cross_size and cross_size + cross_pulse_size (e.g. 20 to 30), then fades
		// to zero over the last second of the grace period.
		size = Mathf.Abs(Mathf.Sin(Time.time*cross_pulse_speed))*cross_pulse_size + cross_size;
		size *= Mathf.Clamp(possibleTime + waitUntilRemove - Time.time,0,1);

		// z > 0 keeps only points in front of the camera.
		if(guiCrossVec.x > 0 && guiCrossVec.y > 0 && guiCrossVec.z > 0) {
			// GUI coordinates count y from the top, so the screen y is flipped.
			Rect rect = new Rect(guiCrossVec.x - size/2, Screen.height -(guiCrossVec.y+size/2), size,size);
			GUI.DrawTexture(rect,cross);
		}
	}
}
