/// <summary>
/// How a disc is had. Coin is the default, so a disc row that only sets a cost is bought with coins.
/// </summary>
public enum FrisbeeUnlockType
{
	Coin,
	StartsUnlocked,
	BonusLevel
}
