// Plays the host's part: builds the game's scene in code as the Unity scene would hold it, wakes it and plays
// frames. Blank objects stand in for art. Arguments: mission, level, car, and an optional word for the tutorial.
using UnityEngine;
using UnityEngine.AI;
using Fighters = LevelProperties.EnemyFighters;
using Cars = LevelProperties.EnemyVehicles;
using static LevelProperties.MyTypeOfPlayer;
using static LevelProperties.EnemyFighters.EnemyType;

public static class Example
{
	public static void Main (string[] args)
	{
		// Arguments are read by position: three integers for mission, level and car, where
		// int.Parse throws on a missing or non-numeric one. Any fourth argument turns the tutorial
		// on, whatever it says. Scene runs inside LoadScene, so nothing it builds wakes until it
		// returns.
		Engine.LoadScene (() => Scene (int.Parse (args [0]), int.Parse (args [1]), int.Parse (args [2]), args.Length > 3));
		// Each frame moves engine time on by 0.02 seconds, so this loop covers 1.2 seconds.
		for (int i = 0; i < 60; i++) // enough frames for every spawn of these levels
			Engine.Frame ();
		// FindObjectOfType sees only objects active in the hierarchy, so it skips the inactive
		// level objects Scene builds and reports the first active level.
		LevelProperties level = Object.FindObjectOfType<LevelProperties> ();
		PlayerInputCtrl input = Object.FindObjectOfType<PlayerInputCtrl> ();
		Debug.Log ("Active: " + level.name + (level.isTutorialLevel ? " (tutorial)" : ""));
		// Controlled is set only by StartFighter or StartVehicle, so one of them must have run
		// during the frames.
		Debug.Log ("Player on foot at " + input.Fighter.transform.position + ", controlling " + input.Controlled.name + " at " + input.Controlled.transform.position);
		// The Gangster sits on a child of the spawned fighter, so its name and position are read
		// from the parent.
		foreach (Gangster g in Object.FindObjectsOfType<Gangster> ())
			Debug.Log ("Fighter " + g.transform.parent.name + " at " + g.transform.parent.position + ": " + g.EnemyBehaviour + ", aims at " + g.AimTarget);
		foreach (RCCAICarController c in Object.FindObjectsOfType<RCCAICarController> ())
			Debug.Log ("Car " + c.name + " at " + c.transform.position + ": " + c.GetComponentInChildren<EnemyController> ().EnemyBehaviour + ", drives " + c.path.name + " from waypoint " + c.currentWaypoint);
	}

