/*
 * Plays whole levels from start to finish through Scenes and Host. The tests cover winning,
 * losing, stars, pausing, scene changes, the level menu, saved progress and the level editor.
 * Parallel runs are disabled because GameManager and LevelManager keep static state that every
 * test reads and writes. The constructor resets Host and rebuilds the scenes before each test.
 * Helpers compose the common moves: Play loads and starts a level, Win flies and passes every
 * element before touching the end point, Shoot fires and lands a projectile, and Edit and Place
 * drive the editor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Loader;

using Assets.Scripts;

using UnityEngine;

using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public partial class GameTests
{
	/// <summary>
	/// xUnit creates a new instance for every test, so this reset runs before each one.
	/// </summary>
	public GameTests()
	{
		Host.Reset();
		Scenes.Setup();
	}

	/// <summary>
	/// Result reads null until a level ends, and Progress reads "passed/total".
	/// </summary>
	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	static LevelManager Play(int level)
	{
		var manager = Scenes.Load(level);
		// These three one-second frames use no level time: the pause test still sees the timer at
		// 60 afterwards.
		for (int i = 0; i < 3; i++)
			Host.Tick(1);
		return manager;
	}

	static void Win(float flight)
	{
		Host.Tick(flight);
		// Every child of GameElements is passed in index order before the end point touch, which
		// the standard-level test shows is ignored until then.
		for (int i = 0; i < GameObject.Find("GameElements").transform.childCount; i++)
			Scenes.PassArch(i);
		Host.Touch(Scenes.Player, GameObject.FindGameObjectWithTag("EndPoint"));
	}

	static void Shoot(GameObject target)
	{
		Host.Press("Fire1");
		// This frame spawns the projectile clone that the touch then lands on the target.
		Host.Tick(0);
		Host.Touch(GameObject.Find("Projectile(Clone)"), target);
	}

	[Fact]
	public void StandardLevelIsWonThroughItsArches()
	{
		// LevelStars holds 0 for a locked level and stars plus one once unlocked, so 1 means open
		// with no stars.
		GameManager.LevelStars[0] = 1;
		GameManager.LevelStars[1] = 0;
		Play(1);
		var endPoint = GameObject.FindGameObjectWithTag("EndPoint");
		var arrow = Scenes.Player.transform.Find("Arrow");
		// Touching the end point before the arches gives no result.
		Host.Touch(Scenes.Player, endPoint);
		Assert.Null(Text("Result"));
		for (int i = 0; i < 3; i++)
		{
			Host.Tick(5);
			Scenes.PassArch(i);
			Host.Tick(0);
			Assert.Equal(i + 1 + "/3", Text("Progress"));
			// After each arch the arrow points at the next arch, and after the last one at the end
			// point.
			var target = i < 2 ? GameObject.Find("GameElements").transform.GetChild(i + 1) : endPoint.transform;
			Assert.Equal(Quaternion.LookRotation(target.position - arrow.position), arrow.rotation);
		}
		// That makes 25 seconds flown, scored as 2 stars. Level 1 then stores 3 and level 2
		// unlocks with 1.
		Host.Tick(10);
		Host.Touch(Scenes.Player, endPoint);
		Assert.Equal("Win: 2 stars", Text("Result"));
		Assert.Equal(3, GameManager.LevelStars[0]);
		Assert.Equal(1, GameManager.LevelStars[1]);
	}

	/// <summary>
	/// With 60 seconds allowed, flights of 50, 25 and 5 seconds leave 10, 35 and 55 seconds, scored
	/// 0, 2 and 3 stars.
	/// </summary>
	[Theory]
	[InlineData(50, 0)]
	[InlineData(25, 2)]
	[InlineData(5, 3)]
	public void StarsFollowTheShareOfTimeLeft(float flight, int stars)
	{
		Play(1);
		Win(flight);
		Assert.Equal("Win: " + stars + " stars", Text("Result"));
	}

	[Fact]
	public void LevelIsLostOnceByCrashOrByTimeout()
	{
		GameManager.LevelStars[0] = 1;
		Play(1);
		var rock = new GameObject("Rock");
		rock.AddComponent<Collider>();
		// A plain untagged collider counts as a crash and starts the AudioManager sound.
		Host.Touch(Scenes.Player, rock);
		Assert.Equal("Lose: Crash", Text("Result"));
		Assert.True(GameObject.Find("AudioManager").GetComponent<AudioSource>().isPlaying);
		// Once a level is lost, a later win changes neither the result nor the stored stars.
		Win(61);
		Assert.Equal("Lose: Crash", Text("Result"));
		Assert.Equal(1, GameManager.LevelStars[0]);

		Play(1);
		// Left alone past 60 seconds, the level is lost by timeout.
		Host.Tick(61);
		Assert.Equal("Lose: Timeout", Text("Result"));
	}

	[Fact]
	public void BonusLevelIsWonByShootingBalloonsOnDistinctSpawns()
	{
		Play(2);
		var level = GameObject.Find("BonusLevel(Clone)").transform;
		var spawns = level.Find("BonusBalloonSpawns").Cast<Transform>().ToList();
		// The balloon spawn markers stay inactive, and the player starts on one of the
		// PlayerSpawns.
		Assert.All(spawns, spawn => Assert.False(spawn.gameObject.activeSelf));
		Assert.Contains(level.Find("PlayerSpawns").Cast<Transform>(), spawn => spawn.position.Equals(Scenes.Player.transform.position));
		var popped = new List<Vector3>();
		for (int shot = 1; shot <= 3; shot++)
		{
			var balloon = GameObject.Find("BonusBalloon(Clone)");
			popped.Add(balloon.transform.position);
			Shoot(balloon);
			// The result stays empty after the first balloon and reads the 3-star win from the
			// second on. Each balloon appears at a spawn not used before.
			Assert.Equal(shot < 2 ? null : "Win: 3 stars", Text("Result"));
		}
		Assert.Null(GameObject.Find("BonusBalloon(Clone)"));
		Assert.Equal(3, popped.Distinct().Count());
		Assert.All(popped, position => Assert.Contains(spawns, spawn => spawn.position.Equals(position)));
	}

	[Fact]
	public void BalloonLevelCountsShotBalloonsAsPassedElements()
	{
		Play(3);
		// Level 3 shows a shoot button, and each shot element advances progress like a passed
		// arch.
		Assert.NotNull(GameObject.Find("ShootButton"));
		var elements = GameObject.Find("GameElements").transform;
		for (int i = 0; i < 3; i++)
		{
			Shoot(elements.GetChild(i).gameObject);
			Assert.Equal(i + 1 + "/3", Text("Progress"));
		}
		Host.Touch(Scenes.Player, GameObject.FindGameObjectWithTag("EndPoint"));
		Assert.StartsWith("Win", Text("Result"));
	}

	[Fact]
	public void ProjectilesFlyAndEndByLifetimeObstacleOrGround()
	{
		Play(1);
		// Standard level 1 has no shoot button, and Fire1 spawns nothing there.
		Assert.Null(GameObject.Find("ShootButton"));
		Host.Press("Fire1");
		Host.Tick(0);
		Assert.Null(GameObject.Find("Projectile(Clone)"));

		Play(3);
		var ship = Scenes.Player.transform;
		var start = ship.position;
		Host.Press("Fire1");
		Host.Tick(0);
		Host.Tick(0.5f);
		var projectile = GameObject.Find("Projectile(Clone)");
		// Travelling 25 units in half a second puts the projectile speed at 50 per second along
		// the ship's forward.
		Near(start + ship.forward * 25, projectile.transform.position);
		// Expiring by lifetime leaves no HitFX, unlike a hit.
		Host.Tick(2);
		Assert.Null(GameObject.Find("Projectile(Clone)"));
		Assert.Null(GameObject.Find("HitFX(Clone)"));

		var rock = new GameObject("Rock") { tag = "Obstacle" };
		rock.AddComponent<Collider>();
		Shoot(rock);
		Host.Tick(0);
		Assert.Null(GameObject.Find("Projectile(Clone)"));
		// The obstacle's HitFX is removed so that the ground check below finds only its own.
		Object.Destroy(GameObject.Find("HitFX(Clone)"));

		// Pitched 90 degrees, the ship fires downward, and the projectile reaches the ground
		// within half a second.
		ship.rotation = Quaternion.Euler(90, 0, 0);
		Host.Press("Fire1");
		Host.Tick(0);
		Host.Tick(0.5f);
		Assert.Null(GameObject.Find("Projectile(Clone)"));
		Assert.NotNull(GameObject.Find("HitFX(Clone)"));
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndResumeUndoesIt()
	{
		var manager = Play(1);
		// During ten paused seconds the timer holds at 60, the volume drops to 0 and Controls is
		// gone. Resume undoes all three.
		Host.Click("Pause");
		Host.Tick(0);
		Host.Tick(10);
		Assert.Equal("60", Text("Timer"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Null(GameObject.Find("Controls"));
		Host.Click("Resume");
		Host.Tick(0);
		Host.Tick(10);
		Assert.Equal("50", Text("Timer"));
		Assert.Equal(1, AudioListener.volume);
		Assert.NotNull(GameObject.Find("Controls"));
		Assert.Null(GameObject.Find("PauseWindows"));

		Host.Click("Pause");
		Host.Tick(0);
		// UnPauseGameAndHide restores timeScale to 1 and hides the named window directly.
		manager.UnPauseGameAndHide("PauseWindows");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("PauseWindows"));
	}

	/// <summary>
	/// The button click is followed by one zero frame, two seconds, then two zero frames, after
	/// which these tests find the new scene in place.
	/// </summary>
	static void After(string button)
	{
		Host.Click(button);
		Host.Tick(0);
		Host.Tick(2);
		Host.Tick(0);
		Host.Tick(0);
	}

	[Fact]
	public void NextRetryAndHomeLoadTheirScenes()
	{
		Play(1);
		// Next shows an ad, loads Game and moves on to level 2, a bonus level, and Retry keeps
		// level 2.
		After("Next");
		Assert.Contains("Ad shown: ok", Host.Log);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(2, GameManager.CurrentLevel);
		Assert.NotNull(GameObject.Find("BonusLevel(Clone)"));
		for (int i = 0; i < 3; i++)
			Host.Tick(1);
		After("Retry");
		Assert.Equal(2, LevelManager.CurrentLevel);
		Assert.NotNull(GameObject.Find("BonusLevel(Clone)"));
		for (int i = 0; i < 3; i++)
			Host.Tick(1);
		After("Home");
		Assert.Equal("Home", Application.loadedLevelName);

		// Next after level 80 returns to Home.
		Play(80);
		After("Next");
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void OddLevelsAreStandardAndEvenLevelsBonus()
	{
		// Odd levels hold arches or balloons as elements, and even levels load BonusLevel.
		Scenes.Load(1);
		Assert.Equal("Arch(Clone)", GameObject.Find("GameElements").transform.GetChild(0).name);
		Scenes.Load(3);
		Assert.False(LevelManager.IsBonusLevel);
		Assert.Equal("Balloon(Clone)", GameObject.Find("GameElements").transform.GetChild(0).name);
		Scenes.Load(2);
		Assert.True(LevelManager.IsBonusLevel);
		Assert.NotNull(GameObject.Find("BonusLevel(Clone)"));
	}

	[Fact]
	public void MenuShowsStarsTimesAndLocksAndStartsALevel()
	{
		GameManager.LevelStars[0] = 3;
		GameManager.LevelStars[1] = 0;
		GameManager.LevelStars[6] = 1;
		GameManager.LevelTimes[0] = 125;
		GameManager.LevelTimes[6] = 0;
		Application.LoadLevel("Home");
		Host.Tick(0);
		Host.Tick(0);
		Assert.NotNull(GameObject.Find("80"));
		var first = GameObject.Find("1").transform;
		// A stored 3 shows sprite frame 2, and 125 seconds shows as "02:05". A stored time of 0
		// hides the time.
		Assert.Equal(2, first.Find("Stars").Find("TPSprite").GetComponent<TPSprite>().anim.frame);
		Assert.Equal("02:05", first.Find("Time").GetComponent<TextMesh>().text);
		Assert.False(first.Find("Locked").gameObject.activeSelf);
		Assert.False(GameObject.Find("7").transform.Find("Time").gameObject.activeSelf);
		var locked = GameObject.Find("2").transform;
		// Level 2 stored as 0 is locked: its button is disabled and clicking it stays on Home.
		Assert.True(locked.Find("Locked").gameObject.activeSelf);
		Assert.False(locked.Find("2").GetComponent<BtGUi>().enabled);

		Host.Click("2");
		Host.Tick(0);
		Assert.Equal("Home", Application.loadedLevelName);
		// Two frames after clicking level 7, Game is loaded and both managers report level 7.
		Host.Click("7");
		Host.Tick(0);
		Host.Tick(0);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(7, GameManager.CurrentLevel);
		Assert.Equal(7, LevelManager.CurrentLevel);
	}

	[Fact]
	public void ProgressIsSavedAndLoadedAndEveryFourthLevelAsksForARating()
	{
		GameManager.LevelStars[0] = 1;
		GameManager.LevelStars[1] = 0;
		Play(1);
		// Winning logs a page view and caches an ad, and level 1 asks for no rating.
		Win(5);
		Assert.Contains("Page: Level1", Host.Log);
		Assert.Contains("Ad cached", Host.Log);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("OpenURL"));

		// A new start: the game loaded afresh reads the saved progress.
		var restart = new AssemblyLoadContext("restart", true);
		// The new load holds 4 and 1 only if the win was saved: 3 stars stored as 4, with level 2
		// unlocked.
		restart.LoadFromAssemblyPath(typeof(Host).Assembly.Location);
		var saved = (int[])restart.LoadFromAssemblyPath(typeof(GameManager).Assembly.Location).GetType("GameManager").GetField("LevelStars").GetValue(null);
		restart.Unload();
		Assert.Equal(new[] { 4, 1 }, saved.Take(2));

		// Loading level 4 logs an OpenURL rating request.
		Scenes.Load(4);
		Assert.Contains("OpenURL market://details?id=com.pridera.toy_plane_simulator", Host.Log);
	}

	static void Edit(GameMode mode)
	{
		Application.LoadLevel("Game");
		Host.Tick(0);
		var manager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
		// Creation mode with LevelToLoad 5 makes the Game scene edit Level_5 in the given mode
		// after the two frames below.
		manager.CreationMode = true;
		manager.LevelToLoad = 5;
		manager.Editor.Mode = mode;
		Host.Tick(0);
		Host.Tick(0);
	}

	/// <summary>
	/// Waits the given seconds, presses the button, then runs a frame for the press to take effect.
	/// </summary>
	static void Place(string button, float after = 0)
	{
		Host.Tick(after);
		Host.Press(button);
		Host.Tick(0);
	}

	[Fact]
	public void EditorSavesALevelThatTheGamePlays()
	{
		Edit(GameMode.Arch);
		Place("SetGameElement");
		Assert.Contains("Error: Aucun point de départ détecté", Host.Log);
		Place("SetStartPoint");
		// Steering turns the player during the flight, and each arch is saved with the player's
		// rotation at the moment it is placed.
		Host.Axis("Horizontal", 0.5f);
		var turns = new List<Quaternion>();
		for (int i = 0; i < 2; i++)
		{
			Place("SetGameElement", 2);
			turns.Add(Scenes.Player.transform.rotation);
		}
		Place("SetEndPoint", 2);
		var level = Resources.Load<Level>("Levels/Level_5");
		// The six seconds of editing are saved as a level time of 9.
		Assert.Equal(9, level.Time, 3);
		var arches = level.transform.Find("GameElements");
		Assert.Equal(turns, arches.Cast<Transform>().Select(arch => arch.rotation));

		// Level 9 is then played, and a 1-second flight wins 3 stars.
		Play(9);
		Win(1);
		Assert.Equal("Win: 3 stars", Text("Result"));

		Edit(GameMode.Bonus);
		Place("SetStartPoint");
		Place("SetGameElement", 1);
		Place("SetGameElement", 1);
		Place("SetEndPoint");
		var bonus = Resources.Load<LevelBonus>("Levels/Level_5");
		// In bonus mode, a start point and two elements become one player spawn and two balloon
		// spawns.
		Assert.Equal(1, bonus.transform.Find("PlayerSpawns").childCount);
		Assert.Equal(2, bonus.transform.Find("BonusBalloonSpawns").childCount);
	}
}
