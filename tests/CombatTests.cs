/*
 * Drives the first level through scripted input and simulated time to check melee combos,
 * blocking, player damage and regeneration, death and respawn at checkpoints, booty, enemy
 * behaviour, breakable crates, explosions, projectiles and kill volumes. Most tests start from
 * Level, which loads the level, can remove the enemy, puts the player at (20, 0, -30) and runs 0.3
 * s. They then advance the engine with Engine.Step and Engine.Run and assert on component state,
 * animations, spawned effect objects and sound counts. Crate and ExplosionPrefab build extra
 * objects in code, so damage and push numbers can be checked against known positions.
 */
using UnityEngine;
using Xunit;

/// <summary>Combat, health, death and respawn, booty, enemies and breakable things.</summary>
public class CombatTests : Game
{
	/// <summary>
	/// Looked up by name on every read rather than cached, so tests see the current object,
	/// including its absence after the enemy dies.
	/// </summary>
	static GameObject Enemy { get { return GameObject.Find("Enemy"); } }
	static PlayerStatusManager Status { get { return PlayerStatusManager.Instance; } }

	static void Level(bool withEnemy)
	{
		Load(Scenes.FirstLevel);
		// Destroying the enemy right after the load keeps it out of tests that only need the
		// player. The 0.3 s run lets the scene go through its first frames with the player already
		// at its test position.
		if (!withEnemy) Object.Destroy(Enemy);
		Player.transform.position = new Vector3(20, 0, -30);
		Engine.Run(0.3f);
	}

	/// <summary>The enemy frozen just in front of the player, in reach of its attack.</summary>
	static GameObject Target()
	{
		Level(true);
		// The extra second passes before the enemy is moved 1.6 units along +z from the player.
		// The single step after freezing lets that setup take effect before the caller's first
		// press.
		Engine.Run(1f);
		Enemy.transform.position = Player.transform.position + new Vector3(0, 0, 1.6f);
		Enemy.GetComponent<CharacterState>().Freezing = true;
		Engine.Step();
		return Enemy;
	}

	static GameObject Crate(Vector3 position)
	{
		GameObject crate = Scenes.Make("Crate", position);
		Scenes.Box(crate, Vector3.one, false);
		// Hit points start at 100, as the explosion test's untouched far crate shows.
		crate.AddComponent<DestroyableEntity>();
		return crate;
	}

	[Fact]
	public void AttackPlaysTheComboDamagesAfterItsDelayAndQueuesTheNextStep()
	{
		GameObject enemy = Target();
		CharacterAttack attack = Player.GetComponent<CharacterAttack>();
		// The first press starts punch1 in the same frame, on layer 15 at speed 1.5, with the
		// sparkle and trail on. Health is still 100 because the hit comes after a delay.
		Press("Attack");
		Assert.True(Player.animation.IsPlaying("punch1"));
		Assert.Equal(15, Player.animation["punch1"].layer);
		Assert.Equal(1.5f, Player.animation["punch1"].speed);
		Assert.True(attack.bladeSparkle.emit);
		Assert.True(attack.bladeTrail.enabled);
		Assert.Equal(100, enemy.GetComponent<EnemyDamage>().health);

		// Within 0.1 s the hit lands: 100 drops to 80, so one punch does 20 damage. The enemy goes
		// to GotHit, is slammed, and a HitFx clone appears.
		Engine.Run(0.1f);
		Assert.Equal(80, enemy.GetComponent<EnemyDamage>().health);
		Assert.Equal(EnemyState.GotHit, enemy.GetComponent<EnemyBehaviour>().State);
		Assert.True(enemy.GetComponent<CharacterDirection>().slammed);
		Assert.True(GameObject.Find("HitFx(Clone)"));

		// A press during punch1 is queued, not played at once, and punch2 starts only after the
		// 0.5 s run. After 2.5 s more with no press the attack ends, the effects switch off and
		// idle plays.
		Press("Attack");
		Assert.False(Player.animation.IsPlaying("punch2"));
		Engine.Run(0.5f);
		Assert.True(Player.animation.IsPlaying("punch2"));
		Engine.Run(2.5f);
		Assert.False(PlayerState.Attacking);
		Assert.False(attack.bladeSparkle.emit);
		Assert.False(attack.bladeTrail.enabled);
		Assert.True(Player.animation.IsPlaying("idle"));
	}

