using Xunit;

/// <summary>
/// The refusals of the purchases with coins (the purchases themselves run through their screens in
/// ShopTests): what is owned already, maxed, or not for sale is not sold again, and costs nothing.
/// </summary>
public class PurchaseTests : GameTest
{
	[Fact]
	public void WhatIsOwnedMaxedOrNotForSaleIsRefusedAndCostsNothing()
	{
		PlayerData data = PlayerData.instance;
		Assert.True(data.BuyLevel(0, 1));
		Assert.True(data.UnlockWorld(1));
		Assert.True(data.BuyFrisbee(FrisbeeID.Frisbee001));
		for (int level = 1; level <= UpgradeData.GetMaxLevel(Stat.StarMagnetLevel); level++)
		{
			Assert.True(data.BuyUpgrade(Stat.StarMagnetLevel));
		}
		int balance = data.stats[Stat.StarCoinBalance];

		Assert.False(data.BuyLevel(0, 1));
		Assert.Contains("already unlocked", log);
		Assert.False(data.UnlockWorld(1));
		Assert.False(data.UnlockWorld(GameData.GetBonusWorlds()[0]));
		Assert.False(data.UnlockWorld(GameData.GetGiftWorlds()[0]));
		Assert.Equal(LevelStatus.Locked, data.levelStatus[GameData.GetGiftWorlds()[0], 0]);
		Assert.False(data.BuyFrisbee(FrisbeeID.Frisbee001));
		Assert.False(data.BuyFrisbee(FrisbeeID.Frisbee024));
		Assert.False(data.BuyUpgrade(Stat.StarMagnetLevel));
		Assert.Equal(UpgradeData.GetMaxLevel(Stat.StarMagnetLevel), data.stats[Stat.StarMagnetLevel]);
		Assert.Equal(balance, data.stats[Stat.StarCoinBalance]);
	}
}
