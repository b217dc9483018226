/*
 * Builds in code the prefabs and scene contents that the game scripts find by name, tag or
 * Resources path. Setup registers each prefab with Host.Prefab and each scene as a builder in
 * Host.Scenes, so it must run first; Load then requests the Game scene and ticks until that scene
 * is built and started, and PassArch makes the player touch one arch's trigger.
 */
using System.Linq;

using Assets.Scripts;

using UnityEngine;

// What the Unity scene and prefab files hold: the prefabs, and the scenes Home, Loading and Game.
public static class Scenes
{
	/// <summary>
	/// The first active object tagged Player, found anew on each read; null while none is in the
	/// scene.
	/// </summary>
	public static GameObject Player
	{
		get { return GameObject.FindGameObjectWithTag("Player"); }
	}

	public static void Setup()
	{
		var hitFx = Host.Prefab("HitFX", new GameObject("HitFX"));
		var arrivalFx = Host.Prefab("ArrivalFX", new GameObject("ArrivalFX"));
		// Host.Touch reads both objects' colliders, so anything that takes part in a contact is
		// built with one.
		var projectile = Make<ProjectileLaser>("Projectile", null, "Untagged", typeof(Collider));
		projectile.Speed = 50;
		projectile.LifeTime = 2;
		projectile.HitFX = hitFx;
		// Host.Prefab takes the object out of the scene, so it gets no frames and survives scene
		// loads.
		Host.Prefab("Projectile", projectile.gameObject);

		var ship = Make<Ship>("Ship", null, "Player", typeof(Collider), typeof(ShipInput), typeof(ShipShooting), typeof(ShipCollision));
		ship.ShipShooting.Projectile = projectile;
		Make<Arrow>("Arrow", ship.gameObject).gameObject.SetActive(false);
		Host.Prefab("Ship", ship.gameObject);

		var startPoint = Host.Prefab("StartPoint", Make<Renderer>("StartPoint", null, "StartPoint").gameObject);
		var endPoint = Make<Collider>("EndPoint", null, "EndPoint");
		endPoint.isTrigger = true;
		Make<Renderer>("Arch", endPoint.gameObject);
		Host.Prefab("EndPoint", endPoint.gameObject);
		// The trigger sits two levels below the arch: Spoted destroys its parent, not the arch.
		var arch = Make<Renderer>("Arch");
		// The collider and trigger flag go on Spot itself, the object PassArch touches.
		Make<Spoted>("Spot", Make<Transform>("Gate", arch.gameObject).gameObject, "Untagged", typeof(Collider)).collider.isTrigger = true;
		Host.Prefab("Arch", arch.gameObject);
		// The two balloon prefabs differ only in the message sent to LevelManager on a hit.
		var balloon = Balloon("Balloon", "GameElementPassed");
		var bonusBalloon = Balloon("BonusBalloon", "BonusBalloonDestroyed");

		Level(1, GameMode.Arch, arch.gameObject, startPoint, endPoint.gameObject);
		Level(2, GameMode.Balloon, balloon, startPoint, endPoint.gameObject);
		var bonusLevel = Make<LevelBonus>("BonusLevel");
		bonusLevel.Mode = GameMode.Bonus;
		bonusLevel.Time = 60;
		bonusLevel.BalloonsCount = 3;
		bonusLevel.BonusBalloonPrefab = bonusBalloon;
		var playerSpawns = Make<Transform>("PlayerSpawns", bonusLevel.gameObject);
		var balloonSpawns = Make<Transform>("BonusBalloonSpawns", bonusLevel.gameObject);
		// Balloon spawns go at x 0, 10, 20, 30 and 40; only i 0 and 1 add player spawns, at x 0
		// and 20.
		for (int i = 0; i < 5; i++)
		{
			Make<Transform>("BalloonSpawn", balloonSpawns.gameObject).position = new Vector3(10 * i, 20, 40);
			if (i < 2)
				Make<Transform>("PlayerSpawn", playerSpawns.gameObject).position = new Vector3(20 * i, 10, 0);
		}
		Host.Prefab("BonusLevel", bonusLevel.gameObject);

		var button = Make<Transform>("BtContainer");
		Make<TextMesh>("A_LevelText", button.gameObject);
		Make<TextMesh>("Time", button.gameObject);
		// A clicked BtBase sends SelectLevel to Menu with a null Param, since Button sets none.
		Button("BtBase", "Menu", "SelectLevel", button.gameObject);
		Make<TPSprite>("TPSprite", Make<Transform>("Stars", button.gameObject).gameObject);
		Make<Transform>("Locked", button.gameObject);
		Host.Prefab("BtContainer", button.gameObject);

		// Host runs a builder when it applies a pending LoadLevel, after destroying the previous
		// scene's objects.
		Host.Scenes["Home"] = () =>
		{
			Make<Camera>("Main Camera", null, "MainCamera");
			Make<MenuCreator>("Menu");
		};
		Host.Scenes["Loading"] = () => Make<Loading>("Loading");
		Host.Scenes["Game"] = () =>
		{
			Make<Camera>("Main Camera", null, "MainCamera");
			var ui = Make<UIManager>("UI");
			ui.ProgressText = Make<TextMesh>("Progress", ui.gameObject);
			ui.TimerText = Make<TextMesh>("Timer", ui.gameObject);
			ui.CountdownText = Make<TextMesh>("Countdown", ui.gameObject);
			ui.ResultText = Make<TextMesh>("Result", ui.gameObject);
			var controller = Make<Controller>("Controller");
			controller.Configuration.Controls = Make<Transform>("Controls", controller.gameObject).gameObject;
			// A child of Controls, so hiding Controls hides the shoot button as well.
			controller.Configuration.ShootButton = Make<Transform>("ShootButton", controller.Configuration.Controls).gameObject;
			Button("Resume", "LevelManager", "UnPauseScreen", Make<Transform>("PauseWindows").gameObject);
			Button("Pause", "LevelManager", "PauseScreen");
			Button("Retry", "LevelManager", "ResetGame");
			Button("Home", "LevelManager", "HomeGame");
			Button("Next", "LevelManager", "NextLevel");
			Make<RatePop>("_RatePop");
			Make<AudioManager>("AudioManager", null, "Untagged", typeof(AudioSource));
			Make<SonSpot>("SonSpot", null, "Untagged", typeof(AudioSource));

			var editor = Make<LeverEditor>("Editor");
			Make<Transform>("StartPos", editor.gameObject).position = new Vector3(0, 10, 0);
			// Deactivated in the frame it was built, before any tick, so its scripts neither wake
			// nor start while it stays inactive.
			editor.gameObject.SetActive(false);
			editor.StartPoint = startPoint;
			editor.EndPoint = endPoint.gameObject;
			editor.Arch = arch.gameObject;
			editor.Balloon = balloon;
			editor.BonusBalloon = bonusBalloon;

			// Host wakes objects in creation order, so UI's Awake, which subscribes to GameEvent,
			// runs before LevelManager's own.
			var manager = Make<LevelManager>("LevelManager");
			ui.LevelManager = manager;
			manager.UiManager = ui;
			manager.Controller = controller;
			manager.Editor = editor;
			manager.BonusLevel = bonusLevel;
			manager.ArrivalReachedEffect = arrivalFx;
			manager.LevelCount = 80;
			// Pairs 25, 50 and 75 with 1, 2 and 3 stars.
			manager.TabScores = new[] { 25, 50, 75 }.Select((percent, i) => new LevelManager.Score { RemainingTimePercent = percent, NbStars = i + 1 }).ToArray();
			// 40 entries; i / 20 is integer division, so entries 0 to 19 are 2 and 20 to 39 are 3.
			manager.BalloonToShootTab = Enumerable.Range(0, 40).Select(i => 2 + i / 20).ToArray();
		};
	}

