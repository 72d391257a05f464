/// <summary>
/// Names the rows of MissionData.gameEventMissionInfo by position; saved missions store the name.
/// </summary>
public enum GameEventMissionInfoId
{
	Info0,
	Info1,
	Info2,
	Info3,
	Info4,
	Info5,
	Info6,
	Info7,
	Info8,
	Info9,
	Info10,
	Info11,
	Info12,
	Info13,
	Info14,
	Info15,
	Info16,
	Info17,
	Info18,
	Info19,
	Info20,
}
