/*
 * Checks how mission slots draw from the mission list, how a completed mission pays xp, and how xp
 * sets rank. It uses the missions of PlayerData.instance and, for list order, a standalone
 * MissionControl. Rank changes raise rankChangedHandler and unlock bonus levels one by one.
 */
using Xunit;

public class MissionTests : GameTest
{
	[Fact]
	public void ACompletedMissionGivesXpAndItsSlotTakesTheNextMission()
	{
		PlayerData data = PlayerData.instance;
		for (int slot = 0; slot < MissionControl.SLOT_COUNT; slot++)
		{
			// Fresh slots take missions 0, 1 and 2 in slot order.
			data.missions.NewMission(slot);
		}
		Assert.Equal(new[] { 0, 1, 2 }, new[] { data.missions[0].id, data.missions[1].id, data.missions[2].id });
		GameController controller = GameController.instance;

		// Mission 2 asks for 3 flicks.
		data.stats[Stat.TOTAL_FLICKS] += 2;
		Assert.False(data.missions[2].complete);
		// The third flick completes mission 2 and adds its 1 xp.
		data.stats[Stat.TOTAL_FLICKS] += 1;
		Assert.True(data.missions[2].complete);
		Assert.Equal(1, data.xp);

		// A slot whose mission is still incomplete keeps it and logs a notice; slot 2's completed
		// mission is replaced by mission 3.
		data.missions.NewMission(1);
		Assert.Equal(1, data.missions[1].id);
		Assert.Contains("incomplete mission", log);
		data.missions.NewMission(2);
		Assert.Equal(3, data.missions[2].id);
	}

	[Fact]
	public void MissionsHeldByOtherSlotsAreSkippedPastTheEndOfTheList()
	{
		foreach (bool loop in new[] { true, false })
		{
			MissionControl missions = new MissionControl();
			missions.loopMissions = loop;
			// The last two missions are held while the first slot asks again.
			missions.nextMission = (uint) MissionControl.missionCount - 2;
			missions.NewMission(1);
			missions.NewMission(2);
			// Rewinding the pointer makes slot 0 meet both held missions. With looping it wraps to
			// the first mission of the list; without looping the slot stays empty.
			missions.nextMission = (uint) MissionControl.missionCount - 2;
			missions.NewMission(0);
			if (loop)
			{
				Assert.Equal(MissionData.missions[0].id, missions[0].id);
			}
			else
			{
				Assert.Null(missions[0]);
			}
		}
	}

	[Fact]
	public void RanksFollowTheXpTableAndARankUnlocksABonusLevel()
	{
		PlayerData data = PlayerData.instance;
		int bonusWorld = GameData.GetBonusWorlds()[0];
		int rankChanges = 0;
		data.rankChangedHandler += delegate { rankChanges++; };

		// Rank 2 at 5 xp and rank 3 at 6 xp, which unlocks only the first bonus level.
		data.xp = 5;
		Assert.Equal(2, data.rank);
		Assert.Equal(LevelStatus.Locked, data.levelStatus[bonusWorld, 0]);
		data.xp = 6;
		Assert.Equal(3, data.rank);
		Assert.Equal(LevelStatus.Unlocked, data.levelStatus[bonusWorld, 0]);
		Assert.Equal(LevelStatus.Locked, data.levelStatus[bonusWorld, 1]);
		// 1000 xp is capped at maxXp, giving maxRank and the last bonus level. rankChanges counts
		// one call for each of the three assignments.
		data.xp = 1000;
		Assert.Equal(PlayerData.maxXp, data.xp);
		Assert.Equal(PlayerData.maxRank, data.rank);
		Assert.Equal(LevelStatus.Unlocked, data.levelStatus[bonusWorld, GameData.GetLevelCount(bonusWorld) - 1]);
		Assert.Equal(3, rankChanges);
	}
}
