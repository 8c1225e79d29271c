using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Each test loads the example's scene, as the game holds it, into the engine stand-in and plays frames.
public class GameTests
{
	/// <summary>
	/// Replaced by each Play. Level takes 0-based indices while Play takes the menus' 1-based
	/// numbers, so Play (1, 2) runs Level (0, 1).
	/// </summary>
	MissionHandler handler;
	static UIManager ui => Object.FindObjectOfType<UIManager> ();
	static PlayerInputCtrl input => Object.FindObjectOfType<PlayerInputCtrl> ();
	LevelProperties Level (int m, int l) => handler.Missions [m].Levels [l].LevelGame.GetComponent<LevelProperties> ();
	static Gangster[] fighters => Object.FindObjectsOfType<Gangster> ();

	void Play (int mission, int level, int frames = 1, bool tutorial = false, System.Action<MissionHandler> setup = null)
	{
		Engine.LoadScene (() => {
			handler = Example.Scene (mission, level, 1, tutorial);
			// Setup runs inside the build, before anything wakes or starts, so its changes are in
			// place when the level begins. The car choice is always 1, the Blue Car.
			setup?.Invoke (handler);
		});
		Frames (frames);
	}

	static void Frames (int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Frame ();
	}

	[Fact]
	public void LevelStartsOnFoot ()
	{
		Play (1, 1);
		Assert.False (ui.CarPicker.activeSelf);
		Assert.Equal (Level (0, 0).spawnPointForPlayerFighter.position, input.Fighter.transform.position);
		Assert.Same (input.Fighter.gameObject, input.Controlled);
	}

	[Theory]
	[InlineData ("", true)]
	[InlineData ("None", false)]
	public void LevelStartsInCar (string tutorial, bool picker)
	{
		PlayerPrefs.SetString ("MyTutorial", tutorial);
		// Setup sets the picker opposite to the expected result, so the final check shows that the
		// level set it itself. An empty MyTutorial value expects the picker shown, None expects it
		// hidden.
		Play (1, 2, 1, false, h => {
			// The Camera added to the prefab must appear on the player's car, while the car is a
			// different object. This shows the car is a copy of PlayerList [1].
			ui.PlayerList [1].AddComponent<Camera> ();
			ui.CarPicker.SetActive (!picker);
		});
		LevelProperties level = Level (0, 1);
		GameObject car = level.PlayerVehicle.Vehicle;
		Assert.True (car.GetComponent<Camera> () && car != ui.PlayerList [1]);
		Assert.Equal ("Player Car", car.name);
		// Enemy paths start at x 0 and x 100, so the car must stand at (0, 0, 0) or (100, 0, 0).
		Assert.Contains (car.transform.position, level.VehicleEnemies.Select (e => e.path.waypoints [0].position));
		Assert.Same (car, input.Controlled);
		Assert.Equal (picker, ui.CarPicker.activeSelf);
	}

	[Fact]
	public void LevelCountsItsEnemies ()
	{
		Play (1, 1, 1, false, h => {
			// Borrowing level 2's two cars gives five fighters plus two cars, seven in all. The
			// kill target of 4 set here must be back to 0 by the end.
			Level (0, 0).VehicleEnemies = Level (0, 1).VehicleEnemies;
			ui.TotalTargetKill = 4;
		});
		LevelProperties level = Level (0, 0);
		Assert.Equal (7, level.getTotalEnemies ());
		level.SetIntialRefernce ();
		Assert.Equal (7, level.getTotalEnemies ());
		Assert.Equal (3, level.TotalEnmiesToInstaniate);
		Assert.Equal (0, ui.TotalTargetKill);
	}

	[Fact]
	public void EndPointShowsAndHides ()
	{
		Play (1, 1);
		Level (0, 0).setActiveEndPoint (true);
		Assert.True (Level (0, 0).Endpoint.activeSelf);
		Level (0, 0).setActiveEndPoint (false);
		Assert.False (Level (0, 0).Endpoint.activeSelf);
	}

	[Fact]
	public void MissionStartsTheSelectedLevel ()
	{
		Play (2, 1);
		Mission one = handler.Missions [0], two = handler.Missions [1];
		Assert.True (two.MissionGame.activeSelf && two.Levels [0].LevelGame.activeInHierarchy && two.Levels [0].ActiveObjects.activeSelf);
		Assert.False (two.Levels [0].DeactiveObjects.activeSelf);
		Assert.False (one.MissionGame.activeSelf || one.ActiveObjects.activeSelf || one.DeactiveObjects.activeSelf);

		// With Test on and LevelNo 1, the handler runs Levels [1] of the first mission in place of
		// the selected mission 2.
		Play (2, 1, 1, false, h => {
			h.Test = true;
			h.LevelNo = 1;
		});
		Assert.True (handler.Missions [0].Levels [1].LevelGame.activeInHierarchy);
		Assert.False (handler.Missions [1].MissionGame.activeSelf);
	}