	[Fact]
	public void TheComboStartsOverAfterItsIdleWindowAndWrapsAfterTheLastStep()
	{
		Level(false);
		// Presses 0.7 s apart walk punch1 to punch4, and the fifth wraps back to punch1, so the
		// combo has four steps.
		for (int step = 1; step <= 5; step++)
		{
			Press("Attack");
			Assert.True(Player.animation.IsPlaying("punch" + (step == 5 ? 1 : step)));
			Engine.Run(0.7f);
		}
		// Gaps of 1.5 s between presses restart the combo, so the last press plays punch1 again
		// rather than punch2.
		Engine.Run(1.5f);
		Press("Attack");
		Engine.Run(1.5f);
		Press("Attack");
		Assert.True(Player.animation.IsPlaying("punch1"));

		// A press queued before a block is dropped, so the next attack does not chain it.
		Engine.Run(0.2f);
		Press("Attack");
		Input.SetButton("Block", true);
		Engine.Run(0.5f);
		Input.SetButton("Block", false);
		Engine.Run(1.5f);
		Press("Attack");
		Engine.Run(0.7f);
		// Attacking being false 0.7 s after the fresh press shows that no second step was chained
		// from the press made before the block.
		Assert.False(PlayerState.Attacking);
	}

	[Fact]
	public void HitsPushControllersAndBodiesAndSendTheAttacksDamageKind()
	{
		GameObject enemy = Target();
		// The enemy blocks, so the hit shows BlockFx and still slams it, but leaves its health at
		// 100.
		enemy.GetComponent<CharacterState>().Blocking = true;
		// The crate sits 1 unit toward -x and 1.5 ahead of the player, inside the swing. It is
		// pushed further toward -x and loses 20 of its 100 hit points.
		GameObject crate = Crate(Player.transform.position + new Vector3(-1f, 0.5f, 1.5f));
		crate.GetComponent<DestroyableEntity>().explosionDamageTakenSounds = new AudioClip[] { Scenes.Sound("crack") };
		// With the attack set to Explosion, the crate plays its explosion damage sound, counted
		// once as crack.
		Player.GetComponent<CharacterAttack>().typeOfAttack = DamageType.Explosion;
		Engine.Step();
		Press("Attack");
		Engine.Run(0.15f);
		Assert.True(GameObject.Find("BlockFx(Clone)"));
		Assert.True(enemy.GetComponent<CharacterDirection>().slammed);
		Assert.Equal(100, enemy.GetComponent<EnemyDamage>().health);
		Assert.True(crate.rigidbody.velocity.x < 0f);
		Assert.Equal(80f, crate.GetComponent<DestroyableEntity>().hitPoints);
		Assert.Equal(1, Played("crack"));
	}

	[Fact]
	public void HoldingBlockBlocksUnlessFrozenOrInAPausingMenu()
	{
		Level(false);
		ParticleEmitter sparkle = Player.GetComponent<CharacterAttack>().bladeSparkle;
		// Holding Block starts blocking on the next step, with block_idle, the sparkle and one
		// block sound. The sound is not repeated while the button stays held.
		Input.SetButton("Block", true);
		Engine.Step();
		Assert.True(PlayerState.Blocking);
		Assert.True(Player.animation.IsPlaying("block_idle"));
		Assert.True(sparkle.emit);
		Assert.Equal(1, Played("block"));
		Engine.Run(0.2f);
		Assert.Equal(1, Played("block"));

		// Freezing drops the block and the sparkle even though Block is still held.
		PlayerState.Freezing = true;
		Engine.Step();
		Assert.False(PlayerState.Blocking);
		Assert.False(sparkle.emit);
		PlayerState.Freezing = false;
		Engine.Step();
		// While the main menu shows, releasing Block is not acted on, so Blocking keeps its true
		// value from the step before.
		Hud<MainMenuGUI>().EnableGUI = true;
		Input.SetButton("Block", false);
		Engine.Step();
		Assert.True(PlayerState.Blocking);
	}

