/*
 * Drives the player on the first level through the Game helpers to check walking, running,
 * falling, jumping, swimming, sliding, platforms and pushing. Level sets a known start: the enemy
 * is removed, and the player is placed at (20, 0, -30) and given time to settle. Most tests set
 * input axes or buttons, run the engine for a stretch of seconds, and read back the transform, the
 * CharacterState flags, the animation clips and the CharacterMoving values. Slopes, platforms and
 * crates are built on the spot with the Scenes helpers.
 */
using UnityEngine;
using Xunit;

/// <summary>The player's movement through CharacterMoving's pass and the controller physics.</summary>
public class MovementTests : Game
{
	static CharacterMoving Moving { get { return Player.GetComponent<CharacterMoving>(); } }
	static PlayerDirection Direction { get { return Player.GetComponent<PlayerDirection>(); } }
	static Animation Clips { get { return Player.animation; } }

	/// <summary>
	/// Removes the enemy so that it cannot push or hit the player, then puts the player at a known
	/// flat spot.
	/// </summary>
	static void Level()
	{
		Load(Scenes.FirstLevel);
		Object.Destroy(GameObject.Find("Enemy"));
		Place(new Vector3(20, 0, -30));
		Engine.Run(0.2f);
	}

	static void Place(Vector3 position)
	{
		Player.transform.position = position;
		Engine.Run(0.1f);
	}

	/// <summary>
	/// Allows ±0.05 on positions that come from frame-by-frame movement.
	/// </summary>
	static void Near(float expected, float actual)
	{
		Assert.InRange(actual, expected - 0.05f, expected + 0.05f);
	}

	class FallCounter : MonoBehaviour
	{
		public int count;
		public void DidFall() { count++; }
	}

	[Fact]
	public void TheAxesWalkAndRunRelativeToTheCameraAndTheAnimationsFollowTheSpeed()
	{
		Level();
		Assert.True(Clips.IsPlaying("idle"));
		Input.SetAxis("Vertical", 0.5f);
		Engine.Run(0.5f);
		// Half forward stick gives move speed 3.5, half of the 7 that full stick gives. The walk
		// clip plays at 3.5 * 0.18 + 0.22 = 0.85, and in 0.5 s z moves from -30 to -28.25.
		Assert.Equal(3.5f, Direction.MoveSpeed, 3);
		Assert.True(Clips.IsPlaying("walk"));
		Assert.Equal(3.5f * 0.18f + 0.22f, Clips["walk"].speed, 3);
		Near(-30f + 3.5f * 0.5f, Player.transform.position.z);

		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 1);
		Engine.Run(0.5f);
		Assert.True(Clips.IsPlaying("run"));
		// Full sideways stick runs at 7, moving x from 20 to 23.5 in 0.5 s and turning the player
		// to face 90 degrees.
		Near(20f + 7f * 0.5f, Player.transform.position.x);
		Assert.Equal(90f, Player.transform.eulerAngles.y, 1);

		PlayerState.CurrentRunSpeedModifier = 2;
		Engine.Step();
		// The run modifier multiplies the speed, 7 * 2 = 14, while attacking brings it down to
		// 3.5.
		Assert.Equal(14f, Direction.MoveSpeed, 3);
		PlayerState.CurrentRunSpeedModifier = 1;
		PlayerState.Attacking = true;
		Engine.Step();
		Assert.Equal(3.5f, Direction.MoveSpeed, 3);
		PlayerState.Attacking = false;

