/*
 * Drives the game's trigger components through a simulated engine and checks what they do. Most
 * tests start from Level, build triggers with Make or Zone aimed at Counter targets, and fire them
 * directly, by moving the player or by pressing buttons. They then advance time with Engine.Step
 * or Engine.Run and read counts, scene objects, player state, render settings or GUI draws. The
 * grappling tests share Hook, which sets the player's hook and selected item before each run. The
 * last test writes screenshots into a temporary working directory and restores the old one
 * afterwards.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Triggers and toggles, spawning, render settings and fades, and the small world scripts.</summary>
public class TriggerTests : Game
{
	/// <summary>
	/// Receives the DoActivateTrigger message on the object a trigger targets, so count is the
	/// number of times that object was reached.
	/// </summary>
	class Counter : MonoBehaviour
	{
		public int count;
		public void DoActivateTrigger() { count++; }
	}

	/// <summary>
	/// Loads the first level, removes the enemy so nothing else hits the player, and parks the
	/// player at (20, 0, -30). From there the player is outside every Zone, and the 0.3 s run lets
	/// the scene settle before a test starts.
	/// </summary>
	static void Level()
	{
		Load(Scenes.FirstLevel);
		Object.Destroy(GameObject.Find("Enemy"));
		Player.transform.position = new Vector3(20, 0, -30);
		Engine.Run(0.3f);
	}

	/// <summary>
	/// Creates a named object at the position, attaches a trigger of type T and sets its outgoing
	/// targets. Extra arguments become the targets in order, so a null argument leaves a null slot
	/// in the array.
	/// </summary>
	static T Make<T>(string name, Vector3 position, params Object[] targets) where T : Trigger
	{
		GameObject go = Scenes.Make(name, position);
		T trigger = go.AddComponent<T>();
		trigger.outgoingTargets = targets;
		return trigger;
	}

	static Counter Target(string name)
	{
		return new GameObject(name).AddComponent<Counter>();
	}

	/// <summary>
	/// Builds a repeating trigger with a 2×2×2 box at (10, 0.5, -30) that fires on the given
	/// incoming types. Moving the player to (10, 0, -30) puts them inside it, and (20, 0, -30) puts
	/// them back outside.
	/// </summary>
	static Trigger Zone(Counter target, params TriggerType[] types)
	{
		Trigger trigger = Make<Trigger>("Zone", new Vector3(10, 0.5f, -30), target.gameObject);
		Scenes.Box(trigger.gameObject, new Vector3(2, 2, 2), true);
		trigger.incomingTypes = types;
		trigger.repeatTrigger = true;
		return trigger;
	}

	[Fact]
	public void TheIncomingTypesDecideWhatFiresATrigger()
	{
		Level();
		Counter startup = Target("Startup");
		// Goes through the first steps, so the Startup target is expected to be reached once and
		// then never again.
		Make<Trigger>("OnStart", Vector3.zero, startup.gameObject).incomingTypes = new[] { TriggerType.Startup };
		Counter enter = Target("Enter"), exit = Target("Exit"), stay = Target("Stay"), press = Target("Press");
		Zone(enter, TriggerType.OnTriggerEnter);
		Zone(exit, TriggerType.OnTriggerExit);
		// An empty tag list is set here, yet the assertions still expect the player to count, so
		// an empty list does not filter anyone out.
		Zone(stay, TriggerType.OnTriggerStay).tagsToBeTriggeredBy = new string[0];
		Trigger input = Zone(press, TriggerType.InputPress);
		input.buttonsToTrigger = new[] { ButtonNames.Use, ButtonNames.Jump };
		Counter enemies = Target("Enemies");
		Trigger enemiesOnly = Zone(enemies, TriggerType.OnTriggerEnter);
		enemiesOnly.tagsToBeTriggeredBy = new[] { "Enemy" };
		Engine.Run(0.2f);
		Assert.Equal(1, startup.count);
		// The player is still outside the zone, so pressing Use here must not reach the press
		// target.
		Press("Use");
		Assert.Equal(0, press.count);

		Player.transform.position = new Vector3(10, 0, -30);
		Engine.Run(0.2f);
		Assert.Equal(1, enter.count);
		// Stay fires repeatedly while the player is inside, and the test expects 10 to 12 calls
		// over 0.2 s. Enter fires once.
		Assert.InRange(stay.count, 10, 12);
		// This zone accepts only the "Enemy" tag, so the player entering it leaves the counter at
		// zero.
		Assert.Equal(0, enemies.count);
		Press("Jump");
		Assert.Equal(1, press.count);
		Player.transform.position = new Vector3(20, 0, -30);
		Engine.Run(0.2f);
		// Leaving the zone fires Exit once. The startup counter is checked again to show it did
		// not fire a second time.
		Assert.Equal(1, exit.count);
		Assert.Equal(1, startup.count);

		Counter loop = Target("Loop"), disable = Target("Disable"), damage = Target("Damage"), melee = Target("Melee");
		Trigger always = Zone(loop, TriggerType.ContinousLoop);
		// With this flag off, the loop keeps firing while the player stands outside, and the test
		// expects 5 or 6 calls in 0.1 s.
		always.onlyTriggerWhenPlayerIsInside = false;
		Trigger off = Zone(disable, TriggerType.OnDisable);
		Trigger hurt = Zone(damage, TriggerType.ApplyDamage);
		Zone(melee, TriggerType.ApplyMeleeDamage);
		Engine.Run(0.1f);
		Assert.InRange(loop.count, 5, 6);
		// Disabling the component is what fires the OnDisable type.
		off.enabled = false;
		// The falling-damage message reaches the ApplyDamage zone, while the melee zone is
		// expected to ignore both damage messages sent here.
		hurt.SendMessage("ApplyFallingDamage", 10);
		GameObject.Find("Zone").SendMessage("ApplyExplosionDamage", 10);
		Engine.Step();
		Assert.Equal(1, disable.count);
		Assert.Equal(1, damage.count);
		Assert.Equal(0, melee.count);
	}

	[Fact]
	public void CooldownDelayCountsAndSwitchesLimitFiring()
	{
		Level();
		Counter target = Target("Target");
		// The trigger has a 1 s cooldown and a 0.5 s delay and may fire twice. The assertions
		// treat triggerCount as the number of firings left.
		Trigger trigger = Make<Trigger>("Trigger", Vector3.zero, target.gameObject);
		trigger.cooldownTime = 1f;
		trigger.delay = 0.5f;
		trigger.triggerCount = 2;
		Engine.Step();
		// Two activations in the same frame: after 0.4 s neither has landed because of the delay.
		// By 0.6 s one has used up a count, and the second was swallowed.
		trigger.DoActivateTrigger();
		trigger.DoActivateTrigger();
		Engine.Run(0.4f);
		Assert.Equal(2, trigger.triggerCount);
		Engine.Run(0.2f);
		Assert.Equal(1, trigger.triggerCount);
		// This activation falls inside the cooldown of the first firing, so the count stays at 1.
		trigger.DoActivateTrigger();
		Engine.Run(0.6f);
		Assert.Equal(1, trigger.triggerCount);
		Assert.Equal(0, target.count);
		// Each pass waits 1.1 s, which is longer than the cooldown. After three activations the
		// test expects the target to have been reached once and triggerCount to have dropped to
		// -1.
		for (int i = 0; i < 3; i++)
		{
			trigger.DoActivateTrigger();
			Engine.Run(1.1f);
		}
		Assert.Equal(1, target.count);
		Assert.Equal(-1, trigger.triggerCount);

		trigger.repeatTrigger = true;
		// The trigger starts enabled, so Toggle switches it off and the next activation does
		// nothing. On re-enables it and the target is reached, while Off blocks it again.
		trigger.EnableTrigger(ToggleType.Toggle);
		trigger.DoActivateTrigger();
		Engine.Run(1.1f);
		Assert.Equal(1, target.count);
		trigger.EnableTrigger(ToggleType.On);
		trigger.DoActivateTrigger();
		Engine.Run(1.1f);
		Assert.Equal(2, target.count);
		trigger.EnableTrigger(ToggleType.Off);
		trigger.DoActivateTrigger();
		Engine.Run(1.1f);
		Assert.Equal(2, target.count);

		Counter counted = Target("Counted");
		Trigger counter = Make<Trigger>("Counter", Vector3.zero, counted.gameObject);
		// A Counter-type trigger with count 0 and maximum 2. Each activation of the TriggerCounter
		// aimed at it adds one to triggerCount, and the target is reached only when the count
		// reaches the maximum.
		counter.incomingTypes = new[] { TriggerType.Counter };
		counter.triggerCount = 0;
		counter.maxTriggerCount = 2;
		TriggerCounter adder = Make<TriggerCounter>("Adder", Vector3.zero, counter.gameObject);
		adder.repeatTrigger = true;
		Engine.Step();
		adder.DoActivateTrigger();
		Engine.Step();
		Assert.Equal(1, counter.triggerCount);
		Assert.Equal(0, counted.count);
		adder.DoActivateTrigger();
		Engine.Step();
		Assert.Equal(2, counter.triggerCount);
		Assert.Equal(1, counted.count);
	}

	/// <summary>
	/// Counts calls to the overridable ActivateTrigger, which the test expects to run only when the
	/// trigger has no outgoing targets.
	/// </summary>
	class OwnAction : Trigger
	{
		public int acted;
		protected override void ActivateTrigger() { acted++; }
	}

	[Fact]
	public void NullSlotsWarnAndNoSlotsCallTheTriggersOwnAction()
	{
		Level();
		Counter target = Target("Target");
		// The target array holds the counter and then a null. The live target is still reached,
		// the null slot logs a warning naming the trigger, and the trigger's own action is
		// skipped.
		OwnAction trigger = Make<OwnAction>("Own", Vector3.zero, target.gameObject, null);
		trigger.repeatTrigger = true;
		Engine.Step();
		trigger.DoActivateTrigger();
		Engine.Step();
		Assert.Equal(1, target.count);
		Assert.Contains("Warning: Own tried to trigger a null object. Was probably destroyed.", Debug.lines);
		Assert.Equal(0, trigger.acted);
		// An empty target array makes activation fall through to the trigger's own
		// ActivateTrigger.
		trigger.outgoingTargets = new Object[0];
		trigger.DoActivateTrigger();
		Engine.Step();
		Assert.Equal(1, trigger.acted);
	}

	/// <summary>
	/// Sets the toggle's mode, fires it, then steps once so the effect can be read.
	/// </summary>
	static void Fire(TriggerToggle toggle, ToggleType type)
	{
		toggle.toggleType = type;
		toggle.DoActivateTrigger();
		Engine.Step();
	}

	[Fact]
	public void TogglesSwitchTheirKindsStateOnOffOrOver()
	{
		Level();
		GameObject box = Scenes.Make("Box", Vector3.zero);
		GameObject child = Scenes.Make("Child", Vector3.zero, box);
		child.AddComponent<Renderer>();
		box.AddComponent<Renderer>();
		GameObjectToggle active = Make<GameObjectToggle>("Active", Vector3.zero, box);
		RenderToggle render = Make<RenderToggle>("Render", Vector3.zero, box);
		// With toggleChildren set, the render toggle also switches the child's renderer, as the
		// next asserts expect.
		render.toggleChildren = true;
		CharacterFreeze freeze = Make<CharacterFreeze>("Freeze", Vector3.zero, Player);
		CharacterInvulnerable invulnerable = Make<CharacterInvulnerable>("Invulnerable", Vector3.zero, Player);
		GUITriggerToggle gui = Make<GUITriggerToggle>("Gui", Vector3.zero, GameObject.Find("HUD"));
		gui.guiTypeToEnable = GUIType.OptionsMenu;
		HudToggle hud = Make<HudToggle>("Hud", Vector3.zero);
		LockCursorTriggerToggle cursor = Make<LockCursorTriggerToggle>("Cursor", Vector3.zero);
		GamePauseTriggerToggle pause = Make<GamePauseTriggerToggle>("Pause", Vector3.zero);
		// Every toggle here is fired more than once, so each one must be allowed to repeat.
		foreach (TriggerToggle toggle in new TriggerToggle[] { active, render, freeze, invulnerable, gui, hud, cursor, pause }) toggle.repeatTrigger = true;
		Engine.Step();

		Fire(render, ToggleType.Off);
		Assert.False(box.renderer.enabled);
		Assert.False(child.renderer.enabled);
		Fire(render, ToggleType.Toggle);
		Assert.True(child.renderer.enabled);
		Fire(freeze, ToggleType.Toggle);
		Assert.True(PlayerState.Freezing);
		Fire(invulnerable, ToggleType.On);
		Assert.True(PlayerState.Invulnerable);
		Fire(gui, ToggleType.Toggle);
		Assert.True(Hud<OptionsGUI>().EnableGUI);
		Fire(gui, ToggleType.Off);
		Fire(hud, ToggleType.Off);
		Assert.False(Hud<GameGUI>().EnableGUI);
		Fire(pause, ToggleType.Toggle);
		Assert.True(GamePause.Paused);
		// Pausing is expected to drop the time scale to 0, and toggling again restores it to 1.
		Assert.Equal(0f, Time.timeScale);
		Fire(pause, ToggleType.Toggle);
		Assert.Equal(1f, Time.timeScale);
		Fire(active, ToggleType.Toggle);
		Assert.False(box.active);

		// Aimed at the box instead of the player, a second freeze toggle leaves the player's
		// Freezing state as it was.
		freeze.outgoingTargets = new Object[] { box };
		Fire(freeze, ToggleType.Toggle);
		Assert.True(PlayerState.Freezing);
		// The box carries no GUI component, so looking up a HUD GUI on it yields null.
		Assert.False(gui.GetGuiFromGameObjectByType(box, GUIType.Hud) != null);
		Fire(cursor, ToggleType.Toggle);
		Assert.False(Screen.lockCursor);
	}

	[Fact]
	public void HurtSelectDestroyAndLevelChangeActOnTheirTargets()
	{
		Level();
		TriggerHurt hurt = Make<TriggerHurt>("Hurt", Vector3.zero, Player);
		hurt.hurtAmount = 7;
		hurt.damageType = DamageType.Melee;
		// Giving the player a bomb first lets the item select switch to karmaBomb.
		PlayerStatusManager.haveBomb = true;
		TriggerItemSelect select = Make<TriggerItemSelect>("Select", Vector3.zero);
		select.itemToSelect = SelectedItemType.karmaBomb;
		GameObject doomed = new GameObject("Doomed");
		Destructor destructor = Make<Destructor>("Destructor", Vector3.zero, doomed);
		LevelChange change = Make<LevelChange>("Change", Vector3.zero);
		change.levelName = "credits";
		Engine.Step();
		// All four fire in the same frame. The hurt of 7 is expected to leave health at 43, the
		// select to change the item, and the destructor to destroy its target.
		foreach (Trigger t in new Trigger[] { hurt, select, destructor, change }) t.DoActivateTrigger();
		Engine.Step();
		Assert.Equal(43, PlayerStatusManager.currentHealth);
		Assert.Equal(SelectedItemType.karmaBomb, PlayerStatusManager.selectedItem);
		Assert.False(doomed);
		// With no loading screen set, the level name is unchanged one step after activation. The
		// next block shows that adding a loading screen loads "credits" within a step.
		Assert.Equal(Scenes.FirstLevel, Application.loadedLevelName);

		LevelChange load = Make<LevelChange>("Load", Vector3.zero);
		load.levelName = "credits";
		load.loadingScreen = Scenes.Art("credits_loading", 1920, 1200);
		Engine.Step();
		load.DoActivateTrigger();
		Engine.Step();
		Assert.Equal("credits", Application.loadedLevelName);
	}

	[Fact]
	public void ASpawnedCopyTellsItsSpawnerWhenItIsDisabled()
	{
		Level();
		GameObject prefab = Scenes.Prefab("Ball");
		TriggerSendMsgOnDisable sender = prefab.AddComponent<TriggerSendMsgOnDisable>();
		// The spawned copies send DoActivateTrigger when disabled. That lands on the Counter added
		// to the spawner below.
		sender.msgToSend = "DoActivateTrigger";
		Spawner spawner = Make<Spawner>("BallSpawner", new Vector3(0, 5, -20), prefab);
		spawner.repeatTrigger = true;
		Counter told = spawner.gameObject.AddComponent<Counter>();
		Engine.Step();
		spawner.DoActivateTrigger();
		Engine.Step();
		GameObject ball = GameObject.Find("Ball(Clone)");
		// By default the spawner gives each copy its own object name as the receiver.
		Assert.Equal("BallSpawner", ball.GetComponent<TriggerSendMsgOnDisable>().nameToHit);
		// Once this name is set, the next copy is told to report to "Elsewhere" instead of the
		// spawner.
		spawner.PassThisTriggerMsgNameToSpawnedObject = "Elsewhere";
		spawner.DoActivateTrigger();
		Engine.Step();
		// Two sender components are expected in the scene, and one of them points at "Elsewhere".
		Assert.Equal(1, Object.FindObjectsOfType(typeof(TriggerSendMsgOnDisable)).Length - 1);
		Assert.Contains(Object.FindObjectsOfType(typeof(TriggerSendMsgOnDisable)), s => ((TriggerSendMsgOnDisable)s).nameToHit == "Elsewhere");

		// Disabling the first copy sends its message to the spawner object, which counts one.
		ball.SetActiveRecursively(false);
		Assert.Equal(1, told.count);

		// With its receiver gone, a disabled copy sends nothing and throws nothing.
		ball.SetActiveRecursively(true);
		// The receiver is now inactive, and disabling the copy again must neither reach it nor
		// throw.
		spawner.gameObject.active = false;
		ball.SetActiveRecursively(false);
		NoExceptions();
	}

	[Fact]
	public void AnAnimationQueuePlaysOnUpToTheNextEndlessClip()
	{
		Level();
		GameObject actor = new GameObject("Actor");
		Animation animation = actor.AddComponent<Animation>();
		// Each clip lasts 0.5 s, which sets the timings below.
		foreach (string clip in new[] { "a", "b", "c", "d" }) animation.AddClip(clip, 0.5f);
		AnimationQueue queue = Make<AnimationQueue>("Queue", Vector3.zero, actor);
		queue.repeatTrigger = true;
		// The queue is split at clips whose wrap mode never ends on its own. One activation plays
		// a, then b looping; the next plays c, then d clamped forever; a further one starts over
		// at a.
		queue.animations = new AnimationHolder[]
		{
			new AnimationHolder { Name = "a", QueueMode = QueueMode.PlayNow },
			new AnimationHolder { Name = "b", QueueMode = QueueMode.CompleteOthers, WrapMode = WrapMode.Loop },
			new AnimationHolder { Name = "c", QueueMode = QueueMode.PlayNow },
			new AnimationHolder { Name = "d", QueueMode = QueueMode.CompleteOthers, WrapMode = WrapMode.ClampForever },
		};
		Engine.Step();
		queue.DoActivateTrigger();
		Engine.Step();
		Assert.True(animation.IsPlaying("a"));
		Assert.False(animation.IsPlaying("b"));
		// By 0.6 s a has finished and the CompleteOthers clip b has taken over. Because b loops,
		// it is still playing a second later.
		Engine.Run(0.6f);
		Assert.True(animation.IsPlaying("b"));
		Engine.Run(1f);
		Assert.True(animation.IsPlaying("b"));

		queue.DoActivateTrigger();
		Engine.Step();
		Assert.True(animation.IsPlaying("c"));
		Engine.Run(1f);
		Assert.True(animation.IsPlaying("d"));
		queue.DoActivateTrigger();
		Engine.Step();
		// After the queue's last entry, the next activation wraps round to the first clip.
		Assert.True(animation.IsPlaying("a"));
	}

	[Fact]
	public void ASpawnerPlacesParentsLaunchesAndCapsItsCopies()
	{
		Level();
		GameObject prefab = Scenes.Prefab("Ball");
		Scenes.Box(prefab, Vector3.one, false);
		prefab.AddComponent<Rigidbody>().useGravity = false;
		Spawner spawner = Make<Spawner>("Spawner", new Vector3(0, 5, -20), prefab);
		// The spawner is turned 90° about Y. The local spawn velocity (0, 0, 5) is therefore
		// expected to become (5, 0, 0) in world space, and the copies take this rotation because
		// the spawn type is Both.
		spawner.transform.rotation = Quaternion.Euler(0, 90, 0);
		spawner.repeatTrigger = true;
		spawner.useSpawnLocationPositionRotation = SpawnType.Both;
		spawner.addAsChildTo = Spawner.SpawnParents.This;
		spawner.spawnVelocity = new Vector3(0, 0, 5);
		spawner.maxSpawnAmount = 2;
		Engine.Step();
		for (int i = 0; i < 2; i++)
		{
			spawner.DoActivateTrigger();
			Engine.Step();
		}
		// Both copies start at the spawner, so they differ only in launch time. One was launched a
		// step before the other, and the expected x gap of 5/60 is one 1/60 s step of travel at 5
		// units per second.
		Object[] balls = System.Array.FindAll(Object.FindObjectsOfType(typeof(Rigidbody)), b => b.name == "Ball(Clone)");
		GameObject first = ((Rigidbody)balls[0]).gameObject;
		Engine.Run(0.2f);
		Assert.Equal(5f / 60f, Mathf.Abs(((Rigidbody)balls[1]).transform.position.x - first.transform.position.x), 3);
		Assert.Same(spawner.transform, first.transform.parent);
		Assert.Equal(new Vector3(5, 0, 0), first.rigidbody.velocity);
		Assert.Equal(90f, first.transform.eulerAngles.y, 3);
		Assert.True(first.transform.position.x > 0f);
		// A third spawn goes over the cap of 2. The first copy is expected to be destroyed,
		// leaving two rigidbody children under the spawner.
		spawner.DoActivateTrigger();
		Engine.Step();
		Assert.False(first);
		Assert.Equal(2, System.Array.FindAll(spawner.gameObject.GetComponentsInChildren<Rigidbody>(), b => b.gameObject != spawner.gameObject).Length);
	}

	[Fact]
	public void SpawnersAndTeleportersTakeTheirPoseFromTheSpawnLocationOrThemselves()
	{
		Level();
		GameObject prefab = Scenes.Prefab("Crate");
		prefab.transform.position = new Vector3(1, 2, 3);
		Scenes.Box(prefab, Vector3.one, false);
		Transform location = Scenes.Make("Location", new Vector3(5, 1, 5)).transform;
		location.rotation = Quaternion.Euler(0, 180, 0);
		Spawner spawner = Make<Spawner>("Spawner", new Vector3(-5, 1, -5), prefab);
		spawner.repeatTrigger = true;
		spawner.spawnLocation = location;
		// Position only: the copy goes to the location's position but keeps a zero yaw, not the
		// location's 180°.
		spawner.useSpawnLocationPositionRotation = SpawnType.Position;
		Engine.Step();
		spawner.DoActivateTrigger();
		Engine.Step();
		GameObject copy = GameObject.Find("Crate(Clone)");
		Assert.Equal(location.position, copy.transform.position);
		Assert.Equal(0f, copy.transform.eulerAngles.y, 3);
		Object.Destroy(copy);
		// Rotation only, with no spawn location: the copy keeps the prefab's own position (1, 2,
		// 3) and takes the spawner's 90° yaw.
		spawner.useSpawnLocationPositionRotation = SpawnType.Rotation;
		spawner.spawnLocation = null;
		spawner.transform.rotation = Quaternion.Euler(0, 90, 0);
		spawner.DoActivateTrigger();
		Engine.Step();
		copy = GameObject.Find("Crate(Clone)");
		Assert.Equal(new Vector3(1, 2, 3), copy.transform.position);
		Assert.Equal(90f, copy.transform.eulerAngles.y, 3);

		Teleporter teleporter = Make<Teleporter>("Teleporter", Vector3.zero, copy);
		teleporter.spawnLocation = location;
		// The teleporter moves the existing copy itself onto the location, taking both its
		// position and its 180° yaw.
		teleporter.useSpawnLocationPositionRotation = SpawnType.Both;
		Engine.Step();
		teleporter.DoActivateTrigger();
		Engine.Step();
		Assert.Equal(location.position, copy.transform.position);
		Assert.Equal(180f, copy.transform.eulerAngles.y, 3);

		// A random turn about one axis keeps the others, and teleporting the same object past the
		// cap keeps it.
		teleporter.repeatTrigger = true;
		teleporter.randomizeTeleportSpawnRotationY = true;
		// The copy is moved twice over a cap of 1, yet it must survive. A randomized Y turn must
		// leave the x and z angles at zero for the teleported copy and for new spawns alike.
		teleporter.maxSpawnAmount = 1;
		teleporter.DoActivateTrigger();
		teleporter.DoActivateTrigger();
		Engine.Step();
		Assert.True(copy);
		Assert.Equal(0f, copy.transform.eulerAngles.x, 3);
		Assert.Equal(0f, copy.transform.eulerAngles.z, 3);
		spawner.randomizeSpawnRotationY = true;
		spawner.DoActivateTrigger();
		Engine.Step();
		Assert.All(System.Array.FindAll(Object.FindObjectsOfType(typeof(Transform)), t => t.name == "Crate(Clone)"),
			t => Assert.Equal(0f, ((Transform)t).eulerAngles.x, 3));
	}

	[Fact]
	public void RenderSettingsApplyAtOnceOrStepTowardTheirTargets()
	{
		Level();
		RenderSettingsTrigger instant = Make<RenderSettingsTrigger>("Instant", Vector3.zero);
		// Applied as soon as it is activated: every value set here is expected in RenderSettings
		// one step later.
		instant.instant = true;
		instant.fog = true;
		instant.ambientColor = Color.white;
		instant.flareStrength = 0.3f;
		instant.fogColor = Color.blue;
		instant.fogDensity = 0.2f;
		instant.haloStrength = 0.9f;
		RenderSettingsTrigger stepped = Make<RenderSettingsTrigger>("Stepped", Vector3.zero);
		stepped.ambientColor = new Color(0.8f, 1f, 0.5f);
		stepped.fogColor = new Color(0.2f, 0f, 0f);
		stepped.fogDensity = 0.7f;
		stepped.flareStrength = 0.5f;
		stepped.haloStrength = 0.6f;
		// Activating the stepped trigger moves each value by factor times its starting gap on each
		// step. Ambient red goes from 1 toward 0.8, so it drops 0.02 to 0.98; blue goes from 1
		// toward 0.5, so it drops 0.05. Fog density goes from 0.2 toward 0.7, so it rises 0.05,
		// and fog blue goes from 1 toward 0, so it falls to 0.9.
		stepped.factor = 0.1f;
		stepped.time = 1f;
		Engine.Step();
		instant.DoActivateTrigger();
		Engine.Step();
		Assert.True(RenderSettings.fog);
		Assert.Equal(Color.white, RenderSettings.ambientLight);
		Assert.Equal(0.3f, RenderSettings.flareStrength);
		Assert.Equal(Color.blue, RenderSettings.fogColor);
		Assert.Equal(0.2f, RenderSettings.fogDensity);
		Assert.Equal(0.9f, RenderSettings.haloStrength);

		stepped.DoActivateTrigger();
		Engine.Step();
		// Fog is not stepped. The stepped trigger's false value takes effect on the first step.
		Assert.False(RenderSettings.fog);
		Assert.Equal(1f - 0.02f, RenderSettings.ambientLight.r, 4);
		Assert.Equal(1f, RenderSettings.ambientLight.g);
		Assert.Equal(1f - 0.05f, RenderSettings.ambientLight.b, 4);
		Assert.Equal(0.2f + 0.05f, RenderSettings.fogDensity, 4);
		Assert.Equal(0.9f, RenderSettings.fogColor.b, 4);
		Engine.Run(0.2f);
		// The steps are linear, not a share of the remaining gap: 0.2 s later red is expected at
		// 0.94, two more drops of 0.02.
		Assert.Equal(1f - 0.06f, RenderSettings.ambientLight.r, 4);
		Engine.Run(1f);
		// By the end of the run every stepped value has reached its target exactly.
		Assert.Equal(stepped.ambientColor, RenderSettings.ambientLight);
		Assert.Equal(stepped.fogColor, RenderSettings.fogColor);
		Assert.Equal(0.7f, RenderSettings.fogDensity);
		Assert.Equal(0.5f, RenderSettings.flareStrength, 4);
		Assert.Equal(0.6f, RenderSettings.haloStrength, 4);
		// Retargeting density back to 0.2 on the repeating trigger steps it there within 1.2 s.
		stepped.repeatTrigger = true;
		stepped.fogDensity = 0.2f;
		stepped.DoActivateTrigger();
		Engine.Run(1.2f);
		Assert.Equal(0.2f, RenderSettings.fogDensity);

		TransitionManager manager = TransitionManager.Instance;
		// The flare and halo coroutines run side by side, and both are expected at their targets
		// within 0.7 s.
		manager.StartCoroutine(manager.TransitionFlareStrengthTo(0.8f, 0.1f, 0.5f));
		manager.StartCoroutine(manager.TransitionHaloStrengthTo(0.4f, 0.1f, 0.5f));
		Engine.Run(0.7f);
		Assert.Equal(0.8f, RenderSettings.flareStrength, 4);
		Assert.Equal(0.4f, RenderSettings.haloStrength, 4);
	}

	[Fact]
	public void TransitionFadesShowTheImageStepItsAlphaAndHideIt()
	{
		Level();
		TransitionManager manager = TransitionManager.Instance;
		FullScreenBackgroundGUI screen = Hud<FullScreenBackgroundGUI>();
		screen.FullScreenAlpha = 0f;
		// FadeOut turns the full-screen image on immediately, before any step. Halfway through the
		// 1 s fade the alpha is expected to be about 0.5 and drawn below full.
		manager.StartCoroutine(manager.FadeOut(Color.black, 0.1f, 1f));
		Assert.True(screen.EnableGUI);
		Engine.Run(0.5f);
		Assert.InRange(screen.FullScreenAlpha, 0.4f, 0.6f);
		Assert.Contains(GUI.drawn, r => r.rect.width == Screen.width && r.color.a < 1f);
		Engine.Run(0.6f);
		Assert.True(screen.EnableGUI);
		Assert.Contains(GUI.drawn, r => r.rect.width == Screen.width && r.color.a == 1f);
		Assert.Equal(1f, screen.FullScreenAlpha, 4);
		// FadeIn brings the alpha back down and turns the image off by the end. The range below
		// allows a small overshoot past zero.
		manager.StartCoroutine(manager.FadeIn(Color.black, 0.1f, 1f));
		Engine.Run(1.2f);
		Assert.False(screen.EnableGUI);
		Assert.InRange(screen.FullScreenAlpha, -0.1f, 0.001f);
	}

	[Fact]
	public void TheCameraFadeManagerRaisesAndLowersItsOverlay()
	{
		Level();
		CameraFadeManager fader = new GameObject("Fader").AddComponent<CameraFadeManager>();
		Engine.Step();
		// The "Fade" object exists after the manager's first step, and its GUITexture alpha is the
		// overlay being faded.
		GUITexture fade = GameObject.Find("Fade").GetComponent<GUITexture>();
		fader.StartCoroutine(fader.FadeOut(Color.black, 1f));
		// Right after FadeOut starts, the alpha is still near 0. It reaches about 0.5 at 0.5 s and
		// exactly 1 after the full second.
		Assert.InRange(fade.color.a, 0f, 0.02f);
		Engine.Run(0.5f);
		Assert.InRange(fade.color.a, 0.45f, 0.55f);
		Engine.Run(0.6f);
		Assert.Equal(1f, fade.color.a);
		// Fading in over 0.5 s takes the alpha to about half at 0.25 s and to exactly 0 by 0.55 s.
		fader.StartCoroutine(fader.FadeIn(Scenes.Art("fade", 1, 1), 0.5f));
		Engine.Run(0.25f);
		Assert.InRange(fade.color.a, 0.4f, 0.6f);
		Engine.Run(0.3f);
		Assert.Equal(0f, fade.color.a);
	}

	/// <summary>
	/// Sets up a fresh level with the given hook tag, gives the player the free-form grapple and
	/// selects it. The step lets the hook aim once before the test reads it.
	/// </summary>
	static GrapplingHook Hook(string grappleTag)
	{
		Level();
		Player.GetComponent<GrapplingHook>().grapple_tag = grappleTag;
		PlayerStatusManager.haveGrappling = true;
		PlayerStatusManager.Instance.selectItem(SelectedItemType.freeFormGrapple);
		Engine.Step();
		return Player.GetComponent<GrapplingHook>();
	}

	[Fact]
	public void TheHookAimsAtASurfaceAndAGrapplePullsThePlayerThereThenLetsGo()
	{
		// With an empty tag, the hook is expected to aim at a surface more than 2 units from the
		// player. A crosshair is drawn once, and its instance sits exactly on that point.
		GrapplingHook hook = Hook("");
		Assert.True(hook.enabled);
		Vector3 target = hook.hit_pos;
		Assert.True(Vector3.Distance(target, Player.transform.position) > 2f);
		Assert.Equal(1, Drawn("cross"));
		Assert.Equal(target, GameObject.Find("Cross(Clone)").transform.position);

		// Pressing Item grapples: a hinge object appears at the aim point and is jointed to the
		// proxy's rigidbody. Its starting limit is the distance from the point to the player's
		// start at (20, 0, -30).
		Press("Item");
		Assert.True(PlayerState.Hanging);
		Assert.Equal("grapple", hook.hook_mode);
		Assert.Equal("destroy_me_hinge", hook.hook_object.name);
		Assert.Equal(target, hook.hook_object.transform.position);
		ConfigurableJoint joint = hook.hook_object.GetComponent<ConfigurableJoint>();
		GameObject proxy = GameObject.Find("HookProxy(Clone)");
		Assert.Same(proxy.rigidbody, joint.connectedBody);
		Assert.Equal(Vector3.Distance(target, new Vector3(20, 0, -30)), hook.jointLimit.limit, 0);
		// One step later the player follows the proxy, and the joint limit has shrunk below the
		// starting distance as it pulls in.
		Engine.Step();
		Assert.Equal(proxy.transform.position, Player.transform.position);
		Assert.True(joint.linearLimit.limit < Vector3.Distance(target, new Vector3(20, 0, -30)));

		// Within 0.2 s the grapple lets go, removes the hinge, and leaves the player more than 5
		// units further along z.
		Engine.Run(0.2f);
		Assert.False(PlayerState.Hanging);
		Assert.False(GameObject.Find("destroy_me_hinge"));
		Assert.True(Player.transform.position.z > -25f);
		NoExceptions();
	}

	[Fact]
	public void ASwingStaysUntilJumpOrItemAndItemHooksAgain()
	{
		GrapplingHook hook = Hook("Hookable");
		Press("Item");
		Assert.Equal("swing", hook.hook_mode);
		// Half a second of held input keeps the player hanging. The rope settles between
		// swing_rope_length and 2, and the proxy gains sideways speed.
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical", -1);
		Engine.Run(0.5f);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
		Assert.True(PlayerState.Hanging);
		Assert.InRange(hook.jointLimit.limit, hook.swing_rope_length, 2f);
		Assert.True(GameObject.Find("HookProxy(Clone)").rigidbody.velocity.x != 0f);

		// Item releases the swing, and on the next step it hooks again. Jump releases for good and
		// clears the hinge and the hook graphic.
		Press("Item");
		Assert.False(PlayerState.Hanging);
		Engine.Step();
		Assert.True(PlayerState.Hanging);
		Press("Jump");
		Assert.False(PlayerState.Hanging);
		Engine.Step();
		Assert.False(GameObject.Find("destroy_me_hinge"));
		Assert.False(GameObject.Find("HookGraphic(Clone)"));
		Assert.False(PlayerState.Hanging);

		// A target kept only by the grace period is hooked at its own point, not on a body that
		// the aim has moved to.
		hook.swing_tag = "Hookable";
		// Tagging the ground lets one step of aiming lock onto it. The tag is then removed and a
		// crate is put at that exact point, so the aim now falls on the crate.
		GameObject.Find("Ground").tag = "Hookable";
		Engine.Step();
		Vector3 target = hook.hit_pos;
		GameObject.Find("Ground").tag = "Untagged";
		GameObject crate = Scenes.Make("Crate", target);
		Scenes.Box(crate, Vector3.one, false);
		crate.AddComponent<Rigidbody>().isKinematic = true;
		Engine.Step();
		Press("Item");
		Assert.True(PlayerState.Hanging);
		Assert.Equal("destroy_me_hinge", hook.hook_object.name);
		// The hook must attach a new hinge at the remembered point, not at the crate the aim has
		// moved to.
		Assert.Equal(target, hook.hook_object.transform.position);
	}

	[Fact]
	public void AGrapplingTriggerOffersItsPointAndTargetsDropThreeSecondsLater()
	{
		GrapplingHook hook = Hook("Hookable");
		GameObject point = Scenes.Make("GrapplePoint", new Vector3(20, 8, -25));
		GameObject zone = Scenes.Make("GrappleZone", new Vector3(20, 0, -30));
		Scenes.Box(zone, new Vector3(4, 4, 4), false);
		// The zone surrounds the player's start, so within 0.2 s the hook has picked up the zone's
		// grapple point as its target.
		zone.AddComponent<GrapplingTrigger>().grapple_point = point;
		Engine.Run(0.2f);
		Assert.True(hook.grapple_trigger);
		Assert.Same(point, hook.trigger_target);
		// In trigger mode, the hook attaches to the point object itself with a joint anchored 0.5
		// above it, and it lifts the player above y = 5 within half a second.
		Press("Item");
		Assert.Equal("trigger", hook.hook_mode);
		Assert.Same(point, hook.hook_object);
		Assert.Equal(new Vector3(0, 0.5f, 0), point.GetComponent<ConfigurableJoint>().anchor);
		Engine.Run(0.5f);
		Assert.True(Player.transform.position.y > 5f);
		// Jump removes the joint from the point, and the proxy is gone within 1.5 s.
		Press("Jump");
		Assert.False(point.GetComponent<ConfigurableJoint>());
		Engine.Run(1.5f);
		Assert.False(GameObject.Find("HookProxy(Clone)"));

		// The player leaves the zone while looking upward. The test expects the trigger target to
		// be kept for 2.9 s and dropped by 3.1 s, and no crosshair is drawn.
		Player.GetComponentInChildren<OrbitalCamera>().pitch = -10;
		Player.transform.position = new Vector3(10, 0, -30);
		Engine.Run(2.9f);
		Assert.True(hook.grapple_trigger);
		Engine.Run(0.2f);
		Assert.False(hook.grapple_trigger);
		Assert.Equal(0, Drawn("cross"));
	}

	[Fact]
	public void WithNoTargetAMissedHookFliesOutAndBack()
	{
		Level();
		// Pitching the camera up leaves the hook with no surface to aim at before the item is
		// selected.
		Player.GetComponentInChildren<OrbitalCamera>().pitch = -10;
		Engine.Step();
		PlayerStatusManager.haveGrappling = true;
		PlayerStatusManager.Instance.selectItem(SelectedItemType.freeFormGrapple);
		Engine.Step();
		// A miss does not hang the player. The hook tip flies more than 100 units out in 0.2 s,
		// comes back closer, and its graphic is gone by 0.6 s.
		Press("Item");
		Assert.False(PlayerState.Hanging);
		Transform tip = GameObject.Find("HookGraphic(Clone)").transform.Find("hook");
		Transform hand = Player.transform.Find("r_hand");
		Engine.Run(0.2f);
		float far = Vector3.Distance(tip.position, hand.position);
		Assert.True(far > 100f);
		Engine.Run(0.2f);
		Assert.True(Vector3.Distance(tip.position, hand.position) < far);
		Engine.Run(0.2f);
		Assert.False(GameObject.Find("HookGraphic(Clone)"));
	}

	[Fact]
	public void TheProxyDiesOnGroundUnderIt()
	{
		Hook("Hookable");
		Press("Item");
		GameObject proxy = GameObject.Find("HookProxy(Clone)");
		// After Jump releases the hook, the proxy is lifted 3 units. The test expects it to still
		// exist after 0.3 s and to be destroyed within a second.
		Press("Jump");
		proxy.transform.position += new Vector3(0, 3, 0);
		Engine.Run(0.3f);
		Assert.True(proxy);
		Engine.Run(0.7f);
		Assert.False(proxy);
	}

	/// <summary>
	/// Exposes the item type that Bomb sets for itself, so the test can read it.
	/// </summary>
	class BombType : Bomb
	{
		public SelectedItemType Type { get { return thisItemType; } }
	}

	/// <summary>
	/// Exposes the item type that Compass sets for itself, so the test can read it.
	/// </summary>
	class CompassType : Compass
	{
		public SelectedItemType Type { get { return thisItemType; } }
	}

	[Fact]
	public void SmallWorldScriptsScrollLookSetTheirItemsAndTakeScreenshots()
	{
		Level();
		GameObject sign = Scenes.Make("Sign", new Vector3(0, 1, 0));
		Renderer renderer = sign.AddComponent<Renderer>();
		ScrollingTextures scrolling = sign.AddComponent<ScrollingTextures>();
		Engine.Run(1f);
		// The texture offset is expected to move at 0.25 per second of game time, and
		// DoActivateTrigger freezes it where it is.
		Assert.Equal(Time.time * 0.25f, renderer.material.mainTextureOffset.x, 3);
		scrolling.DoActivateTrigger();
		Vector2 stopped = renderer.material.mainTextureOffset;
		Engine.Run(0.5f);
		Assert.Equal(stopped.x, renderer.material.mainTextureOffset.x);

		LookAt look = sign.AddComponent<LookAt>();
		// From the sign at (0, 1, 0), the point (10, 1, 0) lies along +x, so the sign turns to a
		// yaw of 90°.
		look.worldPosition = new Vector3(10, 1, 0);
		look.worldDirection = Vector3.up;
		Engine.Step();
		Assert.Equal(90f, sign.transform.eulerAngles.y, 2);
		// Once a transform is assigned, the sign faces the player rather than the world point.
		look.whatToLookAt = Player.transform;
		Engine.Step();
		Assert.True(Vector3.Dot(sign.transform.forward, (Player.transform.position - sign.transform.position).normalized) > 0.99f);

		CompassType compass = new GameObject("Compass").AddComponent<CompassType>();
		compass.whatToLookAt = sign.transform;
		BombType bomb = new GameObject("Bomb").AddComponent<BombType>();
		Engine.Step();
		Assert.Equal(SelectedItemType.Compass, compass.Type);
		Assert.Same(sign.transform, compass.GetComponent<LookAt>().whatToLookAt);
		Assert.Equal(SelectedItemType.karmaBomb, bomb.Type);
		Assert.True(new GameObject("Pad").AddComponent<GamePadIconController>());

		// Screenshots go to the current directory, so the test points it at a fresh temporary
		// folder and lists that folder's files afterwards.
		string folder = Directory.CreateTempSubdirectory().FullName;
		string before = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try
		{
			ScreenshotCaptureTest shots = new GameObject("Shots").AddComponent<ScreenshotCaptureTest>();
			shots.bEnabled = true;
			Engine.Run(1.1f);
			Press("Block");
			Engine.Run(1f);
			// Over this run and the Block press, exactly three numbered files are expected, named
			// from 0 upward.
			Assert.Equal(new[] { "Screenshot0.png", "Screenshot1.png", "Screenshot2.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray());
		}
		finally
		{
			// The working directory is restored before the folder is deleted, so later tests run
			// from where they started.
			Directory.SetCurrentDirectory(before);
			Directory.Delete(folder, true);
		}
	}
}