	[Fact]
	public void DamageFlashesRemovesHealthWarnsWhenLowAndRegeneratesFiveSecondsAfterTheLastHit()
	{
		Level(false);
		AudioSource low = Status.lowHealthAudioSource;
		// 50 - 35 leaves 15, low enough to start the warning sound. The hurt sound plays at once,
		// and the HurtFlash renderer is on after one step.
		Player.SendMessage("ApplyMeleeDamage", 35);
		Assert.Equal(15, PlayerStatusManager.currentHealth);
		Assert.True(low.isPlaying);
		Assert.Equal(1, Played("hurt"));
		Engine.Step();
		Assert.True(GameObject.Find("HurtFlash").renderer.enabled);

		Engine.Run(4f);
		// The hit at 4 s restarts the wait. 4.9 s after it health is still 14; by 5.1 s
		// regeneration has added one point; 1.5 s later health has reached 20.
		Player.SendMessage("ApplyExplosionDamage", 1);
		Engine.Run(4.9f);
		Assert.Equal(14, PlayerStatusManager.currentHealth);
		Engine.Run(0.2f);
		Assert.Equal(15, PlayerStatusManager.currentHealth);
		Engine.Run(1.5f);
		Assert.Equal(20, PlayerStatusManager.currentHealth);
		Assert.True(low.isPlaying);
		// At 20 the warning still plays, and one more point, to 21, stops it.
		Status.AddHealth(1);
		Assert.False(low.isPlaying);
	}

	[Fact]
	public void InvulnerableOrBlockingTakesNoDamageAndNothingAtOrBelowZeroCounts()
	{
		Level(false);
		// Each guard is cleared before the next call, so only one is on at a time. None of the
		// four calls, including 0 and -5, changes the starting 50 or plays hurt.
		PlayerState.Invulnerable = true;
		Player.SendMessage("ApplyMeleeDamage", 10);
		PlayerState.Invulnerable = false;
		PlayerState.Blocking = true;
		Player.SendMessage("ApplyFallingDamage", 10);
		PlayerState.Blocking = false;
		Player.SendMessage("ApplyExplosionDamage", 0);
		Player.SendMessage("ApplyExplosionDamage", -5);
		Assert.Equal(50, PlayerStatusManager.currentHealth);
		Assert.Equal(0, Played("hurt"));
	}

	[Fact]
	public void DeathFadesOutRespawnsAtTheCheckpointFadesInAndBurstsItsParticles()
	{
		Level(false);
		FullScreenBackgroundGUI screen = Hud<FullScreenBackgroundGUI>();
		Player.transform.rotation = Quaternion.Euler(0, 90, 0);
		// GetAxis reads 1 before the fatal hit and 0 right after it, in the same frame. It returns
		// 0 for a set axis only after ResetInputAxes or a full input reset, so death resets the
		// input axes.
		Input.SetAxis("Horizontal", 1);
		Player.SendMessage("ApplyFallingDamage", 100);
		Assert.Equal(0f, Input.GetAxis("Horizontal"));
		Assert.True(PlayerState.Freezing);
		Assert.True(PlayerState.Invulnerable);
		Assert.True(screen.EnableGUI);
		Assert.InRange(screen.FullScreenAlpha, 0.95f, 1f);

		// One step later the player is one unit above the Respawn object, facing yaw 0 with no
		// move speed, and the camera is on its -z side.
		Engine.Step();
		Vector3 respawn = GameObject.Find("Respawn").transform.position;
		Assert.True(Vector3.Distance(respawn + Vector3.up, Player.transform.position) < 0.05f);
		Assert.Equal(0f, Player.transform.eulerAngles.y, 3);
		Assert.Equal(0f, Player.GetComponent<CharacterDirection>().MoveSpeed);
		Transform camera = GameObject.FindWithTag("MainCamera").transform;
		Assert.True(camera.position.z < Player.transform.position.z);
		// The fade drops from near 1 to between 0.3 and 0.7 over 0.5 s. It is done within 1.1 s,
		// when freezing and invulnerability end.
		Engine.Run(0.5f);
		Assert.InRange(screen.FullScreenAlpha, 0.3f, 0.7f);
		Assert.True(PlayerState.Freezing);
		Engine.Run(0.6f);
		Assert.False(screen.EnableGUI);
		Assert.False(PlayerState.Freezing);
		Assert.False(PlayerState.Invulnerable);
		// Health restarts between 0 and 2. The respawn particles burst 10 after another 0.5 s, and
		// 4 s later health has regenerated to 20.
		Assert.InRange(PlayerStatusManager.currentHealth, 0, 2);
		Assert.Equal(0, GameObject.Find("RSParticlesRespawn1").GetComponent<ParticleEmitter>().particleCount);
		Engine.Run(0.5f);
		Assert.Equal(10, GameObject.Find("RSParticlesRespawn1").GetComponent<ParticleEmitter>().particleCount);
		Engine.Run(4f);
		Assert.Equal(20, PlayerStatusManager.currentHealth);
	}

