/// <summary>
/// The loot tables LootData builds. The gift tables UpgradeData hands out are the same tables under
/// the names of their use: the gift spawner tiers are the mini mission tables, and the first three
/// gifts a player opens give a disc, a gift level and then a cluster of coins.
/// </summary>
public enum LootTableID
{
	MiniMission1,
	MiniMission2,
	MiniMission3,
	MiniMission4,
	Sapling,
	ClusterLimitedStarCoins,
	Frisbee,

	GiftLevel0 = MiniMission1,
	GiftLevel1 = MiniMission2,
	GiftLevel2 = MiniMission3,
	GiftLevel3 = MiniMission4,
	FirstGift = Frisbee,
	SecondGift = Sapling,
	ThirdGift = ClusterLimitedStarCoins
}
