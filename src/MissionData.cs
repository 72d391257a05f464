/// <summary>
/// Builds three lookup tables of mission definitions once and exposes them as static read-only
/// arrays, along with a lookup from a mission id to its array slot. The static constructor fills
/// missions with 100 templates, each holding an id, a type, an infoId, a goal, a world, a level and
/// an xp reward. It then fills statMissionInfo (42 entries) and gameEventMissionInfo (21 entries)
/// with the stat or event behind each kind of objective and the text ids that describe it. A
/// template's infoId is a bare number whose table depends on its type. Templates marked
/// GameEventMission carry infoIds in 0..20, which matches gameEventMissionInfo's length, and the
/// rest carry 0..41, which matches statMissionInfo's length. FindMissionIndex scans missions for an
/// id, and because every entry stores its own index as its id, it returns the id itself for 0..99
/// and -1 for anything else.
/// </summary>
public static class MissionData
{
	/// <summary>
	/// Stat-based objective descriptions. The length of 42 covers every infoId (0..41) used by
	/// templates that keep the default MissionType, so it cannot shrink without leaving some of
	/// those templates with no matching entry.
	/// </summary>
	public static readonly StatMissionInfo[] statMissionInfo;
	/// <summary>
	/// Event-based objective descriptions. The length of 21 covers every infoId (0..20) used by
	/// templates marked GameEventMission, including mission 6, whose infoId stays at 0.
	/// </summary>
	public static readonly GameEventMissionInfo[] gameEventMissionInfo;
	/// <summary>
	/// Holds all 100 mission templates, laid out so that missions[i].id == i. readonly stops the
	/// field from being reassigned but not its elements from being replaced, so replacing an
	/// element after startup changes it for every reader.
	/// </summary>
	public static readonly MissionTemplate[] missions;

