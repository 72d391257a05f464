/// <summary>
/// Every counter the player profile keeps. The first value is the crash counter. Where the game
/// writes a counter under one name and its missions, statistics and level end read it under
/// another, the second name is the same value. StarCoinBalance is not kept: Statistics gives it
/// from the coins collected less the coins spent.
/// </summary>
public enum Stat
{
	Total_Frisbee_Crashes,
	Total_Coins_Collected,
	Total_Star_Coins_Collected,
	Total_Gifts_Collected,
	Total_Bonus_Items_Collected,
	TOTAL_FLICKS,
	TOTAL_FRISBEE_FLIGHT_DISTANCE,
	TOTAL_FRISBEE_FLIGHT_DISTANCE_SPEEDZONES,
	TOTAL_FRISBEE_FLIGHT_TIME,
	TOTAL_LOCKED_PATHS,
	Rings,
	BombsDodged,
	Sawblades,
	MagnetsFlownThrough,
	FansFlownThrough,
	CrashIntoAnimals,
	CrashIntoSheep,
	CrashIntoPanda,
	CrashIntoOrangutang,
	StarCoinBalance,
	CoinsSpentOnLevelSkip,
	CoinsSpentOnUpgrades,
	InAppPurchases,
	InAppPurchasesValidated,
	LootBoxesOpened,
	XpBoostLevel,
	StarMagnetLevel,
	GiftSpawnerLevel,
	CoinSpawnerLevel,

	StarCoins = Total_Coins_Collected,
	StarCoinsCollectedIngame = Total_Star_Coins_Collected,
	GiftsCollectedIngame = Total_Gifts_Collected,
	Stars = Total_Bonus_Items_Collected,
	Flicks = TOTAL_FLICKS,
	MetersFlown = TOTAL_FRISBEE_FLIGHT_DISTANCE,
	MetersFlownSpeedzones = TOTAL_FRISBEE_FLIGHT_DISTANCE_SPEEDZONES,
	SecondsFlown = TOTAL_FRISBEE_FLIGHT_TIME,
	LockedFlightElementsFlownThrough = TOTAL_LOCKED_PATHS,
	GiftsAwarded = LootBoxesOpened
}
