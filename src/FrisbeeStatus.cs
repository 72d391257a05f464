/// <summary>
/// Whether a disc is locked or unlocked; FrisbeeStatusIndex keeps one value for each disc.
/// </summary>
public enum FrisbeeStatus
{
	Locked,
	Unlocked
}