	/// <summary>
	/// Position is set directly to (x, 0, 0). An object made with active false stays out of
	/// FindObjectsOfType, and its behaviours stay unwoken until something activates it.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true, float x = 0)
	{
		GameObject g = new GameObject (name);
		g.transform.parent = parent ? parent.transform : null;
		g.transform.position = new Vector3 (x, 0, 0);
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Lays three waypoints 10 units apart along x from the given start, so x 100 gives 100, 110
	/// and 120.
	/// </summary>
	static RCCAIWaypointsContainer Path (string name, GameObject parent, float x)
	{
		RCCAIWaypointsContainer path = Make (name, parent).AddComponent<RCCAIWaypointsContainer> ();
		path.waypoints = new Transform[3];
		for (int i = 0; i < 3; i++)
			path.waypoints [i] = Make ("Waypoint " + i, path.gameObject, true, x + 10 * i).transform;
		return path;
	}

	static GameObject MakeLevel (string name, GameObject parent, LevelProperties.MyTypeOfPlayer controls, int cars, params Fighters[] fighters)
	{
		// The level starts inactive, so only the level the handler switches on runs. The enemy
		// prefabs come from the static fields, which Scene must fill before it builds any level.
		GameObject g = Make (name, parent, false);
		g.AddComponent<NavMeshAgent> ();
		LevelProperties level = g.AddComponent<LevelProperties> ();
		level.StartingControls = controls;
		level.PlayerVehicle = new LevelProperties.PlayerSetting { Name = "Player Car" };
		level.Vehicle_Enemy_Prefab = enemyCar;
		level.Fighter_Enemy_Prefab = enemyFighter;
		level.spawnPointForPlayerFighter = Make ("Player Spawn", g, true, 5).transform;
		level.Endpoint = Make ("Endpoint", g, false);
		level.VehicleEnemies = new Cars[cars];
		for (int i = 0; i < cars; i++)
			level.VehicleEnemies [i] = new Cars { Name = "Enemy Car " + i, EnemyVehicleType = Cars.EnemyType.EnemyWithGun + i, spwaningIndex = i, path = Path ("Path " + i, g, 100 * i) };
		level.FighterEnemies = fighters;
		return g;
	}

	/// <summary>
	/// A level object is named after its mission and level, for example Mission 1 Level 2. Its
	/// ActiveObjects begin off and its DeactiveObjects begin on.
	/// </summary>
	static Level NewLevel (GameObject mission, string name, LevelProperties.MyTypeOfPlayer controls, int cars, params Fighters[] fighters) =>
		new Level { Name = name, LevelGame = MakeLevel (mission.name + " " + name, mission, controls, cars, fighters), ActiveObjects = Make (name + " Active", mission, false), DeactiveObjects = Make (name + " Deactive", mission) };

	static Mission NewMission (GameObject game, params Level[] levels) =>
		new Mission { Name = game.name, MissionGame = game, ActiveObjects = Make (game.name + " Active"), DeactiveObjects = Make (game.name + " Deactive"), Levels = levels };

	static Fighters Group (string name, Fighters.EnemyType type, int count) => new Fighters { Name = name, EnemyFighterType = type, Count = count };

	static GameObject enemyCar, enemyFighter;

	/// <summary>Builds the scene, with the menus' choices in GameController, for Engine.LoadScene; returns its MissionHandler.</summary>
	public static MissionHandler Scene (int mission, int level, int car, bool tutorial)
	{
		GameController game = Make ("GameController").AddComponent<GameController> ();
		game.SelectedMission = mission;
		game.SelectedLevel = level;
		game.SelectedVehicle = car;

		UIManager ui = Make ("UIManager").AddComponent<UIManager> ();
		// Both cars are prefabs, so they stay out of the running scene, and the selected car is
		// copied from this list.
		ui.PlayerList = new[] { Engine.Prefab (Make ("Red Car")), Engine.Prefab (Make ("Blue Car")) };
		ui.CarPicker = Make ("Car Picker", ui.gameObject);
		ui.GameOverPanel = Make ("Game Over", ui.gameObject, false);
		ui.TutorialSteps = new[] { Make ("Tutorial Step 0", ui.gameObject, false), Make ("Tutorial Step 1", ui.gameObject) };

		PlayerInputCtrl input = Make ("PlayerInputCtrl").AddComponent<PlayerInputCtrl> ();
		GameObject player = Make ("Player", Make ("Player Health Bar", input.gameObject).AddComponent<EnemyLocator> ().gameObject);
		player.AddComponent<Animator> ();
		input.Fighter = player.AddComponent<PlayerCtrl> ();
		input.Fighter.RightHandCollider = Make ("Right Hand", player).AddComponent<SphereCollider> ();
		input.Fighter.LeftHandCollider = Make ("Left Hand", player).AddComponent<SphereCollider> ();
		input.Fighter.RightFootCollider = Make ("Right Foot", player).AddComponent<SphereCollider> ();
		input.Fighter.LeftFootCollider = Make ("Left Foot", player).AddComponent<SphereCollider> ();
		input.FighterCamera = Make ("Fighter Camera", input.gameObject).AddComponent<Camera> ();

		// Because it is marked as a prefab, the wake that follows loading skips this template;
		// only instantiated copies run.
		enemyFighter = Engine.Prefab (Make ("Enemy Fighter"));
		enemyFighter.AddComponent<EnemyLocator> ();
		Make ("Gangster", enemyFighter).AddComponent<Gangster> ();
		enemyCar = Engine.Prefab (Make ("Enemy Car"));
		enemyCar.AddComponent<RCCAICarController> ();
		Make ("Driver", enemyCar).AddComponent<EnemyController> ();

		MissionHandler handler = Make ("MissionHandler").AddComponent<MissionHandler> ();
		handler.Tutorial = tutorial;
		GameObject one = Make ("Mission 1"), two = Make ("Mission 2");
		// Mission 1 holds an on-foot level with five fighters and no cars, and an in-car level
		// with two cars and two gunmen. Mission 2 holds one on-foot level with one car and one
		// fighter.
		handler.Missions = new[] {
			NewMission (one, NewLevel (one, "Level 1", Fighter, 0, Group ("Thug", Normal, 3), Group ("Rifleman", Rifle, 2)), NewLevel (one, "Level 2", Vehicle, 2, Group ("Gunman", Pistol, 2))),
			NewMission (two, NewLevel (two, "Level 1", Fighter, 1, Group ("Slugger", Bat, 1)))
		};
		// The tutorial level hangs under its own root, outside both missions.
		handler.TutorialLevel = MakeLevel ("Tutorial", Make ("Tutorial Game"), Fighter, 1, Group ("Trainer", Normal, 2));
		return handler;
	}
}