	[Fact]
	public void EnteringACheckpointMakesItCurrentAndSwapsThePlates()
	{
		Level(false);
		Respawn first = GameObject.Find("Respawn").GetComponent<Respawn>();
		Assert.Same(first, Respawn.CurrentRespawn);
		Assert.True(first.transform.Find("annha_plate").renderer.enabled);
		// Standing on the new checkpoint at (10, 0, -30) makes it current and hides its skull
		// plate and inactive particles. The old checkpoint then shows its own.
		Respawn second = Scenes.Checkpoint("Checkpoint", new Vector3(10, 0, -30), false);
		Engine.Step();
		Player.transform.position = new Vector3(10, 0, -30);
		Engine.Run(0.1f);
		Assert.Same(second, Respawn.CurrentRespawn);
		Assert.False(second.transform.Find("skull_plate").renderer.enabled);
		Assert.False(second.transform.Find("RSParticlesInactive").GetComponent<ParticleEmitter>().emit);
		Assert.False(first.transform.Find("annha_plate").renderer.enabled);
		Assert.True(first.transform.Find("skull_plate").renderer.enabled);
		Assert.True(first.transform.Find("RSParticlesInactive").GetComponent<ParticleEmitter>().emit);

		// The old skull plate is hidden by hand before the already current checkpoint is entered
		// again. It stays hidden, so entering the current checkpoint changes no plates.
		first.transform.Find("skull_plate").renderer.enabled = false;
		Player.transform.position = new Vector3(20, 0, -30);
		Engine.Run(0.1f);
		Player.transform.position = new Vector3(10, 0, -30);
		Engine.Run(0.1f);
		Assert.False(first.transform.Find("skull_plate").renderer.enabled);
	}

	[Fact]
	public void BootyAddsOrIsSpentOnlyWhenThereIsEnough()
	{
		Level(false);
		// Walking to (0, 0, 6) picks up the level's booty, giving 10.
		Player.transform.position = new Vector3(0, 0, 6);
		Engine.Run(0.1f);
		Assert.Equal(10, PlayerStatusManager.booty);

		BootyTrigger shop = new GameObject("Shop").AddComponent<BootyTrigger>();
		GameObject flash = Scenes.Flash("Bought", Player);
		// A price of 15 against 10 booty is refused: nothing is taken and the flash stays off.
		// With 20, 15 is taken, leaving 5, and the flash fires. repeatTrigger lets the same shop
		// fire twice.
		shop.amount = 15;
		shop.repeatTrigger = true;
		shop.outgoingTargets = new Object[] { flash };
		Engine.Step();
		shop.DoActivateTrigger();
		Engine.Step();
		Assert.Equal(10, PlayerStatusManager.booty);
		Assert.False(flash.renderer.enabled);
		PlayerStatusManager.booty = 20;
		shop.DoActivateTrigger();
		Engine.Run(0.1f);
		Assert.Equal(5, PlayerStatusManager.booty);
		Assert.True(flash.renderer.enabled);
	}

