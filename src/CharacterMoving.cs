/*
 * Moves the character controller each frame by summing the vectors from registered
 * IApplyToMovement components and scaling the sum by frame time. It then calls each registered
 * IAfterMovement. Components register through AddMovement and AddAfterMovement, and both lists run
 * in registration order. The collision flags from the last move are kept for Grounded, along with
 * the latest position and a per-instance number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("GALNENIX Character/Character Moving")]
[RequireComponent(typeof(CharacterState))]
[RequireComponent(typeof(CharacterController))]
public class CharacterMoving : MonoBehaviour
{
	public int charNum;
	/// <summary>
	/// Shared by all instances and never decreased, so charNum numbers characters 1, 2, 3 in the
	/// order their Start runs.
	/// </summary>
	private static int numCharacters;
	
    private CollisionFlags collisionFlags;
	public Vector3 position;
	public Vector3 oldpos;
	private Vector3 randVec;
	
    public float positionY = 0.5f;
	
	private float gravity;
	
	public Vector3 movement;
	
	private bool paused;
	
	public LayerMask stuckIgnoreLayers = 1 << 1;
	
	public float maxGravity = 30;

	public bool Grounded
	{
		get
		{
			// Reflects only the most recent Move; it is true if that move touched something
			// beneath the controller.
			return (collisionFlags & CollisionFlags.Below) != 0;
		}
	}

	public float Gravity
	{
		get { return gravity; }
		set { gravity = value; }
	}

	//get the character state to check the current state, INCLUDES speeds, jump heights, etc.
	protected CharacterState charState;
	private CharacterController controller;
	
	private List<IApplyToMovement> movements = new List<IApplyToMovement>();

	private List<IAfterMovement> afterMovements = new List<IAfterMovement>();
	
	public void Start()
	{
		// Gravity starts at its maximum; other components may change it through the Gravity
		// property.
		gravity = maxGravity;
		numCharacters ++;
		charNum = numCharacters;
		charState = GetComponent<CharacterState>();
		controller = GetComponent<CharacterController>();
		StartCoroutine("awesomeUnstuck");
	}

	public void AddMovement(IApplyToMovement movement)
	{
		movements.Add(movement);
	}
	
	public void AddAfterMovement(IAfterMovement movement)
	{
		afterMovements.Add(movement);
	}
	
	public IEnumerator awesomeUnstuck()
	{
		yield break;
	}
	
	
	public void DidPause(bool pause)
	{
		paused = pause;
	}
	
	/// <summary>
	/// Moves the controller by the summed movement, keeps its collision flags and position, then
	/// runs the after-movement updates. Nothing moves while the game is paused.
	/// </summary>
	public void Update()
	{
		if (!paused)
		{
			movement = UpdateMovement();
			collisionFlags = controller.Move(movement);
			position = transform.position;
			foreach(IAfterMovement afterMovement in afterMovements)
			{
				afterMovement.UpdateAfterMovement();
			}
		}
	}

	private Vector3 UpdateMovement()
	{
		Vector3 movement = Vector3.zero;
		
		foreach(IApplyToMovement applyToMovement in movements)
		{
			movement = movement + applyToMovement.Movement();
		}

        // Components return per-second velocities; at 60 frames per second a sum of (0, 0, 6)
        // becomes (0, 0, 0.1) for this frame.
        movement *= Time.deltaTime;
		
		Debug.DrawRay(position, movement.normalized, Color.blue);
		
        return movement;
	}
}
