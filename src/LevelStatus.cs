/// <summary>
/// The order is the ranking: a later value is a better result, and SetLevelStatusIfBetter keeps the
/// highest.
/// </summary>
public enum LevelStatus
{
	Locked,
	Unlocked,
	CompletedTrophy,
	CompletedBronze,
	CompletedSilver,
	CompletedGold
}
