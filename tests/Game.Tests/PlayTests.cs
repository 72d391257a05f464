/*
 * Plays levels through the screens after StartTheGame, driving the engine host frame by frame with
 * simulated mouse, touches, tilt, device orientation and focus. Play walks from the front menu
 * through a world to a level and waits for play. Click stops after the level click, so the intro
 * and tutorial are left to the test. Place adds an object under the current level's root, and
 * Enter and Hit feed trigger entries and collisions against the disc. Listen registers game
 * events, which are gathered in fired in the order they are raised.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level: start, world intro, tutorial, flick, steering, pickups, goal, crashes, pause and
/// the HUD, through the screens; objects of a level are placed as a scene holds them.
/// </summary>
public class PlayTests : GameTest
{
	Frisbee disc
	{
		get { return SceneController.instance.GetFrisbee(); }
	}

	/// <summary>
	/// The level is unlocked first so that LevelClicked finds it playable.
	/// </summary>
	void Click(int world, int level)
	{
		PlayerData.instance.levelStatus[world, level] = LevelStatus.Unlocked;
		Send("front", "PlayClicked");
		Send("worldselection", "WorldClicked", world);
		Send("levelselection", "LevelClicked", Screen<LevelSelectionScreen>("levelselection").levelHelper.slots[level].gameObject);
	}

	void Play(int world, int level)
	{
		StartTheGame();
		Click(world, level);
		// Waits until the ingame screen is on top and the game controller reports play.
		RunUntil(delegate { return top == "ingame" && GameController.instance.isPlaying; });
	}

	void Mouse(float x, float y, bool down)
	{
		EngineHost.SetMouse(x, y, down);
		EngineHost.Frame();
	}

	/// <summary>
	/// A press at (512, 384), a drag to the target and a release, each followed by one frame. The
	/// default target lies 66 pixels further in y.
	/// </summary>
	void Flick(float x = 512, float y = 450)
	{
		Mouse(512, 384, true);
		Mouse(x, y, true);
		Mouse(x, y, false);
	}

	T Place<T>(string name, Action<T> values = null) where T : Component
	{
		// The root is found by the object name GameData gives for the current world and level, so
		// a level must be loaded.
		Transform root = GameObject.Find(GameData.GetLevelRootObjectName(PlayerData.instance.currentWorldIndex, PlayerData.instance.currentLevelIndex)).transform;
		// values is handed to EngineHost.Place as a callback on the new component; a null values
		// is skipped.
		return (T)EngineHost.Place(root, name, typeof(T), delegate(Component c) { if (values != null) values((T)c); });
	}

	void Enter(Component trigger)
	{
		// The collider is made a trigger before the disc's child collider is reported entering it,
		// and a frame then lets the game handle the entry.
		trigger.GetComponent<Collider>().isTrigger = true;
		EngineHost.EnterTrigger(trigger.GetComponent<Collider>(), disc.GetComponentInChildren<Collider>());
		EngineHost.Frame();
	}

	void Hit(Component obstacle, int layer)
	{
		// The layer picks how the crash is treated, so it is set before the collider is reported
		// as what the disc hits on the next frame.
		obstacle.gameObject.layer = layer;
		EngineHost.obstacle = obstacle.GetComponent<Collider>();
		EngineHost.Frame();
	}

	void Stars(int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Stars are counted straight through the game controller, without any trigger.
			GameController.instance.StarPickedUp(Star.StarType.Star);
		}
	}

	readonly List<GameEventId> fired = new List<GameEventId>();

	void Listen(GameEventId id)
	{
		GameController.instance.AddGameEventHandler(id, fired.Add);
	}

	[Fact]
	public void TheFirstLevelStartsWithTheTutorialWhichHoldsTheFlickUntilTheSchemeIsConfirmed()
	{
		StartTheGame();
		// Level 0 of world 0 brings up the tutorial.
		Click(0, 0);
		RunUntil(delegate { return top == "tutorial"; });
		Assert.True(GameController.instance.isPlaying);
		Assert.True(GameObject.Find("Level1").activeSelf);
		// The flick is held back while the tutorial waits for a control scheme.
		Flick();
		Assert.False(disc.isFlying);
		// The first Tilt click sets the scheme but keeps the tutorial open; the second closes it
		// and flicks fly.
		Send("tutorial", "TiltClicked");
		Assert.Equal(GameController.ControlScheme.Tilt, GameController.optionControlScheme);
		Assert.Equal("tutorial", top);
		Send("tutorial", "TiltClicked");
		Assert.Equal("ingame", top);
		Flick();
		Assert.True(disc.isFlying);
	}

	[Fact]
	public void TheWorldIntroPlaysTheCameraClipShowsTheWorldNameAndATapSkipsIt()
	{
		StartTheGame();
		Click(0, 0);
		RunUntil(delegate { return top == "worldintro"; });
		// Sixty frames into the intro it is still showing the world name and play has not started.
		EngineHost.Frames(60);
		Assert.Equal("worldintro", top);
		Assert.False(GameController.instance.isPlaying);
		Assert.Equal(GameController.instance.GetCurrentWorldName(), Screen<WorldIntroScreen>("worldintro").worldNameLabel.text);
		// A press and release skips it, and the tutorial must follow.
		Mouse(0, 0, true);
		Mouse(0, 0, false);
		RunUntil(delegate { return top == "tutorial"; }, 20);
		Assert.True(GameController.instance.isPlaying);
	}

	[Fact]
	public void AFlickAlongThePathFliesAndSteeringFollowsTheScheme()
	{
		Play(0, 1);
		// A flick that goes sideways only does not launch the disc.
		Flick(800, 384);
		Assert.False(disc.isFlying);
		EngineHost.Frames(30);
		// After thirty frames a regular flick launches, counts one flick and flies straight ahead
		// along z.
		Flick();
		Assert.True(disc.isFlying);
		Assert.Equal(1, PlayerData.instance.stats[Stat.TOTAL_FLICKS]);
		EngineHost.Frames(10);
		Assert.True(disc.currentVelocity.z > 6f && Mathf.Abs(disc.currentVelocity.x) < 0.001f);

		// A touch held at x 50 steers toward negative x.
		EngineHost.SetTouches(new Touch(0, new Vector2(50, 300), TouchPhase.Stationary));
		EngineHost.Frames(10);
		float x = disc.currentVelocity.x;
		Assert.True(x < 0f);
		EngineHost.SetTouches();
		// Tilt of 0.4 along x then raises the sideways velocity from that value.
		GameController.optionControlScheme = GameController.ControlScheme.Tilt;
		EngineHost.SetAcceleration(new Vector3(0.4f, 0f, 0f));
		EngineHost.Frames(10);
		Assert.True(disc.currentVelocity.x > x);
		x = disc.currentVelocity.x;
		// The device turned the other way round: the same tilt steers the other way.
		EngineHost.SetOrientation(DeviceOrientation.LandscapeRight);
		EngineHost.Frames(10);
		Assert.True(disc.currentVelocity.x < x);
		x = disc.currentVelocity.x;
		// Back on the mouse scheme, a pointer at x 0 steers toward negative x again.
		GameController.optionControlScheme = GameController.ControlScheme.Mouse;
		Mouse(0, 384, false);
		EngineHost.Frames(10);
		Assert.True(disc.currentVelocity.x < x);
	}

	[Fact]
	public void TheStarMagnetWidensTheStarsTriggersAtTheStart()
	{
		// The magnet level is set before play so it applies from the start.
		PlayerData.instance.stats[Stat.StarMagnetLevel] = 2;
		Play(0, 1);
		Star star = Place<Star>("Star");
		Vector3 size = ((BoxCollider) star.collider).size;
		// The widening happens as a level starts. The star was placed after the start, so a
		// restart is needed before its box collider grows by the level 2 effect.
		Send("ingame", "PauseButtonClicked");
		Send("pause", "RestartButtonClicked");
		Assert.Equal(size * UpgradeData.GetEffect(Stat.StarMagnetLevel, 2), ((BoxCollider) star.collider).size);
	}

	[Fact]
	public void PickupsCountOnceInFlightAndTheTrophyUnlocksOnce()
	{
		Play(0, 1);
		Star star = Place<Star>("Star");
		Star coin = Place<Star>("Coin", delegate(Star s) { s.starType = Star.StarType.StarCoin; });
		Star gift = Place<Star>("Gift", delegate(Star s) { s.starType = Star.StarType.Gift; });
		TrophyMarker trophy = Place<TrophyMarker>("Trophy", delegate(TrophyMarker t) { t.trophyIdName = "Trophy_1_1"; });
		EngineHost.Frame();
		// Before the flick, entering a star counts nothing.
		Enter(star);
		Assert.Equal(0, GameController.instance.starsPickedUp);
		Flick();
		// A second entry of the same star counts nothing more. The coin and the gift also raise
		// starsPickedUp, giving 3, and the trophy unlocks once although it is entered twice.
		Enter(star);
		Enter(star);
		Enter(coin);
		Enter(gift);
		Enter(trophy);
		Enter(trophy);
		EngineHost.Frames(20);
		Statistics stats = PlayerData.instance.stats;
		Assert.Equal(3, GameController.instance.starsPickedUp);
		Assert.Equal(new[] { 3, 1, 1 }, new[] { stats[Stat.Total_Bonus_Items_Collected], stats[Stat.Total_Star_Coins_Collected], stats[Stat.Total_Gifts_Collected] });
		Assert.Equal(TrophyStatus.Unlocked, PlayerData.instance.trophyStatus[TrophyID.Trophy_1_1]);
		Assert.DoesNotContain("already unlocked", log);

		// A restart zeroes starsPickedUp and keeps the unlocked trophy hidden, and the star can be
		// picked up again.
		GameController.instance.RestartLevel(false, false);
		EngineHost.Frames(20);
		Assert.Equal(0, GameController.instance.starsPickedUp);
		Assert.False(trophy.gameObject.activeSelf);
		Flick();
		Enter(star);
		Assert.Equal(1, GameController.instance.starsPickedUp);

		// A trophy that is still locked at a restart shows again and is picked up again.
		PlayerData.instance.trophyStatus[TrophyID.Trophy_1_1] = TrophyStatus.Locked;
		GameController.instance.RestartLevel(false, false);
		EngineHost.Frames(20);
		Assert.True(trophy.gameObject.activeSelf);
		Flick();
		Enter(trophy);
		EngineHost.Frames(20);
		Assert.False(trophy.gameObject.activeSelf);
	}

	[Fact]
	public void TheGoalRingFrontThenRearGivesTheMedalOfTheStarsAndUnlocksTheNextLevel()
	{
		Play(0, 1);
		GoalTrigger front = Place<GoalTrigger>("Front");
		GoalTrigger rear = Place<GoalTrigger>("Rear", delegate(GoalTrigger g) { g.frontCollider = front; });
		Flick();
		// The star count for silver is reached first. Entering the rear alone does not end the
		// level; front then rear does, giving silver, unlocking level 2 and stopping the disc.
		Stars(GameData.GetLevelStarsForSilver(0, 1));
		Enter(rear);
		Assert.True(GameController.instance.isPlaying);
		Enter(front);
		Enter(rear);
		EngineHost.Frame();
		Assert.Equal("levelend", top);
		Assert.Equal(LevelStatus.CompletedSilver, PlayerData.instance.levelStatus[0, 1]);
		Assert.Equal(LevelStatus.Unlocked, PlayerData.instance.levelStatus[0, 2]);
		Assert.False(disc.isFlying);
	}

	[Fact]
	public void ABonusLevelGoalIsGoldAndUnlocksTheLevelsDisc()
	{
		// On the first bonus level the goal alone, with no stars, gives gold and unlocks the disc
		// GameData names for that level.
		int world = GameData.GetBonusWorlds()[0];
		FrisbeeID id = GameData.GetBonusLevelUnlockFrisbee(world, 0);
		Play(world, 0);
		GoalTrigger front = Place<GoalTrigger>("Front");
		GoalTrigger rear = Place<GoalTrigger>("Rear", delegate(GoalTrigger g) { g.frontCollider = front; });
		Flick();
		Enter(front);
		Enter(rear);
		EngineHost.Frame();
		Assert.Equal(LevelStatus.CompletedGold, PlayerData.instance.levelStatus[world, 0]);
		Assert.Equal(FrisbeeStatus.Unlocked, PlayerData.instance.frisbeeStatus[id]);
	}

	[Fact]
	public void CrashesEndTheLevelUnfinishedAndOnlyTheWorldBoundaryIsNotCounted()
	{
		Play(0, 1);
		FrisbeeCrashStatCounter rock = Place<FrisbeeCrashStatCounter>("Sheep", delegate(FrisbeeCrashStatCounter c) { c.statNames = new[] { "CrashIntoSheep" }; });
		Bomb bomb = Place<Bomb>("Bomb");
		Statistics stats = PlayerData.instance.stats;
		Flick();
		// A layer 0 hit crashes the disc and ends the level. It counts the crash in the total and
		// in the stat named on the counter, and leaves the level unlocked.
		Hit(rock, 0);
		Assert.True(disc.isCrashed);
		Assert.Equal("levelend", top);
		Assert.Equal(new[] { 1, 1 }, new[] { stats[Stat.Total_Frisbee_Crashes], stats[Stat.CrashIntoSheep] });
		Assert.Equal(LevelStatus.Unlocked, PlayerData.instance.levelStatus[0, 1]);

		GameController.instance.RestartLevel(false, false);
		Flick();
		// A layer 10 hit crashes the disc without adding to the crash count.
		Hit(rock, 10);
		Assert.True(disc.isCrashed);
		Assert.Equal(1, stats[Stat.Total_Frisbee_Crashes]);

		GameController.instance.RestartLevel(false, false);
		Flick();
		// A layer 15 hit deactivates the disc and counts the crash.
		Hit(rock, 15);
		Assert.False(disc.gameObject.activeSelf);
		Assert.Equal(2, stats[Stat.Total_Frisbee_Crashes]);

		GameController.instance.RestartLevel(false, false);
		// Before the flick a bomb does nothing; in flight it crashes the disc.
		Enter(bomb);
		Assert.False(disc.isCrashed);
		Flick();
		Enter(bomb);
		Assert.True(disc.isCrashed);
	}

	[Fact]
	public void APushActsWhileTheDiscIsInsideAndCountsTheFanOnTheWayOut()
	{
		Play(0, 1);
		// SourceUp with a force of 100 lifts the disc while it is inside the trigger. After the
		// exit the disc falls, and the fan is counted once.
		FrisbeePush fan = Place<FrisbeePush>("Fan", delegate(FrisbeePush p) { p.mode = FrisbeePush.Mode.SourceUp; p.force = 100f; });
		Flick();
		Enter(fan);
		EngineHost.Frames(10);
		Assert.True(disc.currentVelocity.y > 1f);
		EngineHost.ExitTrigger(fan.GetComponent<Collider>(), disc.GetComponentInChildren<Collider>());
		EngineHost.Frames(10);
		Assert.True(disc.currentVelocity.y < 0f);
		Assert.Equal(1, PlayerData.instance.stats[Stat.FansFlownThrough]);
	}

	class Probe : Mission
	{
		/// <summary>
		/// Keeps null until OnGameEnded runs, then the levelComplete value it was given.
		/// </summary>
		public bool? ended;
		public override int id { get { return 0; } }
		public override int xp { get { return 1; } }
		public override bool active { get { return true; } }
		public override bool complete { get { return false; } }
		public override string objectiveText { get { return ""; } }
		public override string progressText { get { return ""; } }
		public override void Deactivate() { }
		public override void Complete() { }
		public override void OnGameStarted(int world, int level) { }
		public override void OnGameEnded(bool levelComplete) { ended = levelComplete; }
	}

	[Fact]
	public void PauseResumesWithACountdownInFlightRestartsAndQuitsWithMissionsFailed()
	{
		Play(0, 1);
		Send("ingame", "PauseButtonClicked");
		// Pausing sets the time scale to 0 and shows the pause screen; on the ground, the pause
		// button resumes play at once.
		Assert.True(GameController.instance.isPaused && Time.timeScale == 0f && top == "pause");
		Send("pause", "PauseButtonClicked");
		Assert.True(GameController.instance.isPlaying);

		Flick();
		Vector3 position = disc.transformCached.position;
		// In flight, losing focus pauses the game and the disc holds its position.
		EngineHost.SetFocus(false);
		EngineHost.Frames(10);
		Assert.Equal("pause", top);
		Assert.Equal(position, disc.transformCached.position);
		// Resuming in flight runs a countdown: still paused after fifty frames, then playing again
		// within sixty more.
		Send("pause", "PauseButtonClicked");
		EngineHost.Frames(50);
		Assert.True(GameController.instance.isPaused);
		RunUntil(delegate { return GameController.instance.isPlaying; }, 60);
		Assert.Equal("ingame", top);
		Assert.True(disc.isFlying);

		Send("ingame", "PauseButtonClicked");
		// Restarting from pause puts the disc back on the ground with play running.
		Send("pause", "RestartButtonClicked");
		Assert.True(GameController.instance.isPlaying && !disc.isFlying && top == "ingame");

		Probe probe = new Probe();
		((Mission[])typeof(MissionControl).GetField("_currentMissions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PlayerData.instance.missions))[0] = probe;
		Send("ingame", "PauseButtonClicked");
		Send("pause", "MainMenuButtonClicked");
		RunUntil(delegate { return top == "levelselection"; });
		// Quitting reports the level as not complete, and losing focus on the menu does not bring
		// up pause.
		Assert.Equal(false, probe.ended);
		EngineHost.SetFocus(false);
		Assert.Equal("levelselection", top);
	}

	[Fact]
	public void TheHudShowsTheLevelNameTheFlickHintAndTheTapArrows()
	{
		Play(0, 1);
		IngameGUIScreen hud = Screen<IngameGUIScreen>("ingame");
		// The center label names level index 1 as "Level 2"; the flick hint appears only after 160
		// frames.
		EngineHost.Frames(60);
		Assert.True(hud.centerLabel.gameObject.activeSelf);
		Assert.Equal("Level 2", hud.centerLabel.text);
		Assert.False(hud.bottomLabel.gameObject.activeSelf);
		EngineHost.Frames(100);
		Assert.True(hud.bottomLabel.gameObject.activeSelf);
		Assert.Equal(Strings.Get(StringID.INGAME_FLICK_TO_BEGIN), hud.bottomLabel.text);
		Assert.False(hud.leftArrow.activeSelf);
		Flick();
		// A flick in the starting scheme shows both tap arrows, and switching to Tilt hides them
		// without a frame.
		Assert.True(hud.leftArrow.activeSelf && hud.rightArrow.activeSelf);
		GameController.optionControlScheme = GameController.ControlScheme.Tilt;
		Assert.False(hud.leftArrow.activeSelf);
		EngineHost.Frames(60);
		Assert.False(hud.bottomLabel.gameObject.activeSelf);
	}

	[Fact]
	public void OutsidePlayingTheGameRefusesPlayEvents()
	{
		StartTheGame();
		GameController game = GameController.instance;
		// Errors are counted only in the log written from here on.
		int start = log.Length;
		// Four of these six calls log an error. None of them changes crashes, gifts, stars or the
		// status of level 0.
		game.FrisbeeDidCrash(Frisbee.CrashType.Normal);
		game.EnterLevelEndState(LevelStatus.CompletedGold);
		game.TriggerGameEvent(GameEventId.CRASH_INTO_GOALRING);
		game.WorldIntroDone();
		game.StarPickedUp(Star.StarType.Gift);
		game.LevelComplete();
		Assert.Equal(4, log.Substring(start).Split("Error:").Length - 1);
		Assert.Equal(0, PlayerData.instance.stats[Stat.Total_Frisbee_Crashes] + PlayerData.instance.stats[Stat.Total_Gifts_Collected] + game.starsPickedUp);
		Assert.Equal(LevelStatus.Unlocked, PlayerData.instance.levelStatus[0, 0]);
		Assert.Equal("front", top);

		Click(0, 1);
		// StartGame during the fade into a level logs the unexpected state.
		game.StartGame();
		Assert.Contains("StartGame called in unexpected state: FadingToGame", log);
	}

	[Fact]
	public void TheTapAndTiltEventNeedsACleanRunWithEachScheme()
	{
		Play(0, 1);
		Listen(GameEventId.COMPLETE_LEVEL_WITH_TAP_AND_TILT_CONTROLS);
		// One clean run in the starting scheme does not raise the event.
		Flick();
		GameController.instance.LevelComplete();
		GameController.optionControlScheme = GameController.ControlScheme.Tilt;
		GameController.instance.RestartLevel(false, false);
		Flick();
		// The scheme changes during this run, so its completion does not count either.
		GameController.optionControlScheme = GameController.ControlScheme.Tap;
		GameController.optionControlScheme = GameController.ControlScheme.Tilt;
		GameController.instance.LevelComplete();
		Assert.Empty(fired);
		GameController.instance.RestartLevel(false, false);
		// A clean Tilt run after those raises the event exactly once.
		Flick();
		GameController.instance.LevelComplete();
		Assert.Single(fired);
	}

	[Fact]
	public void CrashingIntoTheGoalRingWithTheGoldStarsRaisesTheAllStarsEvent()
	{
		Play(0, 1);
		Listen(GameEventId.CRASH_INTO_GOALRING);
		Listen(GameEventId.CRASH_INTO_GOALRING_WITH_ALL_STARS_IN_LEVEL);
		FrisbeeCrashGameEvent ring = Place<FrisbeeCrashGameEvent>("Ring", delegate(FrisbeeCrashGameEvent e) { e.gameEvent = "CRASH_INTO_GOALRING"; });
		Flick();
		// One star short of gold, the ring crash raises only the plain event.
		Stars(GameData.GetLevelStarsForGold(0, 1) - 1);
		Hit(ring, 0);
		GameController.instance.RestartLevel(false, false);
		Flick();
		// With the gold count, the crash raises the plain event first and then the all-stars
		// event.
		Stars(GameData.GetLevelStarsForGold(0, 1));
		Hit(ring, 0);
		Assert.Equal(new[] { GameEventId.CRASH_INTO_GOALRING, GameEventId.CRASH_INTO_GOALRING, GameEventId.CRASH_INTO_GOALRING_WITH_ALL_STARS_IN_LEVEL }, fired);
	}
}
