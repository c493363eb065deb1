// The host's part: builds the scenes the way the scene files would, with blank placeholder art.
// An object whose scripts read their fields in Awake is built inactive and switched on once its fields
// are set, as loading a scene file sets them before Awake. Prefabs are inactive objects; Instantiate
// makes live copies of them.
using UnityEngine;

public static class Scenes
{
	/// <summary>MainMenuGUI.nameOfFirstLevel.</summary>
	public const string FirstLevel = "cutscene_annhas_memorys_01";

	/// <summary>Registration order is the level number: StartMenu 0, credits 1, the first level 2.</summary>
	public static void Register()
	{
		// StartMenu and credits build only the HUD, with inLevel false, so the menu GUI is on and
		// the dialog and game GUIs are off; the first level passes true through Level.
		Engine.AddScene("StartMenu", () => Hud(false));
		Engine.AddScene("credits", () => Hud(false));
		Engine.AddScene(FirstLevel, Level);
	}

	public static Texture2D Art(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}

	public static AudioClip Sound(string name)
	{
		// Half a second: AudioSource.PlayClipAtPoint destroys its one-shot object after
		// clip.length, so each such object lives 0.5 s, which is 30 frames at Engine's 60 a
		// second.
		return new AudioClip { name = name, length = 0.5f };
	}

