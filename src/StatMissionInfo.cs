/// <summary>
/// One row of MissionData.statMissionInfo: the counter a stat mission follows, its texts, and how
/// it counts (over all games, within one game, or until a crash) and compares with its goal.
/// </summary>
public struct StatMissionInfo
{
	public Stat stat;
	public StringID objectiveTextId;
	public StringID progressTextId;
	public bool singleGame;
	public bool noCrash;
	public bool completeIfEqual;
	public bool completeIfLess;
}
