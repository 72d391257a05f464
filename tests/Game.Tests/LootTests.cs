/*
 * Checks which loot table an in-game gift rolls and what each roll hands out. The first three
 * openings give a disc, then a level of a gift world, then star coins. Later gifts draw from the
 * table of the gift spawner tier, and a table with nothing left to give pays coins instead. Each
 * test changes stats and statuses on the shared PlayerData.instance and reads back what
 * LootData.GetLoot wrote there.
 */
using Xunit;

public class LootTests : GameTest
{
	[Fact]
	public void TheFirstGiftsGiveADiscAGiftLevelAndCoins()
	{
		PlayerData data = PlayerData.instance;
		Assert.Equal(LootTableID.FirstGift, UpgradeData.GetLootTableForIngameGift(0));
		Loot first = LootData.GetLoot(UpgradeData.GetLootTableForIngameGift(0));
		Assert.Equal(LootItemID.Frisbee, first.item);
		Assert.Equal(FrisbeeStatus.Unlocked, data.frisbeeStatus[first.frisbee]);

		// The test raises the opened count between rolls and expects each raise to move the gift
		// on to its next reward.
		data.stats[Stat.LootBoxesOpened]++;
		Loot second = LootData.GetLoot(UpgradeData.GetLootTableForIngameGift(0));
		Assert.Equal(LootItemID.Level, second.item);
		Assert.Equal(GameData.GetGiftWorlds()[0], second.world);
		Assert.Equal(0, second.level);
		Assert.Equal(LevelStatus.Unlocked, data.levelStatus[second.world, 0]);

		data.stats[Stat.LootBoxesOpened]++;
		Loot third = LootData.GetLoot(UpgradeData.GetLootTableForIngameGift(0));
		Assert.Equal(LootItemID.StarCoins, third.item);
		Assert.Equal(third.amount, data.stats[Stat.StarCoinBalance]);
	}

	[Fact]
	public void LaterGiftsRollTheTableOfTheGiftSpawnerTier()
	{
		PlayerData data = PlayerData.instance;
		// With three gifts already awarded, the first-gift sequence is past, so the spawner tier
		// picks the table.
		data.stats[Stat.GiftsAwarded] = 3;
		// The loop runs one tier past the maximum, so a tier above the top still has to yield
		// loot; at that last tier the table is GiftLevel3.
		for (int tier = 0; tier <= UpgradeData.GetMaxLevel(Stat.GiftSpawnerLevel) + 1; tier++)
		{
			data.stats[Stat.GiftSpawnerLevel] = tier;
			Assert.NotNull(LootData.GetLoot(UpgradeData.GetLootTableForIngameGift(0)));
		}
		Assert.Equal(LootTableID.GiftLevel3, UpgradeData.GetLootTableForIngameGift(0));
	}

	[Fact]
	public void AGiftWithNothingLeftToGiveFallsBackToCoins()
	{
		PlayerData data = PlayerData.instance;
		foreach (int world in GameData.GetGiftWorlds())
		{
			for (int level = 0; level < GameData.GetLevelCount(world); level++)
			{
				data.levelStatus[world, level] = LevelStatus.Unlocked;
			}
		}
		// Every level of every gift world is unlocked first, so the Sapling table has no level
		// left to give and pays 50 coins into the balance.
		Loot loot = LootData.GetLoot(LootTableID.Sapling);
		Assert.Equal(LootItemID.StarCoins, loot.item);
		Assert.Equal(50, loot.amount);
		Assert.Equal(50, data.stats[Stat.StarCoinBalance]);
	}
}