	[Fact]
	public void TutorialStartsAndHoldsItsFighters ()
	{
		// The tutorial level has one car, which spawns at once, while its two fighters wait for
		// spawnFightersNow.
		Play (1, 1, 20, true);
		Assert.Equal (new[] { true, false }, ui.TutorialSteps.Select (s => s.activeSelf));
		LevelProperties level = handler.TutorialLevel.GetComponent<LevelProperties> ();
		Assert.True (handler.TutorialLevel.activeSelf && level.isTutorialLevel);
		Assert.Single (Object.FindObjectsOfType<EnemyController> ());
		Assert.Empty (fighters);
		level.spawnFightersNow ();
		Frames (20);
		Assert.Equal (2, fighters.Length);
	}

	[Fact]
	public void EnemyCarsTakeTheirPaths ()
	{
		Play (1, 2, 20);
		LevelProperties level = Level (0, 1);
		RCCAICarController[] cars = Object.FindObjectsOfType<RCCAICarController> ();
		Assert.Equal (2, cars.Length);
		foreach (var (e, car) in level.VehicleEnemies.Zip (cars)) {
			Assert.Equal (e.Name, car.name);
			Assert.Equal (e.path.waypoints [e.spwaningIndex].position, car.transform.position);
			Assert.Equal ((e.path, e.spwaningIndex), (car.path, car.currentWaypoint));
			Assert.Equal (e.EnemyVehicleType.ToString (), car.GetComponentInChildren<EnemyController> ().EnemyBehaviour);
		}
		Assert.Equal (2, fighters.Length);
	}

	[Fact]
	public void EnemyFightersComeByGroup ()
	{
		Play (1, 1, 20);
		LevelProperties level = Level (0, 0);
		// Groups spawn in their listed order, and each fighter is named after its group.
		Assert.Equal (new[] { "Thug Normal", "Thug Normal", "Thug Normal", "Rifleman Rifle", "Rifleman Rifle" }, fighters.Select (g => g.transform.parent.name + " " + g.EnemyBehaviour));
		foreach (Gangster g in fighters) {
			Vector3 p = g.transform.parent.position, c = level.transform.position;
			// The level stands at the origin, so each fighter must be on the ground within
			// spawnRadius of it in x and z.
			Assert.True (p.y == 0 && (p.x - c.x) * (p.x - c.x) + (p.z - c.z) * (p.z - c.z) <= level.spawnRadius * level.spawnRadius);
			Assert.True (g.AimTarget == "Player" && g.Alerted);
			Assert.Same (input.getFighterCamera (), g.GetComponentInParent<EnemyLocator> ().MainCamera);
		}

		Play (1, 2, 20);
		Assert.All (fighters, g => Assert.Equal ("Vehicle", g.AimTarget));

		// Destroy takes effect only at the end of a frame, so two frames pass before MyEnemySpwan
		// runs without the NavMeshAgent; after that, no fighter appears.
		Play (1, 1, 2, false, h => Object.Destroy (Level (0, 0).GetComponent<NavMeshAgent> ()));
		Level (0, 0).MyEnemySpwan ();
		Frames (20);
		Assert.Empty (fighters);
	}

	[Fact]
	public void PlayerTakesDamageAndDies ()
	{
		Play (1, 1);
		PlayerCtrl player = input.Fighter;
		EnemyLocator bar = player.GetComponentInParent<EnemyLocator> ();
		// Health starts at 100 here, so 25 damage leaves 75 and puts the bar at 75 / 100.
		player.Damage (25);
		Assert.Equal ((75f, 0.75f), (player.totalHealth, bar.BarValue));
		player.Damage (75);
		Assert.True (player.myAnim.GetBool ("Death") && ui.GameOverPanel.activeSelf && player.getDeathInfo ());
		// After death, more damage neither reopens the hidden game-over panel nor takes health
		// below 0.
		ui.GameOverPanel.SetActive (false);
		player.Damage (10);
		Assert.False (ui.GameOverPanel.activeSelf);
		Assert.Equal (0, player.totalHealth);
		// After 99 frames of 0.02 seconds, the bar is gone but the player remains. The 100th
		// frame, two seconds after death, removes the player.
		Frames (99);
		Assert.True (player && !bar);
		Engine.Frame ();
		Assert.False (player);

		// A player with no parent has no health bar, and dying must still work.
		Play (1, 1, 1, false, h => input.Fighter.transform.parent = null);
		input.Fighter.Damage (100);
		Assert.True (input.Fighter.getDeathInfo ());
	}

