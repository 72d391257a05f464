/*
 * Exercises the profile's rule classes apart from the shared instance. It covers the derived coin
 * balance and its change handler, the best-result level table, stat missions fed from a Statistics
 * object between OnGameStarted and OnGameEnded, and the text forms that Parse and ToString must
 * agree on.
 */
using Xunit;

/// <summary>
/// The rules the profile's jobs rest on: the coin balance, level status, stat missions and the
/// saved text forms.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void TheCoinBalanceIsCollectedLessSpentAndTellsItsListeners()
	{
		Statistics stats = new Statistics();
		// Starting at int.MinValue makes the first assert fail if the handler is never called.
		int heard = int.MinValue;
		stats.AddStatChangedHandler(Stat.StarCoinBalance, delegate (Stat stat, int value) { heard = value; });

		stats[Stat.Total_Coins_Collected] += 100;
		Assert.Equal(100, heard);
		// Trace: 100 collected, then 20 StarCoins, less 30 spent on upgrades, gives 90; a further
		// 40 on skips gives 50. The parsed 120 for Total_Coins_Collected shows the StarCoins are
		// counted into it.
		stats[Stat.StarCoins] += 20;
		stats[Stat.CoinsSpentOnUpgrades] += 30;
		Assert.Equal(90, heard);
		stats[Stat.CoinsSpentOnLevelSkip] += 40;
		Assert.Equal(50, stats[Stat.StarCoinBalance]);
		Assert.Equal(50, heard);

		Statistics parsed = Statistics.Parse(stats.ToString());
		Assert.Equal(50, parsed[Stat.StarCoinBalance]);
		Assert.Equal(120, parsed[Stat.Total_Coins_Collected]);
		Assert.False(parsed.dirty);
		// Text headed as a mission list is refused by Statistics.Parse.
		Assert.Throws<System.ArgumentException>(delegate { Statistics.Parse("Missions;1"); });
	}

	[Fact]
	public void ALevelKeepsItsBestResult()
	{
		LevelStatusIndex levels = new LevelStatusIndex();
		levels.SetLevelStatusIfBetter(0, 1, LevelStatus.CompletedGold);
		// Bronze is worse than the stored gold and is ignored, and an unlocked level is not a
		// completed one, so world 0 counts one completed level.
		levels.SetLevelStatusIfBetter(0, 1, LevelStatus.CompletedBronze);
		levels.SetLevelStatusIfBetter(0, 2, LevelStatus.Unlocked);
		Assert.Equal(LevelStatus.CompletedGold, levels[0, 1]);
		Assert.Equal(1, levels.CountLevelsCompleted());
		Assert.Equal(1f / GameData.GetLevelCount(0), levels.GetWorldCompleteFactor(0));

		LevelStatusIndex parsed = LevelStatusIndex.Parse(levels.ToString());
		Assert.Equal(LevelStatus.CompletedGold, parsed[0, 1]);
		Assert.Equal(LevelStatus.Unlocked, parsed[0, 2]);
		Assert.Equal(LevelStatus.Locked, parsed[0, 3]);
	}

	[Fact]
	public void ASingleGameMissionCountsOneGameAtATime()
	{
		Statistics stats = new Statistics();
		// Info 13: metres flown in one game.
		StatMission mission = new StatMission(0, (StatMissionInfoId) 13, 100, -1, -1, 1);
		mission.Activate(stats);
		mission.OnGameStarted(0, 0);
		stats[Stat.TOTAL_FRISBEE_FLIGHT_DISTANCE] += 60;
		// Trace: 60 metres in one game, then a new game restarts the count, so 60 more falls short
		// of 100 and only the further 40 reach it, after which the mission stops being active.
		mission.OnGameEnded(false);
		mission.OnGameStarted(0, 1);
		stats[Stat.TOTAL_FRISBEE_FLIGHT_DISTANCE] += 60;
		Assert.False(mission.complete);
		stats[Stat.TOTAL_FRISBEE_FLIGHT_DISTANCE] += 40;
		Assert.True(mission.complete);
		Assert.False(mission.active);
	}

	[Fact]
	public void ANoCrashMissionStartsAgainAfterACrash()
	{
		Statistics stats = new Statistics();
		// Info 5: stars without crashing.
		StatMission mission = new StatMission(0, (StatMissionInfoId) 5, 10, -1, -1, 1);
		mission.Activate(stats);
		mission.OnGameStarted(0, 0);
		stats[Stat.Total_Bonus_Items_Collected] += 6;
		// By these expectations, ending with true carries the count of 6 on, while ending with
		// false resets it. The 6 plus 3 is dropped, so the third game needs 9 plus 1 to reach 10.
		mission.OnGameEnded(true);
		mission.OnGameStarted(0, 1);
		stats[Stat.Total_Bonus_Items_Collected] += 3;
		mission.OnGameEnded(false);
		mission.OnGameStarted(0, 1);
		stats[Stat.Total_Bonus_Items_Collected] += 9;
		Assert.False(mission.complete);
		stats[Stat.Total_Bonus_Items_Collected] += 1;
		Assert.True(mission.complete);
	}

	[Fact]
	public void AMissionUnderAGoalCompletesOnlyWhenALevelIsFinishedBelowIt()
	{
		Statistics stats = new Statistics();
		// Info 40: finish a level through fewer rings than the goal, without crashing.
		StatMission mission = new StatMission(0, (StatMissionInfoId) 40, 2, -1, -1, 1);
		mission.Activate(stats);
		mission.OnGameStarted(0, 0);
		mission.OnGameEnded(false);
		Assert.False(mission.complete);
		mission.OnGameStarted(0, 0);
		stats[Stat.Rings] += 2;
		// Two rings equal the goal of 2 rather than staying under it, and the first game ended
		// with false, so only the one-ring game completes it.
		mission.OnGameEnded(true);
		Assert.False(mission.complete);
		mission.OnGameStarted(0, 0);
		stats[Stat.Rings] += 1;
		mission.OnGameEnded(true);
		Assert.True(mission.complete);
	}

	[Fact]
	public void AMissionTiedToAWorldCountsOnlyInIt()
	{
		Statistics stats = new Statistics();
		// Info 33: flicks.
		StatMission mission = new StatMission(0, (StatMissionInfoId) 33, 2, 1, -1, 1);
		mission.Activate(stats);
		// The fourth argument, 1, ties the mission to world 1. The 5 flicks before any game and
		// the 5 in world 0 are not counted, and 2 in world 1 meet the goal.
		stats[Stat.TOTAL_FLICKS] += 5;
		mission.OnGameStarted(0, 0);
		stats[Stat.TOTAL_FLICKS] += 5;
		mission.OnGameEnded(true);
		Assert.False(mission.complete);
		mission.OnGameStarted(1, 3);
		stats[Stat.TOTAL_FLICKS] += 2;
		Assert.True(mission.complete);
	}

	[Fact]
	public void MissionSlotsSurviveTheirTextForm()
	{
		MissionControl missions = new MissionControl();
		missions.NewMission(0);
		missions.NewMission(2);
		missions.nextMission = 5;
		MissionControl parsed = MissionControl.Parse(missions.ToString());
		Assert.Equal(missions.ToString(), parsed.ToString());
		// The unused slot must parse back as null rather than as a mission.
		Assert.Null(parsed[1]);
		Assert.IsType<GameEventMission>(MissionControl.Parse("Missions;0;null;GameEventMission,5,Info0,-1,-1,False,1;null")[1]);
	}
}
