using Xunit;

public class PurchaseTests : GameTest
{
	[Fact]
	public void ALevelIsBoughtOnceAndItsCostIsSpent()
	{
		PlayerData data = PlayerData.instance;
		Assert.True(data.BuyLevel(0, 1));
		Assert.Equal(LevelStatus.Unlocked, data.levelStatus[0, 1]);
		Assert.Equal(GameData.GetLevelUnlockCost(0, 1), data.stats[Stat.CoinsSpentOnLevelSkip]);
		Assert.Equal(-GameData.GetLevelUnlockCost(0, 1), data.stats[Stat.StarCoinBalance]);

		Assert.False(data.BuyLevel(0, 1));
		Assert.Contains("already unlocked", log);
		Assert.Equal(GameData.GetLevelUnlockCost(0, 1), data.stats[Stat.CoinsSpentOnLevelSkip]);
	}

	[Fact]
	public void AWorldIsUnlockedOnceButBonusAndGiftWorldsAreNotSold()
	{
		PlayerData data = PlayerData.instance;
		Assert.False(data.levelStatus.IsWorldUnlocked(1));
		Assert.True(data.UnlockWorld(1));
		Assert.True(data.levelStatus.IsWorldUnlocked(1));
		Assert.Equal(GameData.GetWorldUnlockCost(1), data.stats[Stat.CoinsSpentOnLevelSkip]);
		Assert.False(data.UnlockWorld(1));

		Assert.False(data.UnlockWorld(GameData.GetBonusWorlds()[0]));
		Assert.False(data.UnlockWorld(GameData.GetGiftWorlds()[0]));
		Assert.Equal(LevelStatus.Locked, data.levelStatus[GameData.GetGiftWorlds()[0], 0]);
	}

	[Fact]
	public void ADiscIsBoughtOnce()
	{
		PlayerData data = PlayerData.instance;
		Assert.True(data.BuyFrisbee(FrisbeeID.Frisbee001));
		Assert.Equal(FrisbeeStatus.Unlocked, data.frisbeeStatus[FrisbeeID.Frisbee001]);
		Assert.Equal(FrisbeeData.GetFrisbeeCostToUnlock(FrisbeeID.Frisbee001), data.stats[Stat.CoinsSpentOnLevelSkip]);
		Assert.False(data.BuyFrisbee(FrisbeeID.Frisbee001));
		Assert.False(data.BuyFrisbee(FrisbeeID.Frisbee024));
	}

	[Fact]
	public void AnUpgradeIsBoughtUpToItsMaximum()
	{
		PlayerData data = PlayerData.instance;
		int max = UpgradeData.GetMaxLevel(Stat.StarMagnetLevel);
		int spent = 0;
		for (int level = 1; level <= max; level++)
		{
			Assert.True(data.BuyUpgrade(Stat.StarMagnetLevel));
			spent += UpgradeData.GetPrice(Stat.StarMagnetLevel, level);
		}
		Assert.Equal(max, data.stats[Stat.StarMagnetLevel]);
		Assert.Equal(spent, data.stats[Stat.CoinsSpentOnUpgrades]);
		Assert.False(data.BuyUpgrade(Stat.StarMagnetLevel));
		Assert.Equal(max, data.stats[Stat.StarMagnetLevel]);
	}
}
