/// <summary>
/// What LootData.GetLoot gave: the kind of item and the field that belongs to it.
/// </summary>
public class Loot
{
	public LootItemID item;
	public int amount;
	public FrisbeeID frisbee;
	public TrophyID trophy;
	public Stat stat;
	public int world;
	public int level;
}