		PlayerState.Freezing = true;
		Vector3 frozen = Player.transform.position;
		Engine.Run(0.5f);
		Assert.Equal(frozen, Player.transform.position);
		PlayerState.Freezing = false;
		Input.SetAxis("Horizontal", 0);
		Engine.Run(0.2f);
		Assert.True(Clips.IsPlaying("idle"));
	}

	[Fact]
	public void GravityHoldsThePlayerDownAndAFallIsSentOnlyAfterTheWait()
	{
		Level();
		Assert.True(Moving.Grounded);
		// On the ground, vertical movement is a small constant push of -0.01 per second to keep
		// the controller grounded.
		Assert.Equal(-0.01f * Time.deltaTime, Moving.movement.y, 6);

		FallCounter falls = Player.AddComponent<FallCounter>();
		Player.transform.position = new Vector3(20, 6, -30);
		// Dropped from a height of 6, the player is not yet Falling after 0.1 s but is after 0.3
		// s, so the fall is reported only after a short wait.
		Engine.Run(0.1f);
		Assert.False(PlayerState.Falling);
		Engine.Run(0.2f);
		Assert.True(PlayerState.Falling);
		Assert.True(PlayerState.InAir());
		Assert.True(Clips.IsPlaying("fall"));

		ParticleEmitter dust = Player.GetComponent<PlayerAnimations>().landingParticle;
		Engine.Run(0.5f);
		Assert.False(PlayerState.Falling);
		Assert.Equal(0f, Player.transform.position.y, 3);
		Assert.True(Clips.IsPlaying("land"));
		// A single fall produces exactly one DidFall message, and the landing dust stops emitting
		// within half a second.
		Assert.Equal(1, falls.count);
		Assert.True(dust.emit);
		Engine.Run(0.5f);
		Assert.False(dust.emit);
	}

	[Fact]
	public void JumpDoubleJumpAndTheirSounds()
	{
		Level();
		// Raising the peak speed lets the later double jump happen while the player is still
		// rising.
		Player.GetComponent<PlayerVertical>().JumpPeakForDoubleJump = 10f;
		Press("Jump");
		Assert.True(PlayerState.Jumping);
		Assert.True(Clips.IsPlaying("jump"));
		// The take-off speed is sqrt(2 * 2.6 * 30) ≈ 12.49, which is the speed needed to reach a
		// height of 2.6 under gravity 30.
		Near(Mathf.Sqrt(2 * 2.6f * 30f), Moving.movement.y / Time.deltaTime);
		Assert.Equal(1, Played("jump"));

		Press("Jump");
		// An immediate second press does not double jump; only the press 0.3 s later does.
		Assert.False(PlayerState.DoubleJumping);
		Assert.Equal(1, Played("double_jump"));
		Engine.Run(0.3f);
		Press("Jump");
		Assert.True(PlayerState.DoubleJumping);
		Assert.True(Clips.IsPlaying("double_jump"));
		float height = Player.transform.position.y;
		Engine.Run(0.1f);
		Press("Jump");
		Engine.Run(0.1f);
		Assert.True(Player.transform.position.y > height);
		Engine.Run(2f);
		Assert.False(PlayerState.Jumping);
		Assert.False(PlayerState.DoubleJumping);

		PlayerState.Freezing = true;
		// A jump pressed while frozen is ignored.
		Press("Jump");
		Assert.False(PlayerState.Jumping);
		PlayerState.Freezing = false;

		// A press a few frames before landing jumps again on landing.
		Press("Jump");
		Engine.Run(0.2f);
		Press("Jump");
		Assert.True(PlayerState.DoubleJumping);
		while (Player.transform.position.y > 0.4f) Engine.Step();
		Press("Jump");
		Engine.Run(0.1f);
		Assert.True(PlayerState.Jumping);
		Assert.False(PlayerState.DoubleJumping);
		Assert.True(Player.transform.position.y > 0.5f);
	}

	[Fact]
	public void AJumpPadLaunchesAndASlamPushesEvenAFrozenPlayer()
	{
		Level();
		GameObject pad = GameObject.Find("JumpPad");
		// The player is placed 3 units past the pad and walks back onto it.
		Place(pad.transform.position + new Vector3(0, 0, 3));
		Input.SetAxis("Vertical", -1);
		Engine.Run(0.4f);
		Input.SetAxis("Vertical", 0);
		Assert.True(pad.animation.IsPlaying("jump"));
		Assert.True(pad.GetComponent<AudioSource>().isPlaying);
		Assert.True(PlayerState.Jumping);
		Assert.True(Player.transform.position.y > 3f);
		Engine.Run(4f);

		Place(new Vector3(20, 0, -30));
		PlayerState.Freezing = true;
		PlayerState.Blocking = true;
		// A slam moves the player even while frozen and blocking, leaving them airborne and
		// between 21 and 24 on x. The player then stops and stays there.
		Player.GetComponent<CharacterDirection>().Slam(new Vector3(10, 0, 0));
		Engine.Run(0.2f);
		Assert.True(PlayerState.Jumping);
		Engine.Run(0.4f);
		Assert.InRange(Player.transform.position.x, 21f, 24f);
		Vector3 stopped = Player.transform.position;
		Engine.Run(0.5f);
		Assert.Equal(stopped.x, Player.transform.position.x, 3);
	}

	static GameObject Slope(float degrees)
	{
		// The box is tipped around z by the given angle, with its middle under the drop point
		// (-20, 7, -20).
		GameObject slope = Scenes.Ground("Slope", new Vector3(-20, 5, -20), new Vector3(20, 1, 10));
		slope.transform.rotation = Quaternion.Euler(0, 0, degrees);
		return slope;
	}

	[Fact]
	public void ASteepSlopeSlidesThePlayerDownAndFlatGroundEndsTheSlide()
	{
		Level();
		Slope(60);
		Place(new Vector3(-20, 7, -20));
		Assert.False(PlayerState.Sliding);
		Engine.Run(0.7f);
		Assert.True(PlayerState.Sliding);
		Assert.True(Clips.IsPlaying("fall"));
		// Jump is ignored while sliding, and the slide carries the player down towards lower x
		// until flat ground ends it.
		Press("Jump");
		Assert.False(PlayerState.Jumping);
		Assert.True(Player.transform.position.x < -21f);
		Engine.Run(1.5f);
		Assert.False(PlayerState.Sliding);
		Assert.True(Clips.IsPlaying("land") || Clips.IsPlaying("idle"));
		Near(0f, Player.transform.position.y);
	}

	[Fact]
	public void SlopeAnglesRoundUpToFivesBeforeTheyAreCompared()
	{
		Level();
		// 46 degrees must slide like a steeper slope while exactly 45 must not, so the limit sits
		// at 45 in steps of five.
		GameObject slope = Slope(46);
		Place(new Vector3(-20, 7, -20));
		Assert.True(Ever(() => PlayerState.Sliding, 2f));

		Object.Destroy(slope);
		Slope(45);
		Place(new Vector3(-20, 7, -20));
		Assert.False(Ever(() => PlayerState.Sliding, 2f));
	}

	[Fact]
	public void ThePlayerSwimsDivesSurfacesAndJumpsOutOfTheWater()
	{
		Level();
		// This spot is in the water; entering it sets gravity to 1 and spawns a splash.
		Place(new Vector3(35, 1, 10));
		Engine.Run(0.6f);
		Assert.True(PlayerState.InWater);
		Assert.True(PlayerState.Swimming);
		Assert.Equal(1f, Moving.Gravity);
		Assert.True(GameObject.Find("BigSplash(Clone)"));
		Assert.True(Clips.IsPlaying("swim_idle"));

		// Holding Block dives below the surface, and underwater bubbles appear.
		Input.SetButton("Block", true);
		Engine.Run(0.5f);
		Input.SetButton("Block", false);
		Assert.False(PlayerState.AtWaterSurface);
		Assert.True(GameObject.Find("UnderwaterBubbles(Clone)"));
		Input.SetAxis("Horizontal", 1);
		Engine.Run(2f);
		Input.SetAxis("Horizontal", 0);
		Assert.True(PlayerState.Swimming);
		Assert.InRange(Player.transform.position.x, 35f, 40f);
		// Holding Jump rises to the surface. There gravity becomes 0, surface waves start and the
		// bubbles are removed.
		Input.SetButton("Jump", true);
		Engine.Run(1f);
		Input.SetButton("Jump", false);
		Engine.Step();
		Assert.True(PlayerState.AtWaterSurface);
		Assert.Equal(0f, Moving.Gravity);
		Assert.True(GameObject.Find("SurfaceWaves(Clone)").GetComponent<ParticleEmitter>().emit);
		Assert.False(GameObject.Find("UnderwaterBubbles(Clone)"));

		Input.SetAxis("Vertical", 1);
		Engine.Run(0.5f);
		// At the surface, full forward stick covers about 3.5 units in half a second.
		Assert.Equal(10f + 3.5f, Player.transform.position.z, 0);
		Assert.True(Clips.IsPlaying("swim_forward"));
		Input.SetAxis("Vertical", 0);
		// Jump at the surface leaves the water and restores gravity to 30.
		Press("Jump");
		Assert.False(PlayerState.Swimming);
		Assert.True(PlayerState.Jumping);
		Assert.Equal(30f, Moving.Gravity);
	}

	[Fact]
	public void GroundJustUnderASurfaceSwimmerOrLeavingTheWaterEndsTheSwim()
	{
		Level();
		Place(new Vector3(35, 1, 10));
		Engine.Run(0.6f);
		Input.SetButton("Jump", true);
		Engine.Run(1f);
		Input.SetButton("Jump", false);
		Assert.True(PlayerState.AtWaterSurface);
		// Ground placed 0.55 below a surface swimmer is close enough to end the swim.
		Scenes.Ground("Shelf", Player.transform.position + new Vector3(0, -0.55f, 0), Vector3.one);
		Engine.Step();
		Assert.False(PlayerState.Swimming);

		Place(new Vector3(35, 1, -10));
		Engine.Run(0.6f);
		Assert.True(PlayerState.Swimming);
		// Taking the player out of the water ends both InWater and Swimming and restores gravity
		// to 30.
		Player.transform.position = new Vector3(20, 0, -30);
		Engine.Run(0.1f);
		Assert.False(PlayerState.InWater);
		Assert.False(PlayerState.Swimming);
		Assert.Equal(30f, Moving.Gravity);
	}

	[Fact]
	public void AMovingPlatformCarriesThePlayerUntilItStepsOff()
	{
		Level();
		GameObject platform = Scenes.Ground("Platform", new Vector3(10, 2, 10), new Vector3(4, 1, 4));
		Place(new Vector3(10, 2.5f, 10));
		// Thirty frames of 0.05 along x and 2 degrees of turn carry the player 1.5 units, to x
		// 11.5, and turn them to face 60 degrees.
		for (int i = 1; i <= 30; i++)
		{
			platform.transform.position += new Vector3(0.05f, 0, 0);
			platform.transform.rotation = Quaternion.Euler(0, i * 2, 0);
			Engine.Step();
		}
		Assert.Equal(11.5f, Player.transform.position.x, 1);
		Near(60f, Player.transform.eulerAngles.y);

		Input.SetAxis("Horizontal", 1);
		Engine.Run(1f);
		Input.SetAxis("Horizontal", 0);
		Vector3 off = Player.transform.position;
		// Once the player has walked off, moving the platform no longer moves them.
		platform.transform.position += new Vector3(0, 0, 3);
		Engine.Run(0.2f);
		Assert.Equal(off.z, Player.transform.position.z, 1);
	}

	[Fact]
	public void WalkingIntoABodyPushesItSidewaysButNotDownwards()
	{
		Level();
		GameObject crate = Scenes.Make("Crate", new Vector3(20, 0.5f, -27));
		Scenes.Box(crate, Vector3.one, false);
		Rigidbody body = crate.AddComponent<Rigidbody>();
		Input.SetAxis("Vertical", 1);
		Engine.Run(0.3f);
		Input.SetAxis("Vertical", 0);
		// The body is pushed along the walk direction only, with no vertical part.
		Assert.Equal(new Vector3(0, 0, 3.5f), body.velocity);

		body.velocity = Vector3.zero;
		Player.transform.position = new Vector3(20, 3, crate.transform.position.z);
		// A player dropped onto the crate pushes it no further than this angle allows, so the
		// crate gets no sideways velocity.
		Player.GetComponent<CharacterPushBodies>().downWardsPushAngle = -0.2f;
		Engine.Run(0.5f);
		Assert.Equal(0f, body.velocity.x, 3);
		Assert.Equal(0f, body.velocity.z, 3);
	}

	[Fact]
	public void PausingStopsTheMovingPass()
	{
		Level();
		// While paused, input does not move the player; resuming lets the same input move them.
		Player.SendMessage("DidPause", true);
		Input.SetAxis("Vertical", 1);
		Engine.Run(0.3f);
		Assert.Equal(-30f, Player.transform.position.z, 3);
		Player.SendMessage("DidPause", false);
		Engine.Run(0.3f);
		Assert.True(Player.transform.position.z > -29f);
	}

	[Fact]
	public void StateFlagsFollowTheMessages()
	{
		// A bare state component is used here, so only the message methods change its flags.
		CharacterState state = new GameObject("State").AddComponent<CharacterState>();
		Assert.False(state.InAir());
		Assert.True(state.Grounded());
		state.InWater = true;
		Assert.False(state.Grounded());
		state.DidJump();
		Assert.True(state.InAir());
		Assert.True(state.ReadyToDoubleJump());
		state.DidDoubleJump();
		Assert.False(state.ReadyToDoubleJump());
		state.DidLand();
		Assert.False(state.InAir() || state.InWater || state.Jumping || state.DoubleJumping);
		state.DidHang();
		Assert.True(state.InAir());
		Assert.False(state.ReadyToDoubleJump());
		state.Sliding = true;
		state.DidFall();
		Assert.False(state.Sliding);
		Assert.True(state.ReadyToDoubleJump());
		state.DidSuperJump();
		Assert.True(state.Jumping);
		state.DidLandInWater();
		Assert.True(state.Swimming);
		Assert.False(state.Jumping || state.Falling);
		state.DidLandOnSlide();
		Assert.False(state.Swimming);
		state.Blocking = true;
		state.Die();
		Assert.True(state.Idle && state.Freezing && state.Invulnerable);
		Assert.False(state.Blocking || state.Hanging);
		// DidSpawn keeps the character frozen for its delay: still frozen at 0.4 s and free at 0.6
		// s.
		state.StartCoroutine(state.DidSpawn(0.5f));
		Engine.Run(0.4f);
		Assert.True(state.Freezing);
		Engine.Run(0.2f);
		Assert.False(state.Freezing);
	}

	[Fact]
	public void ASpeedModifierIsRestoredAfterItsTime()
	{
		Level();
		// One pill doubles the run modifier for about a second: it is still 2 at 0.9 s and back to
		// 1 at 1.1 s.
		Player.GetComponent<PlayerStatusManager>().IncreaseSpeed(1f);
		Assert.Equal(2f, PlayerState.CurrentRunSpeedModifier);
		Engine.Run(0.9f);
		Assert.Equal(2f, PlayerState.CurrentRunSpeedModifier);
		Engine.Run(0.2f);
		Assert.Equal(1f, PlayerState.CurrentRunSpeedModifier);

		// A second pill taken during the first keeps the speed until it ends too.
		Player.GetComponent<PlayerStatusManager>().IncreaseSpeed(1f);
		Engine.Run(0.5f);
		Player.GetComponent<PlayerStatusManager>().IncreaseSpeed(1f);
		Engine.Run(0.6f);
		// The second pill, taken at 0.5 s, keeps the modifier at 2 past the first pill's end at
		// 1.0 s. It returns to 1 by 1.6 s, after the second pill's second is up.
		Assert.Equal(2f, PlayerState.CurrentRunSpeedModifier);
		Engine.Run(0.5f);
		Assert.Equal(1f, PlayerState.CurrentRunSpeedModifier);
	}

	[Fact]
	public void CharactersAreNumberedInSpawnOrder()
	{
		Load(Scenes.FirstLevel);
		int player = Moving.charNum;
		// The enemy gets the next number after the player, and a copy spawned later gets the one
		// after that.
		Assert.Equal(player + 1, GameObject.Find("Enemy").GetComponent<CharacterMoving>().charNum);
		GameObject copy = (GameObject)Object.Instantiate(GameObject.Find("Enemy"), new Vector3(-25, 0, 45), Quaternion.identity);
		Engine.Step();
		Assert.Equal(player + 2, copy.GetComponent<CharacterMoving>().charNum);
	}
}
