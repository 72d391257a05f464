/// <summary>
/// StatMission is the default, so a template that sets no type is a stat mission.
/// </summary>
public enum MissionType
{
	StatMission,
	GameEventMission
}
