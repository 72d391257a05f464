/*
 * Drives the game frame by frame through GameTest's host, sends the screens the messages their
 * buttons would, and checks what the level end and the notifications show and what PlayerData
 * keeps. Play brings a fresh game into a level of the first world. Pick, Crash and direct
 * GameController calls stand in for flight. Part reads the LevelEndScreen's private fields by
 * reflection. The Wait helpers, RunUntil and FramesUntil run frames until a condition holds.
 * Values set on PlayerData before Play, such as xp or stats, go into the fresh save each test
 * starts with.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The level end after a goal or a crash (medal, gifts, count-up, popups, buttons, missions), the
/// missions screen and the notifications, driven as a player does; the goal ring and a crash are
/// stood in for by what they call (GameController.LevelComplete and FrisbeeDidCrash).
/// </summary>
public class LevelEndTests : GameTest
{
	/// <summary>
	/// The level is a slot index in the first world's level selection, sent as that slot's
	/// GameObject as its button would. Play counts as begun on either the ingame or the tutorial
	/// screen. A tutorial, if shown, gets its TapClicked.
	/// </summary>
	void Play(int level)
	{
		StartTheGame();
		Send("front", "PlayClicked");
		Send("worldselection", "WorldClicked", 0);
		Send("levelselection", "LevelClicked", Screen<LevelSelectionScreen>("levelselection").levelHelper.slots[level].gameObject);
		RunUntil(delegate { return GameController.instance.isPlaying && (top == "ingame" || top == "tutorial"); });
		if (top == "tutorial")
		{
			Send("tutorial", "TapClicked");
		}
	}

	/// <summary>
	/// One StarPickedUp call per pickup, so count 4 is four pickups of that type.
	/// </summary>
	void Pick(Star.StarType type, int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameController.instance.StarPickedUp(type);
		}
	}

	void Crash()
	{
		GameController.instance.FrisbeeDidCrash(Frisbee.CrashType.Normal);
	}

	/// <summary>
	/// A wrong field name makes GetField return null, and the test then fails with a
	/// NullReferenceException rather than an assertion.
	/// </summary>
	T Part<T>(string field)
	{
		return (T)typeof(LevelEndScreen).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Screen<LevelEndScreen>("levelend"));
	}

	LevelEndOverlay overlay
	{
		get { return Part<LevelEndOverlay>("overlay"); }
	}

	/// <summary>
	/// All four buttons must be active while levelend is on top; the tests take this as the end of
	/// the level end's steps.
	/// </summary>
	bool buttonsShown
	{
		get { return top == "levelend" && new[] { overlay.buttonNextOrSkip, overlay.buttonRestart, overlay.buttonMainMenu, overlay.buttonStash }.All(b => b.activeInHierarchy); }
	}

	/// <summary>
	/// Until the footer shows that text.
	/// </summary>
	void WaitForFooter(string text)
	{
		// Both parts are needed: a hidden footer, or one still on an earlier text, does not count.
		RunUntil(delegate { return overlay.footerLabel.gameObject.activeInHierarchy && overlay.footerLabel.text == text; });
	}

	/// <summary>
	/// Until the popup has slid in and waits for a click (a click while it slides in is not taken).
	/// </summary>
	void WaitForPopup(StringID message)
	{
		Transform popup = Screen<LevelEndScreen>("levelend").popupParent;
		// An x of exactly 0 is where the slide-in stops.
		RunUntil(delegate { return popup.gameObject.activeSelf && popup.localPosition.x == 0; });
		EngineHost.Frame();
		Assert.True(Screen<LevelEndScreen>("levelend").popupMessage.gameObject.activeInHierarchy);
		Assert.Equal(Strings.Get(message), Screen<LevelEndScreen>("levelend").popupMessage.text);
	}

	/// <summary>
	/// A press and a release at one screen point, one frame each, so each tap costs two frames.
	/// </summary>
	void Tap()
	{
		EngineHost.SetMouse(10, 10, true);
		EngineHost.Frame();
		EngineHost.SetMouse(10, 10, false);
		EngineHost.Frame();
	}

	/// <summary>
	/// Returns the frames run, counting two per tap. It stops at 1000 without failing, so callers
	/// compare counts; for example, 150 taps return 300.
	/// </summary>
	int FramesUntil(Func<bool> done, bool tapping)
	{
		int frames = 0;
		for (; !done() && frames < 1000; frames += tapping ? 2 : 1)
		{
			if (tapping)
			{
				Tap();
			}
			else
			{
				EngineHost.Frame();
			}
		}
		return frames;
	}

	[Fact]
	public void AGoalWithStarsATrophyAndAGiftShowsTheMedalAndTrophyOpensTheGiftOnceCountsUpTheCoinsAndGoesOnToTheNextLevel()
	{
		Play(0);
		// The count of ';'-separated entries in the frisbee status, which the gift is expected to
		// raise by one.
		int discs = PlayerData.instance.frisbeeStatus.ToString().Split(';').Length;
		Pick(Star.StarType.Star, 4);
		Pick(Star.StarType.StarCoin, 1);
		Pick(Star.StarType.Gift, 1);
		GameController.instance.TrophyPickedUp(TrophyID.Trophy_1_1);
		GameController.instance.LevelComplete();
		Assert.Equal("levelend", top);

		LevelEnd3D threeD = Part<LevelEnd3D>("threeD");
		// The medal shows after some frames; gold, and not silver, is expected for these pickups.
		RunUntil(delegate { return threeD.medalGold.gameObject.activeSelf; });
		Assert.False(threeD.medalSilver.gameObject.activeSelf);
		Assert.Equal(Strings.Get(StringID.LEVELEND_HEADER_COMPLETE), overlay.headerLabel.text);
		WaitForFooter(Strings.Get(StringID.LEVELEND_MEDAL_GOLD));
		// Waited for in turn: the medal's text first, then the trophy's name.
		WaitForFooter(Strings.Get(TrophyData.GetTrophyName(TrophyID.Trophy_1_1)));
		// Six pickups are six stars; one star coin plus a coin for each three stars.
		RunUntil(delegate { return overlay.countUpStarsLabel.gameObject.activeInHierarchy && overlay.countUpStarsLabel.text == "6"; });
		Assert.True(overlay.countUpStarCoinsLabel.gameObject.activeInHierarchy);
		Assert.Equal("3", overlay.countUpStarCoinsLabel.text);
		RunUntil(delegate { return buttonsShown; });
		Assert.All(overlay.missionItems, item => Assert.True(item.gameObject.activeInHierarchy));
		// The star counter shows the three coins counted up.
		Assert.Equal("3", StarCounter.instance.label.text);
		// The gift is opened only once, so exactly one loot box is recorded.
		Assert.Equal(1, PlayerData.instance.stats[Stat.LootBoxesOpened]);
		Assert.Equal(discs + 1, PlayerData.instance.frisbeeStatus.ToString().Split(';').Length);
		Assert.True(overlay.buttonNextOrSkipBgPrimary.activeSelf);

		Send("levelend", "NextOrSkipButtonClicked");
		RunUntil(delegate { return GameController.instance.isPlaying; });
		Assert.Equal(1, PlayerData.instance.currentLevelIndex);
		// Clear forgets the in-memory data, as GameTest's setup does, and the same loot box, coins
		// and disc are expected from what is read back.
		PlayerData.Clear();
		Assert.Equal(1, PlayerData.instance.stats[Stat.LootBoxesOpened]);
		Assert.Equal(3, PlayerData.instance.stats[Stat.StarCoinBalance]);
		Assert.Equal(discs + 1, PlayerData.instance.frisbeeStatus.ToString().Split(';').Length);
	}

	[Fact]
	public void ATapCutsTheStepsShort()
	{
		Play(0);
		Pick(Star.StarType.Star, 6);
		GameController.instance.LevelComplete();
		int waited = FramesUntil(delegate { return buttonsShown; }, false);
		// The restart repeats the same six stars, so both level ends have the same steps and only
		// the taps differ.
		Send("levelend", "RestartButtonClicked");
		RunUntil(delegate { return GameController.instance.isPlaying; });
		Pick(Star.StarType.Star, 6);
		GameController.instance.LevelComplete();
		int tapped = FramesUntil(delegate { return buttonsShown; }, true);
		// Taps must save over 100 frames. For example, 400 frames waited needs fewer than 300 with
		// taps.
		Assert.True(tapped < waited - 100, tapped + " frames with taps, " + waited + " without");
	}

	[Fact]
	public void ACrashTicksAndReplacesTheMissionCompletedInPlayAndALockedNextLevelOpensItsUnlockScreen()
	{
		Play(0);
		// Mission 2 of the first three asks for three flicks.
		PlayerData.instance.stats[Stat.Flicks] += 3;
		// The flick mission completes in play and grants its 1 XP at once, starting from 0 in the
		// fresh save.
		Assert.Equal(1, PlayerData.instance.xp);
		Assert.Contains("Showing " + PlayerData.instance.missions[2].objectiveText + " / Done! +1 XP", log);
		Crash();
		RunUntil(delegate { return buttonsShown; });
		Assert.Equal(Strings.Get(StringID.LEVELEND_HEADER_CRASH), overlay.headerLabel.text);
		Assert.True(overlay.buttonRestartBgPrimary.activeSelf);
		Assert.True(overlay.buttonNextOrSkipLabel.gameObject.activeSelf);
		MissionItem item = overlay.missionItems[2];
		Assert.True(item.tick.activeSelf);
		// The completed slot 2 is replaced by the next mission, id 3, after some frames. Slot 0
		// keeps mission 0, and the tick is cleared for the new mission.
		RunUntil(delegate { return PlayerData.instance.missions[2].id == 3; });
		Assert.Equal(PlayerData.instance.missions[2].objectiveText, item.objectiveLabel.text);
		Assert.False(item.tick.activeSelf);
		Assert.Equal(0, PlayerData.instance.missions[0].id);

		// Level 1 is still locked after a crash on level 0, so Next leads to its unlock screen
		// instead of play.
		Send("levelend", "NextOrSkipButtonClicked");
		Assert.Equal("levelunlock", top);
	}

	[Fact]
	public void ATickCutShortByLeavingTheLevelEndIsWholeAtTheNextOne()
	{
		Play(0);
		PlayerData.instance.stats[Stat.Flicks] += 3;
		Crash();
		MissionItem item = overlay.missionItems[2];
		// The tick's full scale, taken before its animation starts.
		Vector3 whole = item.tick.transform.localScale;
		// Leaves while the tick is mid-animation, shrunk below its full scale.
		RunUntil(delegate { return buttonsShown && item.tick.transform.localScale.x < whole.x; });
		Send("levelend", "RestartButtonClicked");
		// Mission 3 of the list: fly 200 metres.
		PlayerData.instance.stats[Stat.MetersFlown] += 200;
		Crash();
		// Slot 2 now holds mission 3, and completing it brings in mission 4 at this level end.
		RunUntil(delegate { return PlayerData.instance.missions[2].id == 4; });
		// The cut-short animation must not carry over: the tick is back at its full scale.
		Assert.Equal(whole, item.tick.transform.localScale);
	}

	[Fact]
	public void NotificationsShowOneAtATimeInTheOrderTheyCameEvenInAPausedGame()
	{
		// With 2 XP, the flick mission's 1 XP is expected to bring the rank-up to rank 2.
		PlayerData.instance.xp = 2;
		Play(0);
		GameController.instance.TrophyPickedUp(TrophyID.Trophy_1_1);
		PlayerData.instance.stats[Stat.Flicks] += 3;
		UINotification notification = UIController.instance.transform.Find("notification").GetComponent<UINotification>();
		// The trophy's notification shows first, and the mission's is still queued behind it.
		Assert.Equal(Strings.Get(StringID.NOTIFICATION_TROPHY_FOUND), notification.headerLabel.text);
		Assert.DoesNotContain("Done!", log);
		// They go on in a paused game.
		Send("ingame", "PauseButtonClicked");
		// Time.time stands still at a timeScale of 0, since Time.Advance scales each step, yet the
		// queue is expected to move on.
		Assert.Equal(0f, Time.timeScale);
		RunUntil(delegate { return log.Contains("Done! +1 XP"); });
		// Order check: the rank-up is not shown before the mission's notification.
		Assert.DoesNotContain(Strings.Get(StringID.NOTIFICATION_RANK_UP), log);
		RunUntil(delegate { return notification.headerLabel.text == Strings.Get(StringID.NOTIFICATION_RANK_UP); });
		Assert.Equal(string.Format(Strings.Get(StringID.RANK), 2), notification.subHeaderLabel.text);
		RunUntil(delegate { return !notification.gameObject.activeSelf; });
	}

	[Fact]
	public void AtTheTopRankAMissionCompletedInPlayNotifiesItsCoins()
	{
		// At maxXp the mission pays 5 coins instead of XP, and xp stays at maxXp.
		PlayerData.instance.xp = PlayerData.maxXp;
		Play(0);
		PlayerData.instance.stats[Stat.Flicks] += 3;
		Assert.Contains("Showing " + PlayerData.instance.missions[2].objectiveText + " / Done! 5 coins", log);
		Assert.Equal(5, PlayerData.instance.stats[Stat.StarCoinBalance]);
		Assert.Equal(PlayerData.maxXp, PlayerData.instance.xp);
	}

	[Fact]
	public void ABonusLevelOpenedByARankUpInPlayIsOfferedOkStartsItAndItsGoalShowsItsNewDisc()
	{
		// From 5 XP, the mission's XP in play opens a bonus level, which the level end offers in a
		// popup.
		PlayerData.instance.xp = 5;
		Play(0);
		PlayerData.instance.stats[Stat.Flicks] += 3;
		Crash();
		WaitForPopup(StringID.LEVELEND_POPUP_NEWBONUSLEVEL);
		Send("levelend", "PopupButtonOkClicked");
		RunUntil(delegate { return GameController.instance.isPlaying; });
		// OK starts the first level of the first bonus world.
		Assert.Equal(GameData.GetBonusWorlds()[0], PlayerData.instance.currentWorldIndex);
		Assert.Equal(0, PlayerData.instance.currentLevelIndex);

		GameController.instance.LevelComplete();
		// The bonus level's goal is expected to show the name of the disc it unlocks.
		string disc = Strings.Get(FrisbeeData.GetFrisbeeName(GameData.GetBonusLevelUnlockFrisbee(GameData.GetBonusWorlds()[0], 0)));
		WaitForFooter(disc);
		RunUntil(delegate { return buttonsShown; });
	}

	[Fact]
	public void CoinsThatMakeADiscAffordableOfferItAtMostOnceIn15MinutesOfFlight()
	{
		// The lowest cost among the discs bought with coins.
		int cheapest = int.MaxValue;
		foreach (FrisbeeID id in Enum.GetValues(typeof(FrisbeeID)))
		{
			if (FrisbeeData.GetFrisbeeFrisbeeUnlockType(id) == FrisbeeUnlockType.Coin)
			{
				cheapest = Math.Min(cheapest, FrisbeeData.GetFrisbeeCostToUnlock(id));
			}
		}
		Statistics stats = PlayerData.instance.stats;
		// One coin short, so the star coin picked next makes the disc affordable. For example, a
		// cost of 50 sets 49.
		stats[Stat.StarCoins] = cheapest - 1;
		Play(0);
		Pick(Star.StarType.StarCoin, 1);
		Crash();
		WaitForPopup(StringID.LEVELEND_POPUP_NEWFRISBEES);
		Send("levelend", "PopupButtonCancelClicked");
		RunUntil(delegate { return buttonsShown; });

		// Coins spent and won again within 15 minutes of flight: no popup.
		Send("levelend", "RestartButtonClicked");
		// Spending a coin drops below the cost, and the next star coin makes the disc affordable
		// again.
		stats[Stat.CoinsSpentOnUpgrades] += 1;
		// 899 seconds of flight since the offer, one short of 15 minutes.
		stats[Stat.SecondsFlown] += 15 * 60 - 1;
		Pick(Star.StarType.StarCoin, 1);
		Crash();
		RunUntil(delegate { return buttonsShown; });
		Assert.Contains("Cannot show NewFrisbees popup yet", log);

		Send("levelend", "RestartButtonClicked");
		stats[Stat.CoinsSpentOnUpgrades] += 1;
		// This brings the flight time to 900 seconds, so the offer may show again.
		stats[Stat.SecondsFlown] += 1;
		Pick(Star.StarType.StarCoin, 1);
		Crash();
		WaitForPopup(StringID.LEVELEND_POPUP_NEWFRISBEES);
		Send("levelend", "PopupButtonOkClicked");
		RunUntil(delegate { return top == "frisbeecollections"; });
	}

	/// <summary>
	/// Each button's target screen; only Restart leaves the game playing.
	/// </summary>
	[Theory]
	[InlineData("RestartButtonClicked", "ingame")]
	[InlineData("MainMenuButtonClicked", "levelselection")]
	[InlineData("StashButtonClicked", "upgrades")]
	public void TheButtonsRestartOrGoToTheMenus(string button, string screen)
	{
		Play(0);
		Crash();
		RunUntil(delegate { return buttonsShown; });
		Send("levelend", button);
		RunUntil(delegate { return top == screen; });
		Assert.Equal(button == "RestartButtonClicked", GameController.instance.isPlaying);
	}

	[Fact]
	public void TheMissionsScreenFillsEmptySlotsAndReplacesOneCompletedInALevelLeftFromPause()
	{
		StartTheGame();
		MissionControl missions = PlayerData.instance.missions;
		// A fresh save has no missions until the missions screen fills the slots.
		Assert.Null(missions[0]);
		Send("front", "MissionsClicked");
		Assert.Equal(new[] { 0, 1, 2 }, new[] { missions[0].id, missions[1].id, missions[2].id });
		Send("missions", "BackClicked");

		Send("front", "PlayClicked");
		Send("worldselection", "WorldClicked", 0);
		Send("levelselection", "LevelClicked", Screen<LevelSelectionScreen>("levelselection").levelHelper.slots[0].gameObject);
		RunUntil(delegate { return top == "tutorial"; });
		Send("tutorial", "TapClicked");
		// Completes slot 2's flick mission in play, then leaves the level from the pause menu
		// without a level end.
		PlayerData.instance.stats[Stat.Flicks] += 3;
		Send("ingame", "PauseButtonClicked");
		Send("pause", "MainMenuButtonClicked");
		RunUntil(delegate { return top == "levelselection"; });
		Send("levelselection", "BackClicked");
		Send("worldselection", "BackClicked");
		// The mission stays in its slot, marked complete, until the missions screen replaces it
		// with the next one, id 3.
		Assert.True(missions[2].complete);
		Send("front", "MissionsClicked");
		Assert.Equal(new[] { 0, 1, 3 }, new[] { missions[0].id, missions[1].id, missions[2].id });
		Missions screen = Screen<Missions>("missions");
		// Each item shows its slot's new mission with no tick.
		for (int slot = 0; slot < MissionControl.SLOT_COUNT; slot++)
		{
			Assert.Equal(missions[slot].objectiveText, screen.missionItems[slot].objectiveLabel.text);
			Assert.Equal(missions[slot].progressText, screen.missionItems[slot].progressLabel.text);
			Assert.False(screen.missionItems[slot].tick.activeSelf);
		}
	}
}