	[Fact]
	public void PlayerDetaches ()
	{
		Play (1, 1);
		PlayerCtrl player = input.Fighter;
		EnemyLocator bar = player.GetComponentInParent<EnemyLocator> ();
		player.Detach ();
		Engine.Frame ();
		Assert.False (player || bar);
	}

	[Fact]
	public void PlayerFightsHandToHand ()
	{
		Play (1, 1);
		PlayerCtrl p = input.Fighter;
		SphereCollider[] colliders = { p.RightHandCollider, p.LeftHandCollider, p.RightFootCollider, p.LeftFootCollider };
		System.Action[] on = { p.PunchRightEventActive, p.PunchLeftEventActive, p.KickRightEventActive, p.KickLeftEventActive };
		System.Action[] off = { p.PunchRightEventDisable, p.PunchLeftEventDisable, p.KickRightEventDisable, p.KickLeftEventDisable };
		Assert.DoesNotContain (colliders, c => c.enabled);
		// Each event enables only its own collider, and the matching disable event turns it off
		// again.
		for (int i = 0; i < 4; i++) {
			on [i] ();
			Assert.Equal (new[] { i }, Enumerable.Range (0, 4).Where (j => colliders [j].enabled));
			off [i] ();
			Assert.False (colliders [i].enabled);
		}
		p.punch (true);
		p.kick (true);
		p.evade ();
		Assert.True (p.myAnim.GetBool ("Punch") && p.myAnim.GetBool ("Kick") && p.myAnim.GetBool ("Evading"));
	}

	[Fact]
	public void PlayerSwitchesModeAndWeapons ()
	{
		Play (1, 1);
		PlayerCtrl p = input.Fighter;
		Animator a = p.myAnim;
		p.ChangePlayerMode (2, 1);
		Assert.True (p.getPlayerMode () && a.GetBool ("CombatMode") && a.GetBool ("IdleCombat") && !a.GetBool ("IdleMelee"));
		// ChangePlayerMode's first argument goes to the ShootType parameter and its second to
		// ShootTypeIndex; SwitchMyWeapon keeps the same order.
		Assert.Equal ((2f, 1), (a.GetFloat ("ShootType"), p.ShootTypeIndex));
		p.SwitchMyWeapon (1, 2);
		Assert.Equal ((1f, 2), (a.GetFloat ("ShootType"), p.ShootTypeIndex));
		p.shoot (true);
		Assert.Equal (3, a.GetFloat ("CombatType"));
		p.shoot (false);
		Assert.Equal (0, a.GetFloat ("CombatType"));
		p.ChangePlayerMode (0, 0);
		Assert.True (!p.getPlayerMode () && !a.GetBool ("CombatMode") && !a.GetBool ("IdleCombat") && a.GetBool ("IdleMelee"));
	}

	[Fact]
	public void PlayerMoves ()
	{
		Play (1, 1);
		PlayerCtrl p = input.Fighter;
		Animator a = p.myAnim;
		p.StartWalking (0.5f);
		// On foot, the speed passed in becomes MeleeType, and Melee is on while walking or
		// running.
		Assert.Equal ((true, 0.5f), (a.GetBool ("Melee"), a.GetFloat ("MeleeType")));
		p.StartRunning (1);
		Assert.Equal ((true, 1f), (a.GetBool ("Melee"), a.GetFloat ("MeleeType")));
		p.StartIdle (0);
		Assert.Equal ((false, 0f), (a.GetBool ("Melee"), a.GetFloat ("MeleeType")));

		p.ChangePlayerMode (1, 2);
		p.StartWalking (1);
		// In combat mode, walking, running and idle set CombatType to 1, 2 and 0.
		Assert.Equal ((1f, 2f), (a.GetFloat ("CombatType"), a.GetFloat ("WalkType")));
		p.StartRunning (1);
		Assert.Equal ((2f, 2f), (a.GetFloat ("CombatType"), a.GetFloat ("RunType")));
		p.StartIdle (0);
		Assert.Equal ((0f, 2f), (a.GetFloat ("CombatType"), a.GetFloat ("IdleType")));
	}
}
