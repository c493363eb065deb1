/*
 * Holds the character's movement flags and run speed settings, which the slide, swimming and
 * vertical components read and write, and receives their SendMessage events by method name
 * (DidLand, DidFall, DidLandInWater and others) to switch those flags. InAir, Grounded and
 * ReadyToDoubleJump are worked out from the flags on each call rather than stored, so they always
 * reflect the latest writes.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("ESE Character/Character State")]
public class CharacterState : MonoBehaviour
{
	// private bool fields
	bool idle;
	bool walking;
	bool running;
	bool sliding;
	bool jumping;
	bool doubleJumping;
	bool superJumping;
	bool falling;
	bool swimming;
	bool atWaterSurface;
	bool inWater;
	bool hanging;
	bool attacking;
	bool blocking;
	bool grapplingHooking;
	bool freezing;
	bool invulnerable;
	bool movingByWaypoint;

	// speed fields
	public float maxRunSpeed = 7.0f;
	/// <summary>
	/// Multiplies MaxRunSpeed in the swimming speed calculation;
	/// CharacterSwimming.SetCurrentSpeedModifier replaces it for a while and then restores the
	/// earlier value.
	/// </summary>
	float currentRunSpeedModifier = 1.0f;
	public float MaxRunSpeed {
		get { return maxRunSpeed; }
		set { maxRunSpeed = value;}
	}
	public float CurrentRunSpeedModifier {
		get { return currentRunSpeedModifier; }
		set { currentRunSpeedModifier = value;}
	}
	public bool Idle {
		get { return idle; }
		set { idle = value; }
	}
	public bool Walking {
		get { return walking; }
		set { walking = value; }
	}
	public bool Running {
		get { return running; }
		set { running = value; }
	}
	public bool Sliding {
		get { return sliding; }
		set { sliding = value; }
	}
	public bool Jumping {
		get { return jumping; }
		set { jumping = value; }
	}
	public bool DoubleJumping {
		get { return doubleJumping; }
		set { doubleJumping = value; }
	}
	public bool SuperJumping {
		get { return superJumping; }
		set { superJumping = value; }
	}
	public bool Falling {
		get { return falling; }
		set { falling = value; }
	}
	public bool Swimming {
		get { return swimming; }
		set { swimming = value; }
	}
	public bool AtWaterSurface {
		get { return atWaterSurface; }
		set { atWaterSurface = value; }
	}
	
	public bool InWater {
		get { return inWater; }
		set{ inWater = value; }
	}
	public bool Hanging {
		get { return hanging; }
		set { hanging = value; }
	}
	public bool Attacking {
		get { return attacking; }
		set { attacking = value; }
	}
	public bool Blocking {
		get { return blocking; }
		set { blocking = value; }
	}
	public bool GrapplingHooking {
		get { return grapplingHooking; }
		set { grapplingHooking = value; }
	}
	public bool Freezing {
		get { return freezing; }
		set { freezing = value; }
	}
	public bool Invulnerable {
		get { return invulnerable; }
		set { invulnerable = value; }
	}
	public bool MovingByWaypoint {
		get { return movingByWaypoint; }
		set {movingByWaypoint = value;}
	}


	public void Update()
	{
	}

	/// <summary>
	/// Prints the time and the names of a subset of the flags that are set, and prints nothing when
	/// none of them is.
	/// </summary>
	public void debugPrintAll()
	{
		string debugString = "";
		if (Idle) {debugString += " Idle ";}
		if (Walking) {debugString += " Walking ";}
		if (Running) {debugString += " Running ";}
		if (Sliding) {debugString += " Sliding ";}
		if (Jumping) {debugString += " Jumping ";}
		if (DoubleJumping) {debugString += " DoubleJumping ";}
		if (Swimming) {debugString += " Swimming ";}
		if (InWater) {debugString += " InWater ";}
		if (Hanging) {debugString += " Hanging ";}
		if (Freezing) {debugString += " Freezing ";}
		if (Falling) {debugString += " Falling ";}
		if (InAir()) {debugString += " InAir ";}
		if (debugString != "") {
			print(Time.time + "All states:" + debugString);
		}
	}

	/// <summary>
	/// Also clears Sliding, so a confirmed fall ends any slide; CharacterVertical sends this after
	/// its fall delay.
	/// </summary>
	public void DidFall()
	{
		Sliding = false;
		Falling = true;
	}
	public void DidHang()
	{
		Hanging = true;
	}
	/// <summary>
	/// Freezing stays true for the given number of seconds; this only happens when it runs as a
	/// coroutine.
	/// </summary>
	public IEnumerator DidSpawn(float seconds)
	{
		Freezing = true;
		yield return new WaitForSeconds(seconds);
		Freezing = false;
	}
	/// <summary>
	/// Clears the jump, fall and water flags but leaves Hanging and Sliding as they are.
	/// CharacterSlide sends it when a slide ends, and CharacterVertical sends it when a grounded
	/// character still counts as in air.
	/// </summary>
	public void DidLand()
	{
		Jumping = false;
		DoubleJumping = false;
		SuperJumping = false;
		Falling = false;
		Swimming = false;
		InWater = false;
	}
	/// <summary>
	/// Resets exactly the same flags as DidLand; CharacterVertical sends this one instead when the
	/// landing happens while Sliding.
	/// </summary>
	public void DidLandOnSlide()
	{
		Jumping = false;
		DoubleJumping = false;
		SuperJumping = false;
		Falling = false;
		Swimming = false;
		InWater = false;
	}
	public void DidJump() {
        Jumping = true;
    }
    public void DidDoubleJump() {
        DoubleJumping = true;
    }
    /// <summary>
    /// Sets only Jumping; CharacterVertical.SuperJump sets SuperJumping itself before this message
    /// goes out.
    /// </summary>
    public void DidSuperJump()
	{
		Jumping = true;
	}
	
	/// <summary>
	/// Hanging counts as airborne, so a hanging character is not Grounded and CharacterSlide adds
	/// no slide for it.
	/// </summary>
	public bool InAir()
	{
		return (Falling || (Jumping || (SuperJumping || (DoubleJumping || Hanging))));
	}
	public bool Grounded()
	{
		return (!InAir()) && (InWater == false);
	}
	public bool ReadyToDoubleJump()
	{
		// True while falling, jumping or super jumping, until a double jump has been used; Hanging
		// alone does not qualify.
		return ((Falling || (Jumping || SuperJumping)) && (DoubleJumping == false));
	}
	public void DidSlide(float slide)
	{
	}
	public void DidPause(bool pause)
	{
	}
	
	/// <summary>
	/// Unlike DidLand, this also clears Sliding and sets Swimming, and it leaves InWater as it is.
	/// </summary>
	public void DidLandInWater()
	{
		Swimming = true;
		SuperJumping = false;
		Sliding = false;
		Jumping = false;
		DoubleJumping = false;
		Falling = false;
	}
	public void DidMoveByWaypoint(bool start)
	{
		MovingByWaypoint = start;
	}

	/// <summary>
	/// Swimming, InWater and AtWaterSurface are not touched here; CharacterSwimming has its own Die
	/// that ends swimming.
	/// </summary>
	public void Die()
	{
		Idle = true;
		Walking = false;
		Running = false;
		Sliding = false;
		Jumping = false;
		DoubleJumping = false;
		SuperJumping = false;
		Falling = false;
		Hanging = false;
		Attacking = false;
		Blocking = false;
		GrapplingHooking = false;
		MovingByWaypoint = false;
		Invulnerable = true;
		Freezing = true;
	}
}