	// Loads the Game scene at a level and starts it: the countdown shows 3.
	public static LevelManager Load(int level)
	{
		LevelManager.CurrentLevel = level;
		GameManager.CurrentLevel = level;
		// LoadLevel only records the request: the first tick builds the scene at its end, the
		// second runs Awake and Start.
		Application.LoadLevel("Game");
		Host.Tick(0);
		Host.Tick(0);
		return GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}

	public static void PassArch(int index)
	{
		// The index counts children of the first active GameElements in order; Find looks only at
		// direct children, hence the chained calls.
		Host.Touch(Player, GameObject.Find("GameElements").transform.GetChild(index).Find("Gate").Find("Spot").gameObject);
	}

	/// <summary>
	/// Builds a 60-second level prefab: a start point at (0, 10, 0), three copies of element at z
	/// 50, 100 and 150 under GameElements, and an end point at z 200.
	/// </summary>
	private static void Level(int number, GameMode mode, GameObject element, GameObject startPoint, GameObject endPoint)
	{
		var level = Make<Level>("Level");
		level.Mode = mode;
		level.Time = 60;
		var elements = Make<Transform>("GameElements", level.gameObject);
		((GameObject)Object.Instantiate(startPoint, new Vector3(0, 10, 0), Quaternion.identity)).transform.parent = level.transform;
		for (int i = 1; i <= 3; i++)
			((GameObject)Object.Instantiate(element, new Vector3(0, 10, 50 * i), Quaternion.identity)).transform.parent = elements;
		((GameObject)Object.Instantiate(endPoint, new Vector3(0, 10, 200), Quaternion.identity)).transform.parent = level.transform;
		Host.Prefab("Levels/Level_" + number, level.gameObject);
	}

	private static GameObject Balloon(string name, string message)
	{
		var balloon = Make<Balloon>(name, null, "Untagged", typeof(Collider));
		balloon.Message = message;
		return Host.Prefab(name, balloon.gameObject);
	}

	private static void Button(string name, string target, string message, GameObject parent = null)
	{
		var button = Make<BtGUi>(name, parent, "Untagged", typeof(Collider));
		button.Target = target;
		button.Message = message;
	}

	/// <summary>
	/// Adds the listed components in order, then returns the first T, adding one only if none is
	/// there; Make&lt;Transform&gt; returns the object's own Transform.
	/// </summary>
	private static T Make<T>(string name, GameObject parent = null, string tag = "Untagged", params System.Type[] components) where T : Component
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null)
			go.transform.parent = parent.transform;
		foreach (var type in components)
			go.AddComponent(type);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}
}