	[Fact]
	public void StatusChangesBootyHealthAndUpgrades()
	{
		Level(false);
		PlayerStatusManager.booty = 100;
		// Removing 0.25 of 100 leaves 75, and RemoveAllBooty returns the 75 it took. At full
		// health AddHealth(0) reports true, while AddHealth(5) reports false and changes nothing.
		Assert.True(Status.RemovePercentOfBooty(0.25));
		Assert.Equal(75, PlayerStatusManager.booty);
		Assert.Equal(75, Status.RemoveAllBooty());
		Assert.Equal(0, PlayerStatusManager.booty);
		Assert.True(Status.AddHealth(0));
		Assert.False(Status.AddHealth(5));
		Assert.Equal(50, PlayerStatusManager.currentHealth);

		// The upgrades raise the maximum from 50 to 60 and the regeneration level to 30. 2.5 s
		// later health has filled the new 60, and both upgrade flashes are on.
		Status.AddMaximumHealth();
		Status.AddRegenerationLevel();
		Assert.Equal(60, PlayerStatusManager.maxHealth);
		Assert.Equal(30, PlayerStatusManager.regenerationLevel);
		Engine.Run(2.5f);
		Assert.Equal(60, PlayerStatusManager.currentHealth);
		Assert.True(GameObject.Find("HeartContainerFlash").renderer.enabled);
		Assert.True(GameObject.Find("RegenerationFlash").renderer.enabled);
	}

	[Fact]
	public void StatsResetOnlyInTheFirstTwoLevels()
	{
		Load(Scenes.FirstLevel);
		PlayerStatusManager.booty = 30;
		// LoadLevel only records the name; the Engine.Step after it is needed for the load, which
		// happens at the end of that frame.
		Application.LoadLevel(Scenes.FirstLevel);
		Engine.Step();
		Assert.Equal(30, PlayerStatusManager.booty);
		// Booty survives reloading the first level but is 0 once a player is made after loading
		// credits.
		Application.LoadLevel("credits");
		Engine.Step();
		Scenes.Player(Vector3.zero);
		Assert.Equal(0, PlayerStatusManager.booty);
	}

	[Fact]
	public void TheEnemySpawnsFollowsAttacksAndStandsStillMeanwhile()
	{
		Level(true);
		GameObject enemy = Enemy;
		EnemyBehaviour behaviour = enemy.GetComponent<EnemyBehaviour>();
		// Moved 20 units ahead of the player, the enemy stays put on its first step. By 0.8 s it
		// is following and has closed in past z = -10.5.
		enemy.transform.position = new Vector3(20, 0, -10);
		Engine.Step();
		Assert.Equal(new Vector3(20, 0, -10), enemy.transform.position);
		Engine.Run(0.8f);
		Assert.Equal(EnemyState.Following, behaviour.State);
		Assert.True(enemy.transform.position.z < -10.5f);
		// After 3 s more it is attacking or blocking, and its z holds over a step, so it stands
		// still meanwhile. The player has lost health.
		Engine.Run(3f);
		Assert.Contains(behaviour.State, new[] { EnemyState.Attacking, EnemyState.Blocking });
		Vector3 still = enemy.transform.position;
		Engine.Step();
		Assert.Equal(still.z, enemy.transform.position.z, 3);
		Assert.True(enemy.GetComponent<CharacterState>().Attacking || enemy.GetComponent<CharacterState>().Blocking);
		Assert.True(PlayerStatusManager.currentHealth < 50);
	}

	[Fact]
	public void TheEnemyJumpsAndDoubleJumpsTowardAHigherGroundedTarget()
	{
		Level(true);
		// The ledge's top is at y 6, where the player is put, so the target stands grounded above
		// the enemy.
		Scenes.Ground("Ledge", new Vector3(20, 3, -30), new Vector3(4, 6, 4));
		Player.transform.position = new Vector3(20, 6, -30);
		Enemy.transform.position = new Vector3(20, 0, -11);
		CharacterState state = Enemy.GetComponent<CharacterState>();
		Assert.True(Ever(() => state.Jumping, 1.5f));
		Assert.True(Ever(() => state.DoubleJumping, 1.5f));
	}