	/// <summary>
	/// Runs once, before the first access to any static member of the class, so FindMissionIndex
	/// and other readers never see these arrays unassigned. None of the three blocks reads another
	/// table while filling its own, so the blocks are independent of each other's order.
	/// </summary>
	static MissionData()
	{
		// The size has to match the entries written below. Writing a slot at 100 or above would
		// throw IndexOutOfRangeException. A larger array would leave trailing slots at their
		// default, which FindMissionIndex would still scan.
		MissionData.missions = new MissionTemplate[100];

		// This entry relies on default values. Its id, infoId and type stay at their zero
		// defaults, so it is mission 0 and points at info entry 0 of whatever type the default
		// enum value is.
		// A world or level of -1 means the mission is not tied to a particular world or level.
		// Every mission uses this unless it explicitly sets a world or level.
		missions[0] = new MissionTemplate { goal = 10, world = -1, level = -1, xp = 1 };
		// From here on, each entry sets id equal to its own slot index. That equality is what
		// makes FindMissionIndex return the id unchanged. Because this template keeps the default
		// type, infoId 3 matches statMissionInfo entry 3, the cumulative collect-stars objective,
		// with a goal of 40.
		missions[1] = new MissionTemplate
		{
			id = 1,
			infoId = 3,
			goal = 40,
			world = -1,
			level = -1,
			xp = 1
		};
		// infoId 33 matches the cumulative flick objective, so this mission asks for 3 flicks in
		// total.
		missions[2] = new MissionTemplate
		{
			id = 2,
			infoId = 33,
			goal = 3,
			world = -1,
			level = -1,
			xp = 1
		};
		// Stat entry 12 is cumulative meters flown. Mission 76 reuses it later with a goal of 500
		// and 2 xp instead of 200 and 1.
		missions[3] = new MissionTemplate
		{
			id = 3,
			infoId = 12,
			goal = 200,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[4] = new MissionTemplate
		{
			id = 4,
			infoId = 18,
			goal = 3,
			world = -1,
			level = -1,
			xp = 1
		};
		// This is the first game-event template. It sets no goal, so goal keeps its default. Its
		// infoId 9 is the fly-through-windmill entry of gameEventMissionInfo, not statMissionInfo
		// entry 9.
		missions[5] = new MissionTemplate
		{
			id = 5,
			type = MissionType.GameEventMission,
			infoId = 9,
			world = -1,
			level = -1,
			xp = 2
		};
		// Sets neither infoId nor goal, so both keep their defaults. As a game-event template,
		// infoId 0 selects the plain get-silver event entry.
		missions[6] = new MissionTemplate
		{
			id = 6,
			type = MissionType.GameEventMission,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[7] = new MissionTemplate
		{
			id = 7,
			infoId = 15,
			goal = 30,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[8] = new MissionTemplate
		{
			id = 8,
			infoId = 36,
			goal = 2,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[9] = new MissionTemplate
		{
			id = 9,
			infoId = 30,
			goal = 6,
			world = -1,
			level = -1,
			xp = 1
		};
		// Missions 10, 21, 36, 51, 68, 77 and 87 all use stat entry 39, the single-game
		// exactly-X-stars objective with completeIfEqual. Their goals rise by 5 each time, from 10
		// to 40, and each is worth 3 xp.
		missions[10] = new MissionTemplate
		{
			id = 10,
			infoId = 39,
			goal = 10,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[11] = new MissionTemplate
		{
			id = 11,
			infoId = 1,
			goal = 10,
			world = -1,
			level = -1,
			xp = 1
		};
		// Missions 12 and 13 share infoId 4 but refer to different tables. Mission 12 is a
		// game-event template, so its 4 is the get-gold event. Mission 13 keeps the default type,
		// so its 4 is the collect-stars-in-one-game stat entry.
		missions[12] = new MissionTemplate
		{
			id = 12,
			type = MissionType.GameEventMission,
			infoId = 4,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[13] = new MissionTemplate
		{
			id = 13,
			infoId = 4,
			goal = 30,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[14] = new MissionTemplate
		{
			id = 14,
			type = MissionType.GameEventMission,
			infoId = 15,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[15] = new MissionTemplate
		{
			id = 15,
			type = MissionType.GameEventMission,
			infoId = 17,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[16] = new MissionTemplate
		{
			id = 16,
			infoId = 24,
			goal = 8,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[17] = new MissionTemplate
		{
			id = 17,
			type = MissionType.GameEventMission,
			infoId = 14,
			world = -1,
			level = -1,
			xp = 2
		};
		// Stat entry 9 is cumulative star coins. The same infoId comes back in missions 75 and 96
		// with goals 75 and 125 and xp 2 and 3.
		missions[18] = new MissionTemplate
		{
			id = 18,
			infoId = 9,
			goal = 15,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[19] = new MissionTemplate
		{
			id = 19,
			infoId = 34,
			goal = 5,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[20] = new MissionTemplate
		{
			id = 20,
			infoId = 13,
			goal = 70,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[21] = new MissionTemplate
		{
			id = 21,
			infoId = 39,
			goal = 15,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[22] = new MissionTemplate
		{
			id = 22,
			infoId = 21,
			goal = 5,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[23] = new MissionTemplate
		{
			id = 23,
			infoId = 2,
			goal = 30,
			world = -1,
			level = -1,
			xp = 1
		};
		// A goal of 1 on stat entry 6 (cumulative presents) makes this the smallest count target
		// among the stat templates.
		missions[24] = new MissionTemplate
		{
			id = 24,
			infoId = 6,
			goal = 1,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[25] = new MissionTemplate
		{
			id = 25,
			infoId = 19,
			goal = 2,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[26] = new MissionTemplate
		{
			id = 26,
			infoId = 16,
			goal = 18,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[27] = new MissionTemplate
		{
			id = 27,
			infoId = 5,
			goal = 90,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[28] = new MissionTemplate
		{
			id = 28,
			infoId = 22,
			goal = 2,
			world = -1,
			level = -1,
			xp = 1
		};
		// Game-event entry 8 is the bonus-level completion event. Like every event template, it
		// leaves goal at its default and relies only on the event firing.
		missions[29] = new MissionTemplate
		{
			id = 29,
			type = MissionType.GameEventMission,
			infoId = 8,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[30] = new MissionTemplate
		{
			id = 30,
			infoId = 27,
			goal = 3,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[31] = new MissionTemplate
		{
			id = 31,
			type = MissionType.GameEventMission,
			infoId = 11,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[32] = new MissionTemplate
		{
			id = 32,
			infoId = 20,
			goal = 6,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[33] = new MissionTemplate
		{
			id = 33,
			infoId = 37,
			goal = 2,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[34] = new MissionTemplate
		{
			id = 34,
			infoId = 25,
			goal = 2,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[35] = new MissionTemplate
		{
			id = 35,
			infoId = 32,
			goal = 8,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[36] = new MissionTemplate
		{
			id = 36,
			infoId = 39,
			goal = 20,
			world = -1,
			level = -1,
			xp = 3
		};
		// No infoId is set, so it stays 0. With the default type, that selects the cumulative
		// rings entry, and the goal of 50 applies to that stat. Mission 74 uses the same implicit
		// 0 with a goal of 80.
		missions[37] = new MissionTemplate
		{
			id = 37,
			goal = 50,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[38] = new MissionTemplate
		{
			id = 38,
			infoId = 17,
			goal = 60,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[39] = new MissionTemplate
		{
			id = 39,
			infoId = 8,
			goal = 2,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[40] = new MissionTemplate
		{
			id = 40,
			type = MissionType.GameEventMission,
			infoId = 19,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[41] = new MissionTemplate
		{
			id = 41,
			type = MissionType.GameEventMission,
			infoId = 13,
			world = -1,
			level = -1,
			xp = 2
		};
		// Stat entry 40 is the single-game, no-crash ring entry and the only one with
		// completeIfLess. The goal of 1 is paired with that flag, and how the two are compared is
		// decided by the code that evaluates stat entries.
		missions[42] = new MissionTemplate
		{
			id = 42,
			infoId = 40,
			goal = 1,
			world = -1,
			level = -1,
			xp = 2
		};
		// Game-event entry 3 carries the get-silver text for any world at a specific level. That
		// is why world stays -1 while level is fixed at 9.
		missions[43] = new MissionTemplate
		{
			id = 43,
			type = MissionType.GameEventMission,
			infoId = 3,
			world = -1,
			level = 9,
			xp = 2
		};
		// Missions 44, 66 and 88 reuse stat entry 14 (meters flown without crashing) with goals
		// 210, 360 and 480 and xp 1, 2 and 3. Several other infoIds follow the same pattern of
		// returning later with a higher goal and more xp.
		missions[44] = new MissionTemplate
		{
			id = 44,
			infoId = 14,
			goal = 210,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[45] = new MissionTemplate
		{
			id = 45,
			infoId = 10,
			goal = 4,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[46] = new MissionTemplate
		{
			id = 46,
			infoId = 23,
			goal = 6,
			world = -1,
			level = -1,
			xp = 1
		};
		missions[47] = new MissionTemplate
		{
			id = 47,
			infoId = 35,
			goal = 3,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[48] = new MissionTemplate
		{
			id = 48,
			infoId = 4,
			goal = 40,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[49] = new MissionTemplate
		{
			id = 49,
			infoId = 28,
			goal = 3,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[50] = new MissionTemplate
		{
			id = 50,
			infoId = 1,
			goal = 15,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[51] = new MissionTemplate
		{
			id = 51,
			infoId = 39,
			goal = 25,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[52] = new MissionTemplate
		{
			id = 52,
			type = MissionType.GameEventMission,
			infoId = 12,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[53] = new MissionTemplate
		{
			id = 53,
			infoId = 34,
			goal = 10,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[54] = new MissionTemplate
		{
			id = 54,
			infoId = 13,
			goal = 90,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[55] = new MissionTemplate
		{
			id = 55,
			infoId = 15,
			goal = 150,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[56] = new MissionTemplate
		{
			id = 56,
			infoId = 18,
			goal = 8,
			world = -1,
			level = -1,
			xp = 1
		};
		// Game-event entry 18 is crashing into the goal ring with all stars in the level. This is
		// one of the 3-xp event templates.
		missions[57] = new MissionTemplate
		{
			id = 57,
			type = MissionType.GameEventMission,
			infoId = 18,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[58] = new MissionTemplate
		{
			id = 58,
			infoId = 26,
			goal = 18,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[59] = new MissionTemplate
		{
			id = 59,
			infoId = 11,
			goal = 45,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[60] = new MissionTemplate
		{
			id = 60,
			infoId = 21,
			goal = 15,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[61] = new MissionTemplate
		{
			id = 61,
			infoId = 29,
			goal = 9,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[62] = new MissionTemplate
		{
			id = 62,
			type = MissionType.GameEventMission,
			infoId = 10,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[63] = new MissionTemplate
		{
			id = 63,
			infoId = 31,
			goal = 3,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[64] = new MissionTemplate
		{
			id = 64,
			infoId = 38,
			goal = 2,
			world = -1,
			level = -1,
			xp = 3
		};
		// Same shape as mission 43 but for gold. Entry 7 names any world with a specific level,
		// which matches world -1 and level 9.
		missions[65] = new MissionTemplate
		{
			id = 65,
			type = MissionType.GameEventMission,
			infoId = 7,
			world = -1,
			level = 9,
			xp = 3
		};
		missions[66] = new MissionTemplate
		{
			id = 66,
			infoId = 14,
			goal = 360,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[67] = new MissionTemplate
		{
			id = 67,
			infoId = 3,
			goal = 150,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[68] = new MissionTemplate
		{
			id = 68,
			infoId = 39,
			goal = 30,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[69] = new MissionTemplate
		{
			id = 69,
			infoId = 17,
			goal = 90,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[70] = new MissionTemplate
		{
			id = 70,
			infoId = 20,
			goal = 10,
			world = -1,
			level = -1,
			xp = 2
		};
		// Game-event entry 16 is the tap-and-tilt objective for a specific world and level. Only
		// level is set here, so world keeps its zero default rather than -1, tying this mission to
		// world 0 and level 7.
		missions[71] = new MissionTemplate
		{
			id = 71,
			type = MissionType.GameEventMission,
			infoId = 16,
			level = 7,
			xp = 3
		};
		missions[72] = new MissionTemplate
		{
			id = 72,
			infoId = 23,
			goal = 10,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[73] = new MissionTemplate
		{
			id = 73,
			infoId = 24,
			goal = 24,
			world = -1,
			level = -1,
			xp = 2
		};
		// Like mission 37, infoId is left at 0, so the goal of 80 counts toward the cumulative
		// rings stat.
		missions[74] = new MissionTemplate
		{
			id = 74,
			goal = 80,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[75] = new MissionTemplate
		{
			id = 75,
			infoId = 9,
			goal = 75,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[76] = new MissionTemplate
		{
			id = 76,
			infoId = 12,
			goal = 500,
			world = -1,
			level = -1,
			xp = 2
		};
		missions[77] = new MissionTemplate
		{
			id = 77,
			infoId = 39,
			goal = 35,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[78] = new MissionTemplate
		{
			id = 78,
			infoId = 28,
			goal = 4,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[79] = new MissionTemplate
		{
			id = 79,
			type = MissionType.GameEventMission,
			infoId = 20,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[80] = new MissionTemplate
		{
			id = 80,
			infoId = 17,
			goal = 170,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[81] = new MissionTemplate
		{
			id = 81,
			infoId = 8,
			goal = 3,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[82] = new MissionTemplate
		{
			id = 82,
			infoId = 5,
			goal = 210,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[83] = new MissionTemplate
		{
			id = 83,
			infoId = 23,
			goal = 18,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[84] = new MissionTemplate
		{
			id = 84,
			infoId = 25,
			goal = 6,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[85] = new MissionTemplate
		{
			id = 85,
			infoId = 1,
			goal = 20,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[86] = new MissionTemplate
		{
			id = 86,
			infoId = 18,
			goal = 16,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[87] = new MissionTemplate
		{
			id = 87,
			infoId = 39,
			goal = 40,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[88] = new MissionTemplate
		{
			id = 88,
			infoId = 14,
			goal = 480,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[89] = new MissionTemplate
		{
			id = 89,
			infoId = 11,
			goal = 60,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[90] = new MissionTemplate
		{
			id = 90,
			infoId = 4,
			goal = 50,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[91] = new MissionTemplate
		{
			id = 91,
			infoId = 31,
			goal = 6,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[92] = new MissionTemplate
		{
			id = 92,
			infoId = 22,
			goal = 4,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[93] = new MissionTemplate
		{
			id = 93,
			infoId = 16,
			goal = 40,
			world = -1,
			level = -1,
			xp = 3
		};
		// This is the only template that explicitly sets a world other than -1. Entry 6 is the
		// get-gold text for a specific world and level, and world 5 and level 8 supply those
		// values.
		missions[94] = new MissionTemplate
		{
			id = 94,
			type = MissionType.GameEventMission,
			infoId = 6,
			world = 5,
			level = 8,
			xp = 3
		};
		missions[95] = new MissionTemplate
		{
			id = 95,
			infoId = 2,
			goal = 70,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[96] = new MissionTemplate
		{
			id = 96,
			infoId = 9,
			goal = 125,
			world = -1,
			level = -1,
			xp = 3
		};
		// Stat entry 41, seconds flown in one game, is the last slot of statMissionInfo. Since 41
		// is the highest infoId used, statMissionInfo must keep at least 42 entries for this
		// template to have a match.
		missions[97] = new MissionTemplate
		{
			id = 97,
			infoId = 41,
			goal = 60,
			world = -1,
			level = -1,
			xp = 3
		};
		missions[98] = new MissionTemplate
		{
			id = 98,
			infoId = 26,
			goal = 30,
			world = -1,
			level = -1,
			xp = 3
		};
		// This is the last slot of the 100-element array. Adding a mission means raising the size
		// at the allocation above and giving the new entry an id equal to its index.
		missions[99] = new MissionTemplate
		{
			id = 99,
			infoId = 34,
			goal = 15,
			world = -1,
			level = -1,
			xp = 3
		};

		// Most entries come in threes per stat, covering eleven stats in slots 0..32. Each triple
		// has a cumulative objective with a progress text, then a single-game objective with
		// singleGame set and no progress text, then a no-crash objective with noCrash set that
		// reuses the cumulative progress text.
		MissionData.statMissionInfo = new StatMissionInfo[42];
		
		// Setting fields on default(StatMissionInfo) only works if StatMissionInfo is a value
		// type, since a class default would be null. So each array assignment stores a copy, and
		// the same local can be refilled for the next entry.
		var statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Rings;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_RINGS_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_THROUGH_RINGS_PROGRESS;
		statMissionInfo[0] = statInfo;

		// Resetting to default before each entry clears the flags and text ids left by the
		// previous one. Without the reset, entry 1 would keep entry 0's progressTextId and entry 3
		// would inherit noCrash from entry 2.
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Rings;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_RINGS_IN_ONE_GAME_OBJECTIVE;
		// Single-game variants set no progressTextId, so it stays at the default StringID value.
		statInfo.singleGame = true;
		statMissionInfo[1] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Rings;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_RINGS_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_THROUGH_RINGS_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[2] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Stars;
		statInfo.objectiveTextId = StringID.MISSION_COLLECT_STARS_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_COLLECT_STARS_PROGRESS;
		statMissionInfo[3] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Stars;
		statInfo.objectiveTextId = StringID.MISSION_COLLECT_STARS_IN_ONE_GAME_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[4] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Stars;
		statInfo.objectiveTextId = StringID.MISSION_COLLECT_STARS_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_COLLECT_STARS_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[5] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.GiftsCollectedIngame;
		statInfo.objectiveTextId = StringID.MISSION_COLLECT_PRESENTS_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_COLLECT_PRESENTS_PROGRESS;
		statMissionInfo[6] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.GiftsCollectedIngame;
		statInfo.objectiveTextId = StringID.MISSION_COLLECT_PRESENTS_IN_ONE_GAME_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[7] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.GiftsCollectedIngame;
		statInfo.objectiveTextId = StringID.MISSION_COLLECT_PRESENTS_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_COLLECT_PRESENTS_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[8] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.StarCoinsCollectedIngame;
		statInfo.objectiveTextId = StringID.MISSION_COLLECT_STARCOINS_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_COLLECT_STARCOINS_PROGRESS;
		statMissionInfo[9] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.StarCoinsCollectedIngame;
		statInfo.objectiveTextId = StringID.MISSION_COLLECT_STARCOINS_IN_ONE_GAME_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[10] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.StarCoinsCollectedIngame;
		statInfo.objectiveTextId = StringID.MISSION_COLLECT_STARCOINS_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_COLLECT_STARCOINS_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[11] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.MetersFlown;
		statInfo.objectiveTextId = StringID.MISSION_FLY_METERS_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_METERS_PROGRESS;
		statMissionInfo[12] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.MetersFlown;
		statInfo.objectiveTextId = StringID.MISSION_FLY_METERS_IN_ONE_GAME_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[13] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.MetersFlown;
		statInfo.objectiveTextId = StringID.MISSION_FLY_METERS_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_METERS_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[14] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.MetersFlownSpeedzones;
		statInfo.objectiveTextId = StringID.MISSION_FLY_METERS_ON_SPEEDZONE_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_METERS_ON_SPEEDZONE_PROGRESS;
		statMissionInfo[15] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.MetersFlownSpeedzones;
		statInfo.objectiveTextId = StringID.MISSION_FLY_METERS_ON_SPEEDZONE_IN_ONE_GAME_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[16] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.MetersFlownSpeedzones;
		statInfo.objectiveTextId = StringID.MISSION_FLY_METERS_ON_SPEEDZONE_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_METERS_ON_SPEEDZONE_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[17] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.LockedFlightElementsFlownThrough;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_TUBES_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_THROUGH_TUBES_PROGRESS;
		statMissionInfo[18] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.LockedFlightElementsFlownThrough;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_TUBES_IN_ONE_GAME_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[19] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.LockedFlightElementsFlownThrough;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_TUBES_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_THROUGH_TUBES_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[20] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.BombsDodged;
		statInfo.objectiveTextId = StringID.MISSION_DODGE_BOMBS_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_DODGE_BOMBS_PROGRESS;
		statMissionInfo[21] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.BombsDodged;
		statInfo.objectiveTextId = StringID.MISSION_DODGE_BOMBS_IN_ONE_GAME_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[22] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.BombsDodged;
		statInfo.objectiveTextId = StringID.MISSION_DODGE_BOMBS_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_DODGE_BOMBS_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[23] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Sawblades;
		statInfo.objectiveTextId = StringID.MISSION_DODGE_SAWBLADES_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_DODGE_SAWBLADES_PROGRESS;
		statMissionInfo[24] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Sawblades;
		statInfo.objectiveTextId = StringID.MISSION_DODGE_SAWBLADES_IN_ONE_GAME_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[25] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Sawblades;
		statInfo.objectiveTextId = StringID.MISSION_DODGE_SAWBLADES_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_DODGE_SAWBLADES_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[26] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.MagnetsFlownThrough;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_MAGNETFIELDS_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_THROUGH_MAGNETFIELDS_PROGRESS;
		statMissionInfo[27] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.MagnetsFlownThrough;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_MAGNETFIELDS_IN_ONE_GAME_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[28] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.MagnetsFlownThrough;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_MAGNETFIELDS_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_THROUGH_MAGNETFIELDS_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[29] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.FansFlownThrough;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_TURBULENCE_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_THROUGH_TURBULENCE_PROGRESS;
		statMissionInfo[30] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.FansFlownThrough;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_TURBULENCE_IN_ONE_GAME_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[31] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.FansFlownThrough;
		statInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_TURBULENCE_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLY_THROUGH_TURBULENCE_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[32] = statInfo;
		
		// Flicks has only two variants, cumulative (33) and no-crash (34), so from here on the
		// indices no longer follow the three-per-stat pattern. Missions 19, 53 and 99 use 34, with
		// goals 5, 10 and 15.
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Flicks;
		statInfo.objectiveTextId = StringID.MISSION_FLICK_FRISBEE_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLICK_FRISBEE_PROGRESS;
		statMissionInfo[33] = statInfo;
		
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Flicks;
		statInfo.objectiveTextId = StringID.MISSION_FLICK_FRISBEE_NO_CRASH_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_FLICK_FRISBEE_PROGRESS;
		statInfo.noCrash = true;
		statMissionInfo[34] = statInfo;
		
		// Entries 35 to 38 each cover a single crash stat with just a cumulative objective and
		// progress text. Missions 47, 8, 33 and 64 use 35, 36, 37 and 38 respectively.
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.CrashIntoAnimals;
		statInfo.objectiveTextId = StringID.MISSION_CRASH_ANIMALS_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_CRASH_ANIMALS_PROGRESS;
		statMissionInfo[35] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.CrashIntoSheep;
		statInfo.objectiveTextId = StringID.MISSION_CRASH_SHEEP_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_CRASH_SHEEP_PROGRESS;
		statMissionInfo[36] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.CrashIntoPanda;
		statInfo.objectiveTextId = StringID.MISSION_CRASH_PANDA_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_CRASH_PANDA_PROGRESS;
		statMissionInfo[37] = statInfo;

		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.CrashIntoOrangutang;
		statInfo.objectiveTextId = StringID.MISSION_CRASH_ORANGUTANG_OBJECTIVE;
		statInfo.progressTextId = StringID.MISSION_CRASH_ORANGUTANG_PROGRESS;
		statMissionInfo[38] = statInfo;
		
		// This is the only entry with completeIfEqual, combined here with singleGame. The exact
		// target comes from each template's goal, which for the missions using it runs from 10 to
		// 40.
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Stars;
		statInfo.objectiveTextId = StringID.MISSION_COLLECT_EXACTLY_X_STARS_OBJECTIVE;
		statInfo.singleGame = true;
		statInfo.completeIfEqual = true;
		statMissionInfo[39] = statInfo;
		
		// The only entry with completeIfLess, and the only one that sets three flags at once:
		// singleGame, completeIfLess and noCrash.
		statInfo = default(StatMissionInfo);
		statInfo.stat = Stat.Rings;
		statInfo.objectiveTextId = StringID.MISSION_COMPLETE_WITHOUT_FLY_THROUGH_RINGS_OBJECTIVE;
		statInfo.singleGame = true;
		statInfo.completeIfLess = true;
		statInfo.noCrash = true;
		statMissionInfo[40] = statInfo;
		
		statInfo = default(StatMissionInfo);
		// SecondsFlown appears only in this entry, as a single-game objective without progress
		// text. Mission 97 pairs it with a goal of 60.
		statInfo.stat = Stat.SecondsFlown;
		statInfo.objectiveTextId = StringID.MISSION_FLY_FOR_MORE_THAN_X_SECONDS_OBJECTIVE;
		statInfo.singleGame = true;
		statMissionInfo[41] = statInfo;
		
		// Event entries carry only an event id and one objective text, with no progress text or
		// flags. Several entries share an event and differ only in wording. For example, entries 0
		// to 3 all use GET_SILVER for the plain, specific-world, specific-world-and-level and
		// any-world-specific-level texts, and the template's world and level supply the specifics.
		MissionData.gameEventMissionInfo = new GameEventMissionInfo[21];
		
		// Follows the same reset-then-fill pattern as statInfo. GameEventMissionInfo must likewise
		// be a value type for field writes on default(...) to succeed.
		var eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.GET_SILVER;
		eventInfo.objectiveTextId = StringID.MISSION_GET_SILVER_OBJECTIVE;
		gameEventMissionInfo[0] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.GET_SILVER;
		eventInfo.objectiveTextId = StringID.MISSION_GET_SILVER_SPECIFIC_WORLD_OBJECTIVE;
		gameEventMissionInfo[1] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.GET_SILVER;
		eventInfo.objectiveTextId = StringID.MISSION_GET_SILVER_SPECIFIC_WORLD_AND_LEVEL_OBJECTIVE;
		gameEventMissionInfo[2] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.GET_SILVER;
		eventInfo.objectiveTextId = StringID.MISSION_GET_SILVER_ANY_WORLD_SPECIFIC_LEVEL_OBJECTIVE;
		gameEventMissionInfo[3] = eventInfo;

		// Entries 4 to 7 mirror entries 0 to 3 for GET_GOLD in the same order of wordings. That is
		// why missions 12, 94 and 65 use 4, 6 and 7.
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.GET_GOLD;
		eventInfo.objectiveTextId = StringID.MISSION_GET_GOLD_OBJECTIVE;
		gameEventMissionInfo[4] = eventInfo;

		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.GET_GOLD;
		eventInfo.objectiveTextId = StringID.MISSION_GET_GOLD_SPECIFIC_WORLD_OBJECTIVE;
		gameEventMissionInfo[5] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.GET_GOLD;
		eventInfo.objectiveTextId = StringID.MISSION_GET_GOLD_SPECIFIC_WORLD_AND_LEVEL_OBJECTIVE;
		gameEventMissionInfo[6] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.GET_GOLD;
		eventInfo.objectiveTextId = StringID.MISSION_GET_GOLD_ANY_WORLD_SPECIFIC_LEVEL_OBJECTIVE;
		gameEventMissionInfo[7] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.COMPLETE_BONUS_LEVEL;
		eventInfo.objectiveTextId = StringID.MISSION_COMPLETE_BONUS_LEVEL_OBJECTIVE;
		gameEventMissionInfo[8] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.FLY_THROUGH_WINDMILL;
		eventInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_WINDMILL_OBJECTIVE;
		gameEventMissionInfo[9] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.FLY_THROUGH_TREASUREROOM;
		eventInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_TREASUREROOM_OBJECTIVE;
		gameEventMissionInfo[10] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.FLY_THROUGH_CRYSTALCAVE;
		eventInfo.objectiveTextId = StringID.MISSION_FLY_THROUGH_CRYSTALCAVE_OBJECTIVE;
		gameEventMissionInfo[11] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.FLY_UNDER_WATERFALL;
		eventInfo.objectiveTextId = StringID.MISSION_FLY_UNDER_WATERFALL_OBJECTIVE;
		gameEventMissionInfo[12] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.FLY_ON_GREATWALL;
		eventInfo.objectiveTextId = StringID.MISSION_FLY_ON_GREATWALL_OBJECTIVE;
		gameEventMissionInfo[13] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.FLY_BY_LIGHTHOUSE;
		eventInfo.objectiveTextId = StringID.MISSION_FLY_BY_LIGHTHOUSE_OBJECTIVE;
		gameEventMissionInfo[14] = eventInfo;
		
		// Entries 15 and 16 share the tap-and-tilt event. Mission 14 uses the general wording, and
		// mission 71 uses the world-and-level wording.
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.COMPLETE_LEVEL_WITH_TAP_AND_TILT_CONTROLS;
		eventInfo.objectiveTextId = StringID.MISSION_CONTROLS_TAP_AND_TILT_OBJECTIVE;
		gameEventMissionInfo[15] = eventInfo;

		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.COMPLETE_LEVEL_WITH_TAP_AND_TILT_CONTROLS;
		eventInfo.objectiveTextId = StringID.MISSION_CONTROLS_TAP_AND_TILT_SPECIFIC_WORLD_AND_LEVEL_OBJECTIVE;
		gameEventMissionInfo[16] = eventInfo;
		
		// Entries 17 to 20 are crash events, used by missions 15, 57, 40 and 79 in that order.
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.CRASH_INTO_GOALRING;
		eventInfo.objectiveTextId = StringID.MISSION_CRASH_GOALRING_OBJECTIVE;
		gameEventMissionInfo[17] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.CRASH_INTO_GOALRING_WITH_ALL_STARS_IN_LEVEL;
		eventInfo.objectiveTextId = StringID.MISSION_CRASH_GOALRING_WITH_GOLD_OBJECTIVE;
		gameEventMissionInfo[18] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.CRASH_IN_5_SECS;
		eventInfo.objectiveTextId = StringID.MISSION_CRASH_IN_LESS_THAN_5_SECONDS_OBJECTIVE;
		gameEventMissionInfo[19] = eventInfo;
		
		eventInfo = default(GameEventMissionInfo);
		eventInfo.gameEvent = GameEventId.CRASH_IN_2_SECS;
		eventInfo.objectiveTextId = StringID.MISSION_CRASH_IN_LESS_THAN_2_SECONDS_OBJECTIVE;
		gameEventMissionInfo[20] = eventInfo;
	}

	/// <summary>
	/// A linear search that returns the first slot whose id equals the argument, or -1 if none
	/// does. Because each slot holds its own index as its id, FindMissionIndex(57) returns 57 and
	/// FindMissionIndex(0) returns 0 through mission 0's default id. Calls with 100 or -3 scan all
	/// 100 slots and return -1.
	/// </summary>
	public static int FindMissionIndex(int id)
	{
		// Bounding the loop by Length instead of a fixed count keeps the search correct if the
		// array size changes.
		for (int i = 0; i < MissionData.missions.Length; i++)
		{
			if (MissionData.missions[i].id == id)
			{
				// Returning on the first match means that if two entries ever shared an id, the
				// lower slot would win.
				return i;
			}
		}
		// -1 means the id was not found. Callers must check for it before indexing missions,
		// because missions[-1] throws IndexOutOfRangeException.
		return -1;
	}
}
