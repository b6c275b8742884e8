// Scene 4, the mission, made in code as its Unity scene would hold it. Each mission's player start
// faces +z at x = 50 * mission; the centre-screen ray runs along that line from the camera behind
// the player, through the mission's enemy group, to a wall tagged Sand.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The position is set after Make has attached the parent, and this setter works in world
	/// space, so x and z are world coordinates even for a child; y is always 0.
	/// </summary>
	static GameObject Place(string name, Transform parent, float x, float z, bool active = true)
	{
		GameObject go = Make(name, parent, active);
		go.transform.position = new Vector3(x, 0f, z);
		return go;
	}

	/// <summary>
	/// Panels start inactive, each with its own TweenAlpha that fades from 0 over half a second;
	/// the tween is left disabled, so it stays idle until something sets enabled.
	/// </summary>
	static GameObject Panel(string name)
	{
		GameObject panel = Make(name, null, false);
		TweenAlpha fade = panel.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.duration = 0.5f;
		fade.enabled = false;
		return panel;
	}

	static UILabel Label(string name, Transform parent, bool active, string text = "")
	{
		UILabel label = Make(name, parent, active).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Seven parentless objects, one per mission: index i is named with i + 1, so row[0] is
	/// Briefing1, the first mission's briefing.
	/// </summary>
	static GameObject[] Row(string name, bool active)
	{
		GameObject[] row = new GameObject[7];
		for(int i = 0; i < 7; i++)
		{
			row[i] = Make(name + (i + 1), null, active);
		}
		return row;
	}

	/// <summary>
	/// Index i lies at x = 50 * i, z = 0, so the third entry, PlayerStart3, sits at (100, 0, 0), on
	/// the same line as the third mission's enemies and wall.
	/// </summary>
	static Transform[] Starts(string name)
	{
		Transform[] starts = new Transform[7];
		for(int i = 0; i < 7; i++)
		{
			starts[i] = Place(name + (i + 1), null, 50f * i, 0f).transform;
		}
		return starts;
	}

	static void Mission()
	{
		GameManager game = Make("GameManager").AddComponent<GameManager>();
		game.myTouchController = Make("TouchController").AddComponent<TouchController>();
		Make("ButtonSound").AddComponent<AudioSource>().clip = new AudioClip("button");

		// Handler and player both stand at (0, 0, -100); the camera is the handler's child at
		// world z = -103, 3 units behind the player, and moves with the handler.
		GameObject handler = Place("CameraHandler", null, 0f, -100f);
		handler.AddComponent<com.ootii.Cameras.AdventureRig>().enabled = false;
		game.cameraHandler = handler;
		game.mainCameraHandler = handler.transform;
		GameObject camera = Place("Main Camera", handler.transform, 0f, -103f);
		// Camera.main looks for the MainCamera tag; the fault tests read this camera's AudioSource
		// through Camera.main to check the running sound.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();

		Transform player = Player(game);
		game.mainCharacter = player;

		game.typewriterEffect = Make("TypewriterEffect", null, false);
		game.concreteImpactParticle = Host.Asset(Make("SandImpact"));
		game.metalImpactParticle = Host.Asset(Make("MetalImpact"));
		game.woodImpactParticle = Host.Asset(Make("WoodImpact"));

		game.initPos = Starts("PlayerStart");
		game.cameraInitPos = Starts("CameraStart");
		game.missionBriefingsUI = Row("Briefing", false);
		game.missionBriefingsCam = Row("BriefingCamera", false);
		// Each mission index i gets, on the line x = 50 * i, an inactive enemy group holding one
		// animal 15 units ahead and an active wall at z = 80; for i = 3 that is a group at (150,
		// 0, 0), an animal at (150, 0, 15) and Wall4 at (150, 0, 80).
		game.levelMembers = new GameObject[7];
		for(int i = 0; i < 7; i++)
		{
			game.levelMembers[i] = Place("Mission" + (i + 1) + "Enemies", null, 50f * i, 0f, false);
			Animal("Animal", game.levelMembers[i].transform, player, 50f * i, 15f);
			GameObject wall = Place("Wall" + (i + 1), null, 50f * i, 80f);
			wall.tag = "Sand";
			wall.AddComponent<Collider>().radius = 5f;
		}
		// Only mission one's group gets three more animals, at z = 25, 30 and 35, which makes four
		// with the one at z = 15; the fault test counts these four kills before SecondPhase turns
		// active.
		for(int i = 1; i < 4; i++)
		{
			Animal("Animal", game.levelMembers[0].transform, player, 0f, 20f + 5f * i);
		}
		BarrelAndVehicle(game.levelMembers[0].transform);

		game.miniMap = Make("MiniMap", null, false);
		Make("MapPlayer", game.miniMap.transform);
		Make("MapEnemies", game.miniMap.transform);
		game.mainUIPanel = Make("MainUIPanel");
		Transform hud = game.mainUIPanel.transform;
		// Of the HUD children only the ammo and time labels, the health bar and the health sprite
		// start active.
		game.aimSprite = Make("AimSprite", hud, false);
		game.aimSprite.AddComponent<UISprite>();
		game.missionNumber = Label("MissionNumber", hud, false);
		game.bulletAmmo_Label = Label("BulletAmmo", hud, true);
		game.time_Label = Label("Time", hud, true);
		game.healthBar = Make("HealthBar", hud).AddComponent<UISlider>();
		game.healthSprite = Make("HealthSprite", hud).AddComponent<UISprite>();
		game.aocAim = Make("AocAim", null, false);
		game.objectiveCompleteLabel = Make("ObjectiveComplete", null, false);
		// These two labels carry fixed text, which Program.Show prints beside their names once
		// they are active.
		game.level_Fails_no_Health = Label("NoHealth", null, false, "You are dead");
		game.level_Fails_no_Time = Label("NoTime", null, false, "Time is up");
		game.pausePanel = Panel("PausePanel");
		game.clearPanel = Panel("ClearPanel");
		game.failPanel = Panel("FailPanel");
		game.backgroundPanel = Panel("BackgroundPanel");
		game.comingSoonPanel = Panel("ComingSoonPanel");
		game.blackPanel = Make("BlackPanel", null, false);
		game.finalMissionBriefingObject = Make("FinalMissionBriefing", null, false);
		game.finalActionCamera = Make("FinalActionCamera", null, false);
		game.actionCamera = Make("ActionCamera", null, false);

		// Clips carry only these names; the tests look for them, such as running or death, in the
		// list of played sounds.
		game.human_m16_singleShot = new AudioClip("m16_shot");
		game.human_Scope_singleShot = new AudioClip("scope_shot");
		game.human_running_Sound = new AudioClip("running");
		game.human_meleeAttacking = new AudioClip("melee");
		game.human_reloading = new AudioClip("reload");
		game.human_Scope_reloading = new AudioClip("scope_reload");
		game.levelSuccess = new AudioClip("success");
		game.levelFailure = new AudioClip("failure");

		// SecondPhase lies on mission one's line at z = 60 and starts inactive.
		Make("AIManager").AddComponent<AIManager>().secondPhase = Place("SecondPhase", null, 0f, 60f, false).transform;
		// At x = -20 the billboard stands off every mission's line, since all of those have x of 0
		// or more.
		GameObject billboard = Place("Billboard", null, -20f, 40f);
		T4MBillBObjSC board = billboard.AddComponent<T4MBillBObjSC>();
		board.Render = billboard.AddComponent<Renderer>();
		board.Transf = billboard.transform;
	}

	/// <summary>
	/// Builds the player at (0, 0, -100); its muzzles are placed from that transform, and the
	/// bullet effects are parented to the muzzles, so all of them follow the player.
	/// </summary>
	static Transform Player(GameManager game)
	{
		GameObject player = Place("Player", null, 0f, -100f);
		player.tag = "Player";
		player.layer = 10;
		player.AddComponent<Animator>();
		player.AddComponent<CharacterController>();
		player.AddComponent<com.ootii.AI.Controllers.AdventureController>().enabled = false;
		player.AddComponent<AnimationManager>();
		PlayerBehaviour body = player.AddComponent<PlayerBehaviour>();
		Transform t = player.transform;
		body.m4_shotPos = Muzzle("M4ShotPos", t, 1.4f);
		body.aoc_shotPos = Muzzle("AocShotPos", t, 1.4f);
		body.catridge_Pos = Muzzle("CatridgePos", t, 1.3f);
		body.aoc_catridge_Pos = Muzzle("AocCatridgePos", t, 1.3f);
		body.grenadeThrowPos = Muzzle("GrenadeThrowPos", t, 1.8f);
		// The M4 starts active and the Aoc inactive, which matches M4 as the weapon the loading
		// scene resets to.
		body.weapon = new GameObject[] { Make("M4", t), Make("Aoc", t, false) };
		body.playerBody = new GameObject[] { Make("Body", t), Make("Head", t) };
		body.mgCatridge = Host.Asset(Make("Shell"));
		body.grenade = Host.Asset(Make("Grenade"));
		body.grenade.AddComponent<Rigidbody>();
		body.mainBlood = Make("MainBlood", null, false);
		body.hdBloodSplat = new GameObject[] { Make("BloodSplat1", null, false), Make("BloodSplat2", null, false), Make("BloodSplat3", null, false) };
		body.noiseSplat = Make("NoiseSplat", null, false);
		body.bloodParticle = Make("BloodParticle", t, false);
		body.human_greande_Clip = new AudioClip("grenade_throw");
		body.human_Bullet_Hit = new AudioClip("hit");
		body.human_Death_Clip = new AudioClip("death");
		game.bulletTrail = Make("BulletTrail", body.m4_shotPos, false);
		game.bulletParticle = Make("BulletParticle", body.m4_shotPos, false);
		game.aocBulletTrail = Make("AocBulletTrail", body.aoc_shotPos, false);
		game.aocBulletParticle = Make("AocBulletParticle", body.aoc_shotPos, false);
		game.eagleBulletTrail = Make("EagleBulletTrail", body.m4_shotPos, false);
		return t;
	}

	/// <summary>
	/// The offset is added along world axes and does not turn with the player: a player at (0, 0,
	/// -100) with height 1.4 gives (0.3, 1.4, -99.5).
	/// </summary>
	static Transform Muzzle(string name, Transform player, float height)
	{
		GameObject muzzle = Make(name, player);
		muzzle.transform.position = player.position + new Vector3(0.3f, height, 0.5f);
		return muzzle.transform;
	}

	static void Animal(string name, Transform group, Transform player, float x, float z)
	{
		GameObject animal = Place(name, group, x, z);
		// Program.Show lists the position and animation of every active object with the AIPlayer
		// tag.
		animal.tag = "AIPlayer";
		AnimalBehaviour behaviour = animal.AddComponent<AnimalBehaviour>();
		behaviour.mainPlayer = player;
		behaviour.energyObject = Make("Energy", animal.transform, false);
		animal.AddComponent<NavMeshAgent>();
		animal.AddComponent<Animation>();
		animal.AddComponent<CapsuleCollider>();
	}

	static void BarrelAndVehicle(Transform group)
	{
		// The barrel is placed at the group's own world point (0, 45), so its local offset is
		// zero; the vehicle stands 6 units to the side at z = 48.
		GameObject barrels = Place("Barrels", group, 0f, 45f);
		BarrelManager manager = barrels.AddComponent<BarrelManager>();
		manager.flame = Make("Flame", barrels.transform, false);
		manager.explosion = Host.Asset(Make("Explosion"));
		GameObject barrel = Place("Barrel", barrels.transform, 0f, 45f);
		barrel.tag = "AIPlayer";
		barrel.AddComponent<BarrelBehaviour>();
		barrel.AddComponent<Collider>();
		GameObject vehicle = Place("MilitaryVehicle", group, 6f, 48f);
		vehicle.tag = "AIPlayer";
		vehicle.AddComponent<MilitaryVehicleBehaviour>().explosion = Make("VehicleExplosion", vehicle.transform, false).transform;
		vehicle.AddComponent<Collider>().radius = 2f;
	}
}
