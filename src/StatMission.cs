using System;
using UnityEngine;

/// <summary>
/// A mission that follows one counter of Statistics (MissionData.statMissionInfo). It counts what
/// the counter gains while it is active: over all games, within one game (singleGame) or since the
/// last crash (noCrash). It completes when the count reaches its goal, or, with completeIfEqual or
/// completeIfLess, when a game ends with the count equal to or below the goal.
/// </summary>
public class StatMission : Mission
{
	public const string HEADER = "StatMission";

	private Statistics _stats;

	private StatMissionInfoId _infoId;
	private int _id;
	private int _goal;
	private int _world;
	private int _level;
	
	private bool _complete;
	private int _count;

	private byte _xp;

	private int _lastValue;
	private int _currentWorld;
	private int _currentLevel;

	#region Constructors
	private StatMission()
	{
		_currentWorld = -1;
		_currentLevel = -1;
	}

	public StatMission(int id, StatMissionInfoId infoId, int goal, int world, int level, byte xp)
		: this()
	{
		_id = id;
		_infoId = infoId;
		_goal = goal;
		_world = world;
		_level = level;
		_xp = xp;
	}
	#endregion

	#region Properties
	StatMissionInfo info
	{
		get { return MissionData.statMissionInfo[(int)_infoId]; }
	}

	/// <summary>
	/// Missions that compare with their goal at the end of a game do not complete while counting.
	/// </summary>
	bool completesAtGameEnd
	{
		get { return info.completeIfEqual || info.completeIfLess; }
	}
	#endregion

	#region Serialization
	/// <summary>
	/// The field order here must match Parse.
	/// </summary>
	public override string ToString()
	{
		return string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}",
			HEADER,
			_id,
			_infoId,
			_goal,
			_world,
			_level,
			_complete,
			_xp,
			_count);
	}
	
	/// <summary>
	/// Reads the nine-field line written by ToString. A wrong field count or header logs an error
	/// and returns null. A malformed number, enum or bool throws instead.
	/// </summary>
	public static StatMission Parse(string str)
	{
		StatMission ret = new StatMission();
		string[] fields = str.Split(',');

		if(fields.Length != 9 || fields[0] != HEADER)
		{
			Debug.LogError("StatMission.Parse could not parse: " + str);
			return null;
		}

		int field = 1;

		ret._id = int.Parse(fields[field++]);
		ret._infoId = (StatMissionInfoId)Enum.Parse(typeof(StatMissionInfoId), fields[field++]);
		ret._goal = int.Parse(fields[field++]);
		ret._world = int.Parse(fields[field++]);
		ret._level = int.Parse(fields[field++]);
		ret._complete = bool.Parse(fields[field++]);
		ret._xp = byte.Parse(fields[field++]);
		ret._count = int.Parse(fields[field++]);

		return ret;
	}
	#endregion

	public void Activate(Statistics stats)
	{
		if(_stats == null)
		{
			_stats = stats;
			_lastValue = stats[info.stat];
			stats.AddStatChangedHandler(info.stat, OnStatChanged);
		}
		else
		{
			Debug.LogError("StatMission.Activate: Already active.");
		}
	}

	/// <summary>
	/// Counts the gain of the counter. A mission tied to a world or level counts only while a game
	/// of that world or level runs.
	/// </summary>
	void OnStatChanged(Stat stat, int newValue)
	{
		int gain = newValue - _lastValue;
		_lastValue = newValue;

		if(!_complete && gain > 0)
		{
			if((_world < 0 || _world == _currentWorld) && (_level < 0 || _level == _currentLevel))
			{
				_count += gain;
				isDirty = true;

				if(!completesAtGameEnd && _count >= _goal)
				{
					Complete();
				}
			}
		}
	}

	#region Mission implementation
	public override int id
	{
		get { return _id; }
	}

	public override int xp
	{
		get { return _xp; }
	}

	public override bool active
	{
		get { return _stats != null; }
	}

	public override bool complete
	{
		get { return _complete; }
	}

	public override string objectiveText
	{
		get
		{
			return string.Format(Strings.Get(info.objectiveTextId), _goal);
		}
	}

	/// <summary>
	/// Single-game missions show no progress, as their count starts again with each game.
	/// </summary>
	public override string progressText
	{
		get
		{
			if(complete)
				return Strings.Get(StringID.MISSION_DONE);
			else if(info.singleGame)
				return string.Empty;
			else
				return string.Format(Strings.Get(info.progressTextId), _count, _goal);
		}
	}

	public override void Deactivate()
	{
		if(active)
		{
			_stats.RemoveStatChangedHandler(info.stat, OnStatChanged);
			_stats = null;
		}

		_currentWorld = -1;
		_currentLevel = -1;
	}

	/// <summary>
	/// Marks the mission dirty and calls the handler only once, on the first completion while
	/// active. It always unhooks from the statistics.
	/// </summary>
	public override void Complete()
	{
		if(active && !complete)
		{
			isDirty = true;
			_complete = true;

			if(completeHandler != null)
				completeHandler(this);
		}
		
		Deactivate();
	}

	public override void OnGameStarted(int world, int level)
	{
		if(!_complete)
		{
			_currentLevel = level;
			_currentWorld = world;

			if(info.singleGame && _count != 0)
			{
				_count = 0;
				isDirty = true;
			}
		}
	}

	/// <summary>
	/// A game that ends without completing the level is a crash: a no-crash mission starts counting
	/// again. Missions that compare with their goal do so here.
	/// </summary>
	public override void OnGameEnded(bool levelComplete)
	{
		if(!_complete && _currentWorld >= 0)
		{
			StatMissionInfo statInfo = info;

			if(statInfo.completeIfEqual && _count == _goal && (levelComplete || !statInfo.noCrash))
			{
				Complete();
			}
			else if(statInfo.completeIfLess && _count < _goal && (levelComplete || !statInfo.noCrash))
			{
				Complete();
			}
			else if(statInfo.noCrash && !levelComplete && _count != 0)
			{
				_count = 0;
				isDirty = true;
			}
		}

		_currentLevel = -1;
		_currentWorld = -1;
	}
	#endregion
}
