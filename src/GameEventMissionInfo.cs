/// <summary>
/// One row of MissionData.gameEventMissionInfo: the event a mission waits for and its text.
/// </summary>
public struct GameEventMissionInfo
{
	public GameEventId gameEvent;
	public StringID objectiveTextId;
}
