/*
 * Drives the character's legacy Animation clips from CharacterState. Start sets each clip's layer
 * and wrap mode and fetches the sibling components. Update then picks swim, run, walk or idle from
 * the current speed each frame. The public Did* methods and ApplyDamage play one-shot clips when
 * invoked. Locomotion clips share layer -1, so jump, fall, land and hit clips on layers 10 and 20
 * override them while they play.
 */
using UnityEngine;

[AddComponentMenu ("GALNENIX Characters/Character Animation")]
[RequireComponent(typeof(CharacterState))]
public class CharacterAnimation : MonoBehaviour
{
	protected CharacterState charState;
	protected CharacterDirection charDirection;
	protected CharacterSwimming charSwimming;
	
	public float walkAnimationSpeed = 1f;
	
	public float runAnimationSpeed = 1f;
	
	public void Start ()
	{
		animation["run"].layer = -1;
		animation["run"].speed = runAnimationSpeed;
		
		animation["walk"].layer = -1;
		animation["walk"].speed = walkAnimationSpeed;
		
		animation["idle"].layer = -1;
		
		animation["block_idle"].layer = -1;
		animation["block_idle"].wrapMode = WrapMode.Loop;
		
		animation["swim_forward"].layer = -1;
		animation["swim_idle"].layer = -1;
		
		// Keeps the layer -1 loops at matching normalized time, so crossfades between walk, run
		// and idle do not jump mid-stride.
		animation.SyncLayer(-1);
		
		animation["block_hit"].layer = 0;
		animation["block_hit"].wrapMode = WrapMode.Once;
		
		animation["jump"].layer = 10;
		animation["jump"].wrapMode = WrapMode.ClampForever;

		animation["double_jump"].layer = 20;
		animation["double_jump"].wrapMode = WrapMode.Once;

		animation["gothit"].layer = 10;
		animation["gothit"].wrapMode = WrapMode.Once;
		
		animation["fall"].layer = 10;
		animation["fall"].wrapMode = WrapMode.Loop;
		
		
		animation["land"].layer = 10;
		animation["land"].wrapMode = WrapMode.Once;
		
		
		animation["punch1"].wrapMode = WrapMode.Once;
		animation["punch2"].wrapMode = WrapMode.Once;
		animation["punch3"].wrapMode = WrapMode.Once;
		animation["punch4"].wrapMode = WrapMode.Once;
		
		
		animation.Stop();
		animation.Play("idle");
		
		charState = GetComponent<CharacterState>();
		charDirection = GetComponent<CharacterDirection>();
		charSwimming = GetComponent<CharacterSwimming>();
	}
	
	public void Update()
	{
		// While freezing, nothing is changed, so whatever clips are playing carry on.
		if (!charState.Freezing)
		{
			float movingSpeed = charDirection.MoveSpeed;
			if (charState.Swimming)
			{
				movingSpeed = charSwimming.SwimSpeed;
				// With a MaxRunSpeed of 8, swim speeds of 2 and above use swim_forward.
				if (movingSpeed >= charState.MaxRunSpeed/4f)
				{
					// Playback speed grows with movement speed; at 4 it is 4 × 0.18 + 0.22 = 0.94.
					animation["swim_forward"].speed = (movingSpeed * .18f) + .22f;
					animation.CrossFade("swim_forward");
					// Fading fall to weight 0 removes a fall clip left over from being in the air.
					animation.Blend("fall", 0f);
				}
				else
				{
					animation.CrossFade("swim_idle", .8f);
					animation.Blend("fall", 0f);
				}
			}
			else if (!charState.InAir())
			{
				// Running starts within 1 of the top speed; with a MaxRunSpeed of 8, speeds from 7
				// run and lower speeds above 0.1 walk.
				if (movingSpeed >= (charState.MaxRunSpeed - 1f))
				{
					animation.CrossFade("run");
					animation.Blend("land", 0f);
				}
				else if (movingSpeed > 0.1f)
				{
					animation["walk"].speed = (movingSpeed * .18f) + .22f;
					animation.CrossFade("walk");
					animation.Blend("land", 0f);
				}
				else
				{
					// StopSameLayer fades out walk and run instead of blending idle with them.
					animation.CrossFade("idle", .25f, PlayMode.StopSameLayer);
				}
			}
		}
	}
	public void StopAnimations()
	{
		animation.Stop();
	}
	
	public void DidSlide (float slide)
	{
		if (charState.Sliding)
		{
			animation.Play("fall");
		}
	}
	
	public void DidFall ()
	{
		animation.CrossFade("fall", .25f);
	}
	
	public void DidHang ()
	{
		animation.CrossFade("fall", .4f);
	}

	public void DidDoubleJump ()
	{
		animation.CrossFade("double_jump", .2f);
	}
	
	public void DidJump ()
	{
		animation.Play("jump");
	}
	
	public void DidSuperJump ()
	{
		animation.Play("jump");		
	}
	
	public void DidLand ()
	{
		if (!charState.Sliding)
		{
			animation.Play("land");
		}
	}
	
	/// <summary>
	/// Returns true only when the gothit clip plays; a blocked or ignored hit returns false.
	/// </summary>
	public bool ApplyDamage ()
	{
		if (!charState.Invulnerable)
		{
			if (charState.Blocking)
			{
				//hit animation
				animation.Play("block_hit");
				return false;
			}
			else
			{
				animation.Play("gothit");
				return true;
			}
		}
		return false;
	}
	
	public void DidBlock ()
	{
		animation.Play("block_idle", PlayMode.StopAll);
	}
	
}
