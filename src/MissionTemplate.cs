/// <summary>
/// One row of MissionData.missions. A world or level of -1 means any; goal is unused by event
/// missions.
/// </summary>
public struct MissionTemplate
{
	public int id;
	public MissionType type;
	public int infoId;
	public int goal;
	public int world;
	public int level;
	public byte xp;
}