	[Fact]
	public void HitEnemiesPauseForFiveSecondsAndDieAtZero()
	{
		Level(true);
		GameObject enemy = Enemy;
		Engine.Run(1f);
		// 30 damage leaves 70. GotHit lasts 5 s: it is still set at 4.9 s and gone by 5.1 s.
		enemy.SendMessage("ApplyMeleeDamage", 30);
		Assert.Equal(70, enemy.GetComponent<EnemyDamage>().health);
		Assert.Equal(EnemyState.GotHit, enemy.GetComponent<EnemyBehaviour>().State);
		Engine.Run(4.9f);
		Assert.Equal(EnemyState.GotHit, enemy.GetComponent<EnemyBehaviour>().State);
		Engine.Run(0.2f);
		Assert.NotEqual(EnemyState.GotHit, enemy.GetComponent<EnemyBehaviour>().State);

		// The remaining 70 brings health to exactly 0. That destroys the enemy within a step and
		// shows EnemyDeathFlash.
		enemy.SendMessage("ApplyMeleeDamage", 70);
		Engine.Step();
		Assert.False(Enemy);
		Assert.True(GameObject.Find("EnemyDeathFlash").renderer.enabled);
	}

	[Fact]
	public void AttackingBeatsBlocking()
	{
		Level(true);
		CharacterState state = Enemy.GetComponent<CharacterState>();
		Engine.Run(1.1f);
		// With both flags set in one frame, the step clears Blocking, and the behaviour state
		// becomes Attacking.
		state.Attacking = true;
		state.Blocking = true;
		Engine.Step();
		Assert.False(state.Blocking);
		Assert.Equal(EnemyState.Attacking, Enemy.GetComponent<EnemyBehaviour>().State);
	}

	[Fact]
	public void ABreakableThingShowsItsDamageStagesAndDetonatesAfterItsDelay()
	{
		Level(false);
		GameObject crate = Scenes.Make("Crate", new Vector3(5, 5, 5));
		// The crate stays inactive while its entity is configured and is activated only
		// afterwards. The 0.5 s run shows it stays at y 5.
		crate.active = false;
		Scenes.Box(crate, Vector3.one, false);
		DestroyableEntity entity = crate.AddComponent<DestroyableEntity>();
		// Stages light at 10, 50 and 90 points lost. Losing 5 gives level -1, 15 gives level 0,
		// and 95 jumps to level 2, so stage 1 stays off while stages 0 and 2 show.
		entity.hitPointsLostBeforeIndicatingDamage = new float[] { 10, 50, 90 };
		entity.damageIndicator = new Trigger[3];
		for (int i = 0; i < 3; i++) entity.damageIndicator[i] = Scenes.Flash("Stage" + i, null).GetComponent<Trigger>();
		entity.meleeDamageTakenSounds = new AudioClip[] { Scenes.Sound("thud") };
		entity.detonationDelay = 0.5f;
		RenderToggle debris = crate.AddComponent<RenderToggle>();
		debris.outgoingTargets = new Object[] { Scenes.Flash("Debris", null) };
		crate.active = true;
		Engine.Run(0.5f);
		Assert.Equal(5f, crate.transform.position.y);

		crate.SendMessage("ApplyMeleeDamage", 5);
		Assert.Equal(-1, entity.CurrentIndicatorLevel);
		Assert.Equal(1, Played("thud"));
		crate.SendMessage("ApplyMeleeDamage", 10);
		Assert.Equal(0, entity.CurrentIndicatorLevel);
		crate.SendMessage("ApplyExplosionDamage", 80);
		Assert.Equal(2, entity.CurrentIndicatorLevel);
		Engine.Step();
		Assert.True(GameObject.Find("Stage0").renderer.enabled);
		Assert.False(GameObject.Find("Stage1").renderer.enabled);
		Assert.True(GameObject.Find("Stage2").renderer.enabled);

		// 10 more takes the hit points from 5 to -5. ApplyDamage(10) after that still returns true
		// but leaves -5. The crate lasts through 0.4 s and is gone by 0.6 s, and the
		// RenderToggle's Debris target is shown.
		crate.SendMessage("ApplyMeleeDamage", 10);
		Assert.True(entity.ApplyDamage(10));
		Assert.Equal(-5f, entity.hitPoints);
		Engine.Run(0.4f);
		Assert.True(crate);
		Engine.Run(0.2f);
		Assert.False(crate);
		Assert.True(GameObject.Find("Debris").renderer.enabled);
	}

