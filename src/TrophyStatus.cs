/// <summary>
/// Two states a trophy can be in, Locked or Unlocked.
/// </summary>
public enum TrophyStatus
{
	/// <summary>
	/// As the first member it is 0, so an unset TrophyStatus is Locked.
	/// </summary>
	Locked,
	Unlocked
}
