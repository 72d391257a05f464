/// <summary>
/// Kinds of item a Loot carries; Loot.item holds one.
/// </summary>
public enum LootItemID
{
	StarCoins,
	Xp,
	Frisbee,
	Trophy,
	Upgrade,
	Level
}