	static GameObject ExplosionPrefab()
	{
		// A bare prefab holding only an Explosion and a ParticleEmitter, so each test sets the
		// explosion's fields itself.
		GameObject prefab = Scenes.Prefab("Explosion");
		prefab.AddComponent<Explosion>();
		prefab.AddComponent<ParticleEmitter>();
		return prefab;
	}

	[Fact]
	public void AnExplosionHurtsAndPushesByDistanceThenGoesAway()
	{
		Level(false);
		GameObject barrel = Crate(new Vector3(23, 0.5f, -27));
		GameObject far = Crate(new Vector3(27, 0.5f, -30));
		// The expected damage is 100 × (1 - 2.5 / 6) = 58.33, truncated to 58. So the barrel 3
		// units away drops from 100 to 42 and the player from 50 to -8, while the crate over 7
		// units away keeps 100.
		GameObject boom = (GameObject)Object.Instantiate(ExplosionPrefab(), new Vector3(20, 0.5f, -27), Quaternion.identity);
		// Only Player is pushed, so the barrel's velocity stays zero while the player is slammed.
		boom.GetComponent<Explosion>().tagsToPushBack = new string[] { "Player" };
		Engine.Step();
		Assert.Equal(42f, barrel.GetComponent<DestroyableEntity>().hitPoints);
		Assert.Equal(100f, far.GetComponent<DestroyableEntity>().hitPoints);
		Assert.Equal(50 - (int)(100f * (1f - 2.5f / 6f)), PlayerStatusManager.currentHealth);
		Assert.True(Player.GetComponent<CharacterDirection>().slammed);
		Assert.Equal(Vector3.zero, barrel.rigidbody.velocity);
		Assert.True(boom.GetComponent<ParticleEmitter>().emit);
		// The emitter is on at once and off by 0.5 s, and the explosion object is gone by 1.5 s.
		Engine.Run(0.5f);
		Assert.False(boom.GetComponent<ParticleEmitter>().emit);
		Engine.Run(1f);
		Assert.False(boom);

		// A character controller without a rigidbody is hurt and pushed by its own bounds.
		Object.Destroy(Player.rigidbody);
		// After 5.5 s, with the rigidbody removed, a 10-damage explosion at the same offset takes
		// (int)(10 × 0.583) = 5.
		Engine.Run(5.5f);
		Player.transform.position = new Vector3(20, 0, -30);
		Engine.Run(0.2f);
		int health = PlayerStatusManager.currentHealth;
		GameObject weak = ExplosionPrefab();
		weak.GetComponent<Explosion>().explosionDamage = 10;
		Object.Instantiate(weak, new Vector3(20, 0.5f, -27), Quaternion.identity);
		Engine.Step();
		Assert.Equal(health - (int)(10f * (1f - 2.5f / 6f)), PlayerStatusManager.currentHealth);
		Assert.True(Player.GetComponent<CharacterDirection>().slammed);
		NoExceptions();
	}