	public static GameObject Make(string name, Vector3 position, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	public static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		// Engine.AddComponent calls Awake only on an active object, and frame broadcasts skip
		// inactive owners, so components added to a prefab stay asleep. Engine.Instantiate gives
		// each copy an active root and wakes its behaviours.
		go.active = false;
		return go;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	public static ParticleEmitter Emitter(string name, GameObject parent, bool emit)
	{
		// With a parent, the emitter is a live child placed at the parent's position; with no
		// parent it becomes a prefab.
		GameObject go = parent ? Make(name, parent.transform.position, parent) : Prefab(name);
		ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
		emitter.emit = emit;
		return emitter;
	}

	/// <summary>A hidden renderer that a DoActivateTrigger shows and hides.</summary>
	public static GameObject Flash(string name, GameObject parent)
	{
		GameObject go = Make(name, parent ? parent.transform.position : Vector3.zero, parent);
		// The renderer starts hidden, and the RenderToggle's only outgoing target is this same
		// object.
		go.AddComponent<Renderer>().enabled = false;
		RenderToggle toggle = go.AddComponent<RenderToggle>();
		toggle.toggleType = ToggleType.Toggle;
		toggle.repeatTrigger = true;
		toggle.outgoingTargets = new Object[] { go };
		return go;
	}

	/// <summary>Half-second clips; idle, walk, run and the swim cycles are imported as loops.</summary>
	static void Clips(Animation animation, params string[] names)
	{
		foreach (string name in names)
		{
			animation.AddClip(name, 0.5f);
			// Animation.Advance wraps a Loop state's time and stops any other state at its length.
			// A one-off clip such as jump or punch1 therefore ends after 0.5 s, which is 30 frames
			// at 60 a second.
			if (name == "idle" || name == "walk" || name == "run" || name.StartsWith("swim")) animation[name].wrapMode = WrapMode.Loop;
		}
	}

	static void CharacterClips(GameObject go)
	{
		Clips(go.AddComponent<Animation>(), "idle", "walk", "run", "jump", "double_jump", "fall", "land", "gothit",
			"block_idle", "block_hit", "swim_forward", "swim_idle", "punch1", "punch2", "punch3", "punch4");
	}

	/// <summary>The HUD object: every GUI, the options, pause, transitions, dialogs and the item wheel.</summary>
	public static GameObject Hud(bool inLevel)
	{
		GameObject scroll = Make("DialogScroll", Vector3.zero);
		scroll.AddComponent<Renderer>();
		Clips(scroll.AddComponent<Animation>(), "scroll_open", "scroll_idle", "scroll_close");
		// AddClip replaces the state of that name, so scroll_open, first added at 0.5 s by Clips,
		// ends up as a one-second clip (60 frames).
		scroll.animation.AddClip("scroll_open", 1f);

		GameObject wheel = Make("ItemWheel", Vector3.zero);
		GameObject root = Make("root", Vector3.zero, wheel);
		Make("arrow", Vector3.zero, root);
		Make("selection_highlight", Vector3.zero, root);
		// Builds slot_01 to slot_04 under root, each with an item_0N child that holds a Renderer.
		// The wheel is a live object, not a prefab, and ItemMenuGUI receives its transform below.
		for (int i = 1; i <= 4; i++)
		{
			GameObject slot = Make("slot_0" + i, Vector3.zero, root);
			Make("item_0" + i, Vector3.zero, slot).AddComponent<Renderer>();
		}

		// Inactive until hud.active is set at the end, so no Awake on this object runs before its
		// fields are filled.
		GameObject hud = new GameObject("HUD");
		hud.active = false;
		HudManager manager = hud.AddComponent<HudManager>();
		manager.gameLogo = Make("GameLogo", Vector3.zero).AddComponent<Renderer>();
		manager.guiSkin = new GUISkin { name = "skin" };
		manager.useButtonSound = Sound("use");
		DialogHudManager dialog = hud.AddComponent<DialogHudManager>();
		dialog.dialogScroll = scroll.transform;
		dialog.openSound = Sound("scroll_open");
		dialog.closeSound = Sound("scroll_close");
		// DialogGUI, OptionsGUI, ExitSplashGUI and GameGUI are fetched, not added, so they must
		// already be on hud. Engine.AddComponent first adds the type named by a component's
		// RequireComponent attribute.
		DialogGUI dialogGui = hud.GetComponent<DialogGUI>();
		dialogGui.enableGUI = inLevel;
		dialogGui.leftText.posX = -400;
		dialogGui.rightText.posX = 400;

		// The menu GUI is on exactly where the dialog and game GUIs are off, so a scene shows
		// either the menus or the in-level HUD.
		MainMenuGUI menu = hud.AddComponent<MainMenuGUI>();
		menu.enableGUI = !inLevel;
		menu.tipOfTheDay = Make("TipOfTheDay", Vector3.zero).AddComponent<Renderer>();
		menu.loadingScreenForNewGame = Art("loading_new_game", 1920, 1200);
		menu.loadingScreenForCredits = Art("loading_credits", 1920, 1200);
		GameObject beard = Make("Beard", Vector3.zero);
		// The beard renderer starts hidden; OptionsGUI only holds the object.
		beard.AddComponent<Renderer>().enabled = false;
		hud.GetComponent<OptionsGUI>().annhasBeard = beard;
		hud.GetComponent<ExitSplashGUI>().splashToShow = Art("exit_splash", 1920, 1200);

		GameGUI game = hud.GetComponent<GameGUI>();
		game.enableGUI = inLevel;
		game.healthImage = Art("heart", 64, 64);
		game.heartContainer = Art("heart_container", 64, 64);
		game.healthRegeneration = Art("heart_regeneration", 64, 64);
		game.coinImage = Art("coin", 64, 64);
		game.compass = Art("item_compass", 96, 96);
		game.universalRemote = Art("item_remote", 96, 96);
		game.freeFormGrapple = Art("item_grapple", 96, 96);
		game.karmaBomb = Art("item_bomb", 96, 96);
		game.healthImageOffset = new Vector2(32, 32);
		game.coinOffset = new Vector2(32, 32);
		game.coinCountOffset = new Vector2(100, 32);
		game.coinCountWidth = 100;
		game.coinCountHeight = 64;
		game.currentItemOffset = new Vector2(32, 128);

		hud.AddComponent<GamePause>();
		hud.AddComponent<TransitionManager>();
		ItemMenuGUI items = hud.AddComponent<ItemMenuGUI>();
		items.pizzaSlices = wheel.transform;
		items.timeTillReset = 1f;
		// Switching on runs Awake on each behaviour added above, in the order the components sit
		// on hud.
		hud.active = true;
		return hud;
	}

	public static GameObject Ground(string name, Vector3 position, Vector3 size)
	{
		GameObject ground = Make(name, position);
		// All ground is on layer 13, the player on 8 and the water on 4, Unity's built-in Water
		// layer; the hook's mask below picks layer 8 alone.
		ground.layer = 13;
		Box(ground, size, false);
		return ground;
	}

	/// <summary>The player with every character and player component, its items, hook and camera.</summary>
	public static GameObject Player(Vector3 position)
	{
		GameObject player = Make("Player", position);
		player.tag = "Player";
		player.layer = 8;
		// Built inactive like the HUD, so every Awake waits until all the fields below are set and
		// the object is switched on at the end.
		player.active = false;
		// Shifts the controller's centre up half a unit from the object's origin.
		player.AddComponent<CharacterController>().center = new Vector3(0, 0.5f, 0);
		player.AddComponent<Rigidbody>().isKinematic = true;
		player.AddComponent<AudioSource>().clip = Sound("swing");
		CharacterClips(player);
		player.AddComponent<CharacterState>();
		player.AddComponent<CharacterMoving>();
		player.AddComponent<PlayerDirection>();
		player.AddComponent<CharacterSlide>();
		player.AddComponent<PlayerVertical>();
		PlayerSwimming swimming = player.AddComponent<PlayerSwimming>();
		PlayerAnimations animations = player.AddComponent<PlayerAnimations>();
		CharacterAttack attack = player.AddComponent<CharacterAttack>();
		PlayerBlocking blocking = player.AddComponent<PlayerBlocking>();
		PlayerDamage damage = player.AddComponent<PlayerDamage>();
		PlayerDeath death = player.AddComponent<PlayerDeath>();
		player.AddComponent<CharacterMovingPlatform>();
		player.AddComponent<CharacterPushBodies>();
		GrapplingHook hook = player.AddComponent<GrapplingHook>();
		// PlayerStatusManager is fetched, not added, so it must already be on the player through
		// an earlier component's RequireComponent.
		PlayerStatusManager status = player.GetComponent<PlayerStatusManager>();

		PlayerVertical vertical = player.GetComponent<PlayerVertical>();
		vertical.jumpSound = Sound("jump");
		vertical.doubleJumpSound = Sound("double_jump");

		// A null parent makes each effect a prefab, kept inactive. Only BigSplash and
		// UnderwaterBubbles have emit on.
		swimming.walk_splash = Emitter("WalkSplash", null, false).gameObject;
		swimming.big_splash = Emitter("BigSplash", null, true).gameObject;
		swimming.surface_waves = Emitter("SurfaceWaves", null, false).gameObject;
		swimming.underwater_bubbles = Emitter("UnderwaterBubbles", null, true).gameObject;
		// The bubbles anchor is a live child 1.5 units above the player's start position.
		swimming.underwater_bubbles_pos = Make("BubblesPos", position + new Vector3(0, 1.5f, 0), player);

		// Unlike the splashes, the landing dust is a live child of the player, created at its
		// position with emit off.
		animations.landingParticle = Emitter("LandingDust", player, false);
		animations.landingParticle.maxEnergy = 0.5f;
		animations.landSound = Sound("land");

		ComboAttack[] combo = new ComboAttack[4];
		// i from 0 to 3 gives punch1 to punch4, the same names CharacterClips adds, so each combo
		// step has a clip.
		for (int i = 0; i < 4; i++) combo[i] = new ComboAttack { attackAnimation = "punch" + (i + 1) };
		attack.groundComboAttacks = combo;
		attack.hitPosition = new Vector3(0, 0, 1.5f);
		attack.hitRadius = 0.9f;
		attack.pushFactor = 2f;
		attack.rboPushFactor = 100f;
		attack.typeOfAttack = DamageType.Melee;
		attack.bladeSparkle = Emitter("BladeSparkle", player, false);
		GameObject trail = Make("BladeTrail", position, player);
		attack.bladeTrail = trail.AddComponent<Renderer>();
		attack.bladeTrail.enabled = false;
		// Hit and block effects are prefabs, passed as their transforms.
		attack.hitFx = Prefab("HitFx").transform;
		attack.blockFx = Prefab("BlockFx").transform;
		blocking.blockingSound = Sound("block");

		damage.hurtFlash = Flash("HurtFlash", player).transform;
		damage.commonDamageTakenSounds = new AudioClip[] { Sound("hurt") };
		death.respawnDelayEffect = 0.5f;

		Make("r_hand", position + new Vector3(0.4f, 1, 0), player);
		// The hook graphic is a prefab with three children. Renderer.material creates an instance
		// material on first read, and that material is then renamed grappling_rope.
		GameObject rope = Prefab("HookGraphic");
		Make("root_handle", Vector3.zero, rope);
		Make("hook", Vector3.zero, rope);
		Make("rope", Vector3.zero, rope).AddComponent<Renderer>().material.name = "grappling_rope";
		hook.hook_graphic_object = rope;
		// 1 << 8 is 256, a mask of layer 8 alone, the player's layer.
		hook.layerMask = 1 << 8;
		GameObject sphere = Prefab("HookProxy");
		Box(sphere, Vector3.one, false);
		hook.tempSphere = sphere;
		hook.cross = Art("cross", 32, 32);
		hook.cross_gameobject = Prefab("Cross");

		status.Compass = Make("Compass", position, player);
		status.Compass.AddComponent<Compass>();
		status.universalRemote = Make("UniversalRemote", position, player);
		status.karmaBomb = Make("KarmaBomb", position, player);
		status.karmaBomb.AddComponent<Bomb>();
		// The grapplingHook entry is the player itself, since the GrapplingHook component sits on
		// it.
		status.grapplingHook = player;
		status.playerDirection = player.GetComponent<PlayerDirection>();
		status.heartContainerFlash = Flash("HeartContainerFlash", player);
		status.regenerationUpgradeFlash = Flash("RegenerationFlash", player);
		status.lowHealthAudioSource = Make("LowHealth", position, player).AddComponent<AudioSource>();
		status.addMoneySound = Sound("coin");
		status.removeMoneySound = Sound("spend");

		// OrbitalCamera orbits transform.parent, so the camera must be the player's child. This
		// starting spot, one up and four back, is replaced once Start calls ResetCamera, which
		// uses the player's heading, pitch 15 and distance 4.
		GameObject camera = Make("Main Camera", position + new Vector3(0, 1, -4), player);
		// Camera.main returns the first active object tagged MainCamera whose Camera is enabled.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<OrbitalCamera>();
		player.active = true;
		return player;
	}

	public static GameObject Enemy(Vector3 position)
	{
		GameObject enemy = Make("Enemy", position);
		enemy.tag = "Enemy";
		// Built inactive like the player, so Awake sees the fields set below.
		enemy.active = false;
		enemy.AddComponent<CharacterController>().center = new Vector3(0, 0.5f, 0);
		enemy.AddComponent<Rigidbody>().isKinematic = true;
		enemy.AddComponent<AudioSource>();
		CharacterClips(enemy);
		EnemyBehaviour behaviour = enemy.AddComponent<EnemyBehaviour>();
		behaviour.spawnLength = 1f;
		// Stops to swing within its blow's reach (hitPosition 1.5 + hitRadius 0.9).
		behaviour.distanceBeforeAttack = 2f;
		enemy.AddComponent<EnemyDirection>();
		enemy.AddComponent<EnemyVertical>();
		EnemyAttack attack = enemy.AddComponent<EnemyAttack>();
		// A single ground attack that uses the punch1 clip and deals 10.
		attack.groundComboAttacks = new ComboAttack[] { new ComboAttack { attackAnimation = "punch1", attackDamage = 10 } };
		attack.hitPosition = new Vector3(0, 0, 1.5f);
		attack.hitRadius = 0.9f;
		attack.pushFactor = 1f;
		attack.typeOfAttack = DamageType.Melee;
		attack.blockFx = Prefab("EnemyBlockFx").transform;
		enemy.AddComponent<EnemyBlocking>();
		// Flash with no parent puts this hidden renderer at the world origin, outside the enemy's
		// hierarchy. Engine.DestroyNow removes only children, so destroying the enemy leaves this
		// object in place.
		enemy.AddComponent<EnemyDamage>().deathTrigger = Flash("EnemyDeathFlash", null);
		enemy.AddComponent<EnemyAnimations>();
		enemy.active = true;
		return enemy;
	}

	/// <summary>A checkpoint with its plates and particles.</summary>
	public static Respawn Checkpoint(string name, Vector3 position, bool initial)
	{
		GameObject point = Make(name, position);
		point.active = false;
		// A trigger box two units on a side, centred on the checkpoint.
		Box(point, new Vector3(2, 2, 2), true);
		// Of the four emitters, only RSParticlesInactive starts out emitting; the three respawn
		// ones are created with emit off.
		Emitter("RSParticlesInactive", point, true);
		Emitter("RSParticlesRespawn1", point, false);
		Emitter("RSParticlesRespawn2", point, false);
		Emitter("RSParticlesRespawn3", point, false);
		Make("annha_plate", position, point).AddComponent<Renderer>();
		Make("skull_plate", position, point).AddComponent<Renderer>();
		Respawn respawn = point.AddComponent<Respawn>();
		respawn.initialRespawn = initial;
		point.active = true;
		return respawn;
	}

	/// <summary>
	/// An NPC walking a loop of three waypoints (it never turns straight back, so two would not do);
	/// entering its trigger opens a two-page dialog.
	/// </summary>
	public static GameObject Npc(Vector3 position)
	{
		GameObject[] points = new GameObject[3];
		// Offsets: i 0 gives (0,0,0), i 1 gives (8,0,8) and i 2 gives (0,0,8), three corners of an
		// 8-unit square.
		for (int i = 0; i < 3; i++) points[i] = Make("Waypoint" + i, position + new Vector3(i == 1 ? 8 : 0, 0, i == 0 ? 0 : 8));
		for (int i = 0; i < 3; i++)
		{
			Waypoint waypoint = points[i].AddComponent<Waypoint>();
			// Each waypoint lists only the next one, (i + 1) % 3, so the loop runs 0 to 1 to 2 and
			// back to 0.
			waypoint.wptList = new GameObject[] { points[(i + 1) % 3] };
			waypoint.returnRandomWpt = false;
		}

		GameObject npc = Make("NPC", position);
		Clips(npc.AddComponent<Animation>(), "walk", "idle");
		// The NPC stands on Waypoint0's spot and heads first to Waypoint1.
		npc.AddComponent<CharacterWaypointMove>().firstWaypoint = points[1];

		GameObject closer = Make("DialogCloser", position);
		DialogCloseTrigger close = closer.AddComponent<DialogCloseTrigger>();
		// The closer's only target is the NPC.
		close.outgoingTargets = new Object[] { npc };
		close.repeatTrigger = true;

		DialogPage greeting = new DialogPage();
		greeting.lines = new string[] { "Hello there.", "The water lies to the east." };
		greeting.portrait.picture = Art("npc_portrait", 256, 256);
		// goToPage 1 is the index of farewell in talk.pages, which is set below. The Bye buttons
		// on both pages point at the closer.
		greeting.rightButton.goToPage = 1;
		greeting.leftButton.buttonText = "Bye";
		greeting.leftButton.ToBeTriggered = closer;
		greeting.centerButton.show = false;
		DialogPage farewell = new DialogPage();
		farewell.lines = new string[] { "Safe travels." };
		// Both pages share one portrait texture; the farewell page shows it on the right.
		farewell.portrait.picture = greeting.portrait.picture;
		farewell.portrait.displayOnTheRight = true;
		farewell.rightButton.buttonText = "Bye";
		farewell.rightButton.ToBeTriggered = closer;
		farewell.leftButton.show = false;
		farewell.centerButton.show = false;

		// The NPC's trigger box measures 3 by 2 by 3 and is centred on it.
		Box(npc, new Vector3(3, 2, 3), true);
		DialogTrigger talk = npc.AddComponent<DialogTrigger>();
		talk.pages = new DialogPage[] { greeting, farewell };
		talk.outgoingTargets = new Object[] { npc };
		talk.repeatTrigger = true;
		return npc;
	}

	/// <summary>The first level: ground, a pool, the player, a pickup, an NPC, a jump pad, an enemy, a checkpoint and a kill volume.</summary>
	public static void Level()
	{
		// The level's HUD has inLevel true: the dialog and game GUIs are on and the menu is off.
		Hud(true);
		// Each box is centred on its position. Ground spans x -30 to 30 with its top at y 0,
		// PoolFloor spans x 30 to 40 with its top at y -5, and FarGround spans x 40 to 60 with its
		// top at y 0. The water fills x 30 to 40 from y -5 to 0, a pool five units deep.
		Ground("Ground", new Vector3(0, -2.5f, 0), new Vector3(60, 5, 100));
		Ground("PoolFloor", new Vector3(35, -5.5f, 0), new Vector3(10, 1, 100));
		Ground("FarGround", new Vector3(50, -2.5f, 0), new Vector3(20, 5, 100));
		GameObject water = Make("Water", new Vector3(35, -2.5f, 0));
		water.layer = 4;
		Box(water, new Vector3(10, 5, 100), true);
		water.AddComponent<WaterTrigger>();

		// ItemManager.Instance finds this object through FindObjectOfType.
		Make("LockCursor", Vector3.zero).AddComponent<LockCursorSimple>();
		Make("ItemManager", Vector3.zero).AddComponent<ItemManager>();
		// The checkpoint's trigger spans z -4 to -2, so the player, starting at z 0.5, begins
		// outside it.
		Checkpoint("Respawn", new Vector3(0, 0, -3), true);
		Player(new Vector3(0, 0, 0.5f));

		// The booty sits 5.5 units ahead of the player's start along z.
		GameObject booty = Make("Booty", new Vector3(0, 0.5f, 6));
		booty.AddComponent<Renderer>();
		Box(booty, Vector3.one, true);
		BootyTrigger pickup = booty.AddComponent<BootyTrigger>();
		pickup.addAmount = true;
		pickup.outgoingTargets = new Object[0];

		Npc(new Vector3(-12, 0.5f, 10));

		GameObject pad = Make("JumpPad", new Vector3(-8, 0.25f, -8));
		// The pad's box is half a unit high and centred at y 0.25, so it spans y 0 to 0.5 and
		// rests on the ground's top.
		Box(pad, new Vector3(2, 0.5f, 2), true);
		Clips(pad.AddComponent<Animation>(), "jump");
		pad.AddComponent<AudioSource>().clip = Sound("jump_pad");
		pad.AddComponent<JumpPad>();

		// The enemy starts at (-20, 0, 45), about 49 units from the player's start.
		Enemy(new Vector3(-20, 0, 45));

		// The kill volume spans y -45 to -35 and 400 units across x and z, below everything built
		// above.
		GameObject fallout = Make("FalloutDeath", new Vector3(0, -40, 0));
		Box(fallout, new Vector3(400, 10, 400), true);
		fallout.AddComponent<FalloutDeath>();
	}
}
