/*
 * Checks that the shared profile persists. Values changed on the instance are written by Save, and
 * after Clear the next instance reads them back. A save file with one altered byte loads as a
 * fresh profile and logs the failure.
 */
using System.IO;
using Xunit;

public class ProfileTests : GameTest
{
	[Fact]
	public void AProfileSurvivesSaveAndANewLoad()
	{
		PlayerData data = PlayerData.instance;
		Assert.Equal(FrisbeeID.Frisbee024, data.currentFrisbeeId);
		Assert.Equal(LevelStatus.Unlocked, data.levelStatus[0, 0]);
		Assert.Equal(LevelStatus.Locked, data.levelStatus[0, 1]);
		Assert.Equal(FrisbeeStatus.Unlocked, data.frisbeeStatus[FrisbeeID.Frisbee024]);
		Assert.Equal(FrisbeeStatus.Locked, data.frisbeeStatus[FrisbeeID.Frisbee001]);

		// Every kind of saved state is touched here, so the reload below checks each part of the
		// saved form and not only the stats.
		data.xp = 10;
		data.stats[Stat.TOTAL_FLICKS] = 7;
		data.missions.NewMission(0);
		data.levelStatus[0, 1] = LevelStatus.CompletedSilver;
		data.frisbeeStatus[FrisbeeID.Frisbee001] = FrisbeeStatus.Unlocked;
		data.trophyStatus[TrophyID.Trophy_2_3] = TrophyStatus.Unlocked;
		data.currentWorldIndex = 1;
		data.currentLevelIndex = 2;
		data.currentFrisbeeId = FrisbeeID.Frisbee001;
		// Any change marks the profile dirty, and Save clears the flag; the reloaded instance
		// starts clean as well.
		Assert.True(data.dirty);
		data.Save();
		Assert.False(data.dirty);

		PlayerData.Clear();
		PlayerData loaded = PlayerData.instance;
		Assert.NotSame(data, loaded);
		Assert.Equal(10, loaded.xp);
		Assert.Equal(4, loaded.rank);
		// The count was written under TOTAL_FLICKS and is expected back under Flicks, so both
		// names must read the same counter.
		Assert.Equal(7, loaded.stats[Stat.Flicks]);
		Assert.Equal(data.missions.ToString(), loaded.missions.ToString());
		Assert.Equal(0, loaded.missions[0].id);
		Assert.Equal(LevelStatus.CompletedSilver, loaded.levelStatus[0, 1]);
		Assert.Equal(FrisbeeStatus.Unlocked, loaded.frisbeeStatus[FrisbeeID.Frisbee001]);
		Assert.Equal(TrophyStatus.Unlocked, loaded.trophyStatus[TrophyID.Trophy_2_3]);
		Assert.Equal(1, loaded.currentWorldIndex);
		Assert.Equal(2, loaded.currentLevelIndex);
		Assert.Equal(FrisbeeID.Frisbee001, loaded.currentFrisbeeId);
		Assert.False(loaded.dirty);
	}

	[Fact]
	public void ADamagedSaveLoadsAsAFreshProfile()
	{
		PlayerData.instance.xp = 10;
		PlayerData.instance.Save();
		string path = System.IO.Path.Combine(dataPath, "playerdata");
		byte[] file = File.ReadAllBytes(path);
		// Flipping one bit of the seventh byte makes the whole file rejected rather than partly
		// kept, so xp falls back from 10 to 0.
		file[6] ^= 0x20;
		File.WriteAllBytes(path, file);

		PlayerData.Clear();
		Assert.Equal(0, PlayerData.instance.xp);
		Assert.Contains("Failed to load player data", log);
	}
}