	[Fact]
	public void ExplosionTagsMatchAnEmptyListOrEntryAndInvert()
	{
		Level(false);
		GameObject prefab = ExplosionPrefab();
		Explosion explosion = prefab.GetComponent<Explosion>();
		explosion.explosionDamage = 10;
		// An empty entry in tagsToHurt lets both the player and the crate be hurt. An empty push
		// list with inversion pushes nothing, so the player is not slammed.
		explosion.tagsToHurt = new string[] { "Enemy", "" };
		explosion.tagsToPushBack = new string[0];
		explosion.invertTagsToPushBack = true;
		GameObject barrel = Crate(new Vector3(20, 0.5f, -28));
		Object.Instantiate(prefab, new Vector3(20, 0.5f, -27), Quaternion.identity);
		Engine.Step();
		Assert.True(PlayerStatusManager.currentHealth < 50);
		Assert.True(barrel.GetComponent<DestroyableEntity>().hitPoints < 100);
		Assert.False(Player.GetComponent<CharacterDirection>().slammed);

		// Inverting a list holding only Enemy hurts everything else, and a non-inverted Player
		// list pushes the player.
		explosion.tagsToHurt = new string[] { "Enemy" };
		explosion.invertTagsToHurt = true;
		explosion.tagsToPushBack = new string[] { "Player" };
		explosion.invertTagsToPushBack = false;
		int health = PlayerStatusManager.currentHealth;
		float hitPoints = barrel.GetComponent<DestroyableEntity>().hitPoints;
		Object.Instantiate(prefab, new Vector3(20, 0.5f, -27), Quaternion.identity);
		Engine.Step();
		Assert.True(PlayerStatusManager.currentHealth < health);
		Assert.True(barrel.GetComponent<DestroyableEntity>().hitPoints < hitPoints);
		Assert.True(Player.GetComponent<CharacterDirection>().slammed);
	}

	[Fact]
	public void AProjectileExplodesAtItsFirstContactAndLeavesItsTrailBehind()
	{
		Level(false);
		GameObject prefab = Scenes.Prefab("Rocket");
		prefab.AddComponent<Projectile>().explosion = ExplosionPrefab();
		Scenes.Box(prefab, new Vector3(0.3f, 0.3f, 0.3f), false);
		Scenes.Make("Smoke", Vector3.zero, prefab).AddComponent<ParticleEmitter>();
		// The rocket starts at y 3 and is sent down at 10 units a second. Within 0.5 s it is
		// destroyed, its smoke child survives unparented with emission off, and the explosion it
		// spawned sits near y 0.
		GameObject rocket = (GameObject)Object.Instantiate(prefab, new Vector3(-10, 3, 0), Quaternion.identity);
		ParticleEmitter smoke = rocket.GetComponentInChildren<ParticleEmitter>();
		Engine.Step();
		rocket.rigidbody.velocity = new Vector3(0, -10, 0);
		Engine.Run(0.5f);
		Assert.False(rocket);
		Assert.True(smoke);
		Assert.False(smoke.emit);
		Assert.Null(smoke.transform.parent);
		Explosion boom = (Explosion)Object.FindObjectOfType(typeof(Explosion));
		Assert.Equal(0f, boom.transform.position.y, 0);
	}

	[Fact]
	public void TheKillVolumeKillsCharactersAndDestroysBodies()
	{
		Level(false);
		// At y -30 both the falling crate and the player are in the kill volume. The crate is
		// destroyed, and the player is frozen with health at or below 0.
		GameObject crate = Crate(new Vector3(0, -30, 0));
		crate.rigidbody.velocity = Vector3.down;
		Player.transform.position = new Vector3(5, -30, 0);
		Engine.Run(1f);
		Assert.False(crate);
		Assert.True(PlayerState.Freezing);
		Assert.True(PlayerStatusManager.currentHealth <= 0);

		GameObject timed = new GameObject("Timed");
		// A SelfDestruct set to 0.5 s is alive at 0.4 s and gone by 0.6 s, while one left at its
		// default is still there.
		timed.AddComponent<SelfDestruct>().selfDestructTime = 0.5f;
		GameObject kept = new GameObject("Kept");
		kept.AddComponent<SelfDestruct>();
		Engine.Run(0.4f);
		Assert.True(timed);
		Engine.Run(0.2f);
		Assert.False(timed);
		Assert.True(kept);
	}
}
