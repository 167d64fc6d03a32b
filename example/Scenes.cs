// The host's scenes: MainMenu and Level1 ... Level4, built in code as the plain objects the scripts
// look up (names, tags, parents, components, public fields, animation clips with their events).
// Blank placeholder art; no engine scene files.
using System.Linq;
using UnityEngine;

/// <summary>
/// Each scene is a builder that runs when Engine loads it; the scripts later find objects by the
/// names and tags given here.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Weapon buttons and weapon objects take their names from this enum. These match the names
	/// WeaponSelectionScript finds with GameObject.Find and stores as SelectedWeaponName, by which
	/// Bullet and Civilian find the firing weapon.
	/// </summary>
	static readonly string[] weaponNames = System.Enum.GetNames(typeof(WeaponSelectionScript.WeaponType));

	public static void Register()
	{
		Engine.AddScene("MainMenu", MainMenu);
		for (int i = 1; i <= 4; i++)
		{
			// A fresh copy on each pass lets each lambda capture its own level; capturing i would
			// leave every builder seeing 5 once the loop ends.
			int level = i;
			Engine.AddScene("Level" + level, () => Level(level));
		}
	}

	/// <summary>
	/// Every object gets a MeshRenderer, which the renderer.material colours in DialogButton use;
	/// the parent is set before SetActive.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.AddComponent<MeshRenderer>();
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static GameObject At(GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The box's centre sits cy above the object: Box(go, 1, 1, 2, 1) spans heights 0 to 2 at the
	/// object's position.
	/// </summary>
	static Collider Box(GameObject go, float cy, float sx, float sy, float sz)
	{
		Collider c = go.AddComponent<Collider>();
		c.center = new Vector3(0, cy, 0);
		c.size = new Vector3(sx, sy, sz);
		return c;
	}

	/// <summary>
	/// Buttons are tagged Button, sit 100 units below their parent, carry a thin 1 × 1 × 0.1 box to
	/// be hit, and hold tagging as DialogButton.Tagging.
	/// </summary>
	static GameObject Button(string name, GameObject parent, int tagging = 0, bool active = true)
	{
		GameObject go = At(Make(name, parent, active, "Button"), 0, -100, 0);
		go.AddComponent<DialogButton>().Tagging = tagging;
		Box(go, 0, 1, 1, 0.1f);
		return go;
	}

	static TextMesh Text(string name, GameObject parent, string text = "")
	{
		TextMesh t = Make(name, parent).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	static AudioClip Sound(string name) { return (AudioClip)Resources.Load("Sound/" + name, typeof(AudioClip)); }

	/// <summary>
	/// The clip's one optional event sits at its very end and carries parameter as intParameter.
	/// </summary>
	static void Clip(Animation animation, string name, float length, string eventName = null, int parameter = 0)
	{
		AnimationClip clip = new AnimationClip { length = length };
		if (eventName != null)
			clip.AddEvent(new AnimationEvent { time = length, functionName = eventName, intParameter = parameter });
		animation.AddClip(clip, name);
	}

	static void StatsPanel(string button)
	{
		GameObject stats = Make("StatsBackground");
		foreach (string name in new[] { "ShotsFired", "ShotsHit", "Accuracy", "CivilianRescued", "SurvivalTime", "Kills" })
			Text(name, stats);
		Button(button, stats);
	}

	static void MainMenu()
	{
		Make("MainMenu");
		GameObject gui = Make("MenuSelectionGUI");
		foreach (string name in new[] { "PlayButton", "MoreButton", "RateUsButton", "StatsButton", "StoreButton", "AchievementButton", "FeedbackButton" })
			Button(name, gui);
		Make("Sounds");

		StatsPanel("StatsBackButton");

		GameObject rating = Make("RatingDialog");
		foreach (string name in new[] { "button_likeit", "button_notnow", "button_bug" })
			Button(name, rating);
		Make("LockedMissionDialog");

		GameObject selection = Make("WeaponSelectionScene");
		selection.AddComponent<WeaponSelectionScript>();
		MainMenuScript menu = Make("MenuScript").AddComponent<MainMenuScript>();
		menu.WeaponSelectionScene = selection;
		// The menu's arrays hold levels 1 to 3, each at index level − 1.
		menu.levelArray = new GameObject[3];
		menu.briefArray = new GameObject[3];
		for (int l = 1; l <= 3; l++)
		{
			GameObject level = Make("Level" + l + "Select", selection);
			// Level 1 starts chosen: its button is inactive while its Selected marker, missions
			// and brief are active. Levels 2 and 3 are set the other way round.
			Button("Level" + l + "Button", level, l, l != 1);
			Make("Level" + l + "Selected", level, l == 1);
			GameObject missions = Make("Level" + l + "Missions", level, l == 1);
			for (int m = 1; m <= 3; m++)
				Button("L" + l + "Mission" + m, missions, m);
			menu.levelArray[l - 1] = level;
			menu.briefArray[l - 1] = Make("Level" + l + "Brief", selection, l == 1);
		}
		foreach (string weapon in weaponNames)
			Button(weapon, selection);
	}

	static void Level(int number)
	{
		// Kinematic, so physics steps and explosions leave the helicopter alone; the helipath
		// nodes run from z 0 to z 20.
		GameObject heli = At(Make("Helicopter"), 0, 1.5f, 0);
		heli.AddComponent<Rigidbody>().isKinematic = true;
		heli.AddComponent<AudioSource>().clip = Sound("HelicopterFallingDown");
		iTweenPath path = heli.AddComponent<iTweenPath>();
		path.pathName = "helipath";
		path.nodes = new[] { new Vector3(0, 1.5f, 0), new Vector3(0, 1.5f, 20) };
		heli.AddComponent<ItweenMoveTest>();
		Box(Make("PlayerCollider", heli, true, "PlayerCollider"), 0, 4, 4, 6);

		GameObject pivot = Make("Pivot", heli);
		AudioSource rotor = pivot.AddComponent<AudioSource>();
		rotor.clip = Sound("Helicopter");
		rotor.Play();
		// Tagged MainCamera under the Pivot, so Camera.main finds it and the weapons placed under
		// it move with it.
		GameObject camera = Make("Main Camera", pivot, true, "MainCamera");
		camera.AddComponent<Camera>();

		GameObject bullet = Make("Bullet");
		bullet.AddComponent<Rigidbody>();
		// The bullet's camera starts inactive; Bullet.showCamera turns it on for a headshot.
		Make("BulletCamera", bullet, false).AddComponent<Camera>();
		Engine.Prefab(bullet);
		GameObject detonator = Engine.Prefab(Make("Detonator"));
		detonator.AddComponent<DetonatorForce>();
		// Starts hidden; its 800 × 480 inset matches the layout size that Utils scales from.
		GameObject loading = Make("LoadingBackground", null, false);
		loading.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 800, 480);
		loading.AddComponent<MultiresolutionObject>();

		// One inactive weapon for each enum name, placed under the camera, in enum order.
		GameObject[] weapons = weaponNames.Select(name => Weapon(name, camera, bullet, detonator, loading)).ToArray();
		Make("GamePlay").AddComponent<GamePlay>().playerWeaponsArray = weapons;

		Text("HeadshotText", null, "HEADSHOT");
		Make("Damage");
		Button("PauseButton", null);
		GameObject panel = Make("Scoring Panel");
		foreach (string name in new[] { "ScoreKillText", "ScoreTimeText", "ScorePointsText" })
			Text(name, panel);
		for (int i = 1; i <= 10; i++)
			Make("HealthBar" + i);
		Make("Timer").AddComponent<Timer>();

		GameObject pause = Make("GamePauseDialog");
		Button("ResumeButton", pause);
		Button("HomeButton", pause);
		GameObject over = Make("GameOverDialog");
		foreach (string name in new[] { "text_time", "text_points", "text_kills" })
			Text(name, over);
		foreach (string name in new[] { "gameover_button_restart", "gameover_button_home", "gameover_button_submitScore" })
			Button(name, over);
		GameObject complete = Make("GameCompleteDialog");
		Button("complete_button_nextMission", complete);
		Button("complete_button_home", complete);
		GameObject completeText = Text("MissionCompleteText", complete).gameObject;
		completeText.AddComponent<AudioSource>();
		completeText.AddComponent<MissionCompleteScript>().audio_typing = Sound("typing_single");

		TextMesh objectiveText = Text("ObjectiveText", null);
		GameObject objectives = Make("ObjectivesCamera");
		objectives.AddComponent<Camera>();
		objectives.AddComponent<AudioSource>();
		Animation transitions = objectives.AddComponent<Animation>();
		// Each transition clip raises callback at its end, 2 s in, with its own number: six
		// general clips and two for level 1.
		for (int i = 1; i <= 6; i++)
			Clip(transitions, "CameraTransition" + i, 2, "callback", i);
		for (int i = 1; i <= 2; i++)
			Clip(transitions, "Level1_CameraTransition" + i, 2, "callback", i);
		MissionObjectives briefing = objectives.AddComponent<MissionObjectives>();
		briefing.helpTextArray = new string[6];
		briefing.objectiveText = objectiveText.gameObject;

		GameObject zombie = Make("Zombie", null, true, "Zombie");
		zombie.AddComponent<Zombie>();
		Animation moves = zombie.AddComponent<Animation>();
		Clip(moves, "Walk", 1);
		Clip(moves, "Death", 1);
		// The root has no collider of its own: the body spans heights 0 to 2, and the head, named
		// Head, spans 2 to 2.6.
		Box(Make("Body", zombie), 1, 1, 2, 1);
		Box(Make("Head", zombie), 2.3f, 0.6f, 0.6f, 0.6f);
		Engine.Prefab(zombie);

		// Levels 1 to 3 get two Areas that send zombies without limit, every 2 s from x 0 and
		// every 10 s from x −8, and no briefing.
		if (number < 4)
		{
			Area(zombie, "Area1", 0, 2, 0, null, null);
			Area(zombie, "Area2", -8, 10, 0, null, null);
		}
		else
		{
			// Level 4 builds its chain back to front so that each Area's nextArea already exists;
			// Areas 2 and 3 start inactive, and each Area sends three zombies.
			GameObject third = Area(zombie, "Area3", 0, 2, 3, null, objectives);
			third.SetActive(false);
			GameObject second = Area(zombie, "Area2", 0, 2, 3, third, objectives);
			second.SetActive(false);
			Area(zombie, "Area1", 0, 2, 3, second, objectives);
			StatsPanel("StatsHomeButton");
			Make("Skull");
		}

		for (int i = 1; i <= 2; i++)
		{
			// Civilians stand at x 4 and 8, z 25; Area finds them by the Civilian tag when a
			// mission is won.
			GameObject civilian = At(Make("Civilian" + i, null, true, "Civilian"), 4 * i, 0, 25);
			Box(civilian, 1, 1, 2, 1);
			civilian.AddComponent<Civilian>();
		}
		GameObject barrel = At(Make("Barrel", null, true, "Barrel"), -4, 0, 20);
		Box(barrel, 1, 1.5f, 2, 1.5f);
		barrel.AddComponent<JetF16>();
		// A wall 100 wide and 10 high at z 60, rising from the ground and tagged Brick.
		Box(At(Make("Wall", null, true, "Brick"), 0, 0, 60), 5, 100, 10, 1);
	}

	/// <summary>
	/// Every weapon shares the one bullet prefab, detonator and loading screen; its muzzle point
	/// nosel sits 0.8 ahead of the weapon.
	/// </summary>
	static GameObject Weapon(string name, GameObject camera, GameObject bullet, GameObject detonator, GameObject loading)
	{
		GameObject weapon = At(Make(name, camera, false), 0.3f, -0.3f, 0.5f);
		weapon.AddComponent<AudioSource>();
		Animation animation = weapon.AddComponent<Animation>();
		// Show, Reload and Single_Shot last 1.2, 2 and 0.3 seconds; Show is added first, so it is
		// the default clip.
		Clip(animation, "Show", 1.2f);
		Clip(animation, "Reload", 2);
		Clip(animation, "Single_Shot", 0.3f);
		Clip(Make("muzzle_flash", weapon).AddComponent<Animation>(), "Flash", 0.2f);
		GameObject sparks = Make("Sparks", weapon);
		sparks.AddComponent<ParticleEmitter>();
		sparks.AddComponent<ParticleAnimator>();
		FPS fps = weapon.AddComponent<FPS>();
		fps.nosel = At(Make("nosel", weapon), 0, 0, 0.8f).transform;
		fps.prefab_bullet = bullet;
		fps.Detonators = new[] { detonator };
		fps.LoadingBackground = loading;
		return weapon;
	}

	static GameObject Area(GameObject zombie, string name, float x, float spawnDelay, int zombieCount, GameObject nextArea, GameObject objectives)
	{
		// Every Area stands at z 30 and is tagged Area, so ZombieKilled can sum the kills of all
		// of them.
		GameObject go = At(Make(name, null, true, "Area"), x, 0, 30);
		Area area = go.AddComponent<Area>();
		area.prefab_zombie = zombie;
		area.spawnDelay = spawnDelay;
		area.zombieCount = zombieCount;
		area.nextArea = nextArea;
		area.objectives = objectives;
		return go;
	}
}
