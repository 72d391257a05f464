/*
 * Mission that completes when one game event fires, optionally only while a given world and level
 * is being played; a negative world or level means any. Activate subscribes OnEvent to the event
 * source, and OnGameStarted and OnGameEnded track which level is in play. Complete sets the flag,
 * marks the mission dirty, notifies completeHandler and unsubscribes through Deactivate. ToString
 * and Parse round-trip the state as seven comma-separated fields.
 */
using System;
using UnityEngine;

public class GameEventMission : Mission
{
	public const string HEADER = "GameEventMission";

	private IGameEventSource _eventSource;

	private GameEventMissionInfoId _infoId;
	private int _id;
	private int _world;
	private int _level;
	
	private bool _complete;

	private byte _xp;

	private int _currentWorld;
	private int _currentLevel;

	#region Constructors
	/// <summary>
	/// The current world and level start at -1, meaning no game is in progress, so a mission bound
	/// to a world or level can't complete outside a game.
	/// </summary>
	private GameEventMission()
	{
		_currentWorld = -1;
		_currentLevel = -1;
	}

	public GameEventMission(int id, GameEventMissionInfoId infoId, int world, int level, byte xp)
		: this()
	{
		_id = id;
		_infoId = infoId;
		_world = world;
		_level = level;
		_xp = xp;
	}
	#endregion

	#region Properties
	public int world
	{
		get { return _world; }
	}

	public int level
	{
		get { return _level; }
	}

	public GameEventId gameEventId
	{
		get { return MissionData.gameEventMissionInfo[(int)_infoId].gameEvent; }
	}
	#endregion

	#region Serialization
	public override string ToString()
	{
		return string.Format("{0},{1},{2},{3},{4},{5},{6}",
			HEADER,
			_id,
			_infoId,
			_world,
			_level,
			_complete,
			_xp);
	}
	
	public static GameEventMission Parse(string str)
	{
		GameEventMission ret = new GameEventMission();
		string[] fields = str.Split(',');

		// A wrong field count or header logs an error and returns null; malformed numbers,
		// booleans or enum names instead throw from the Parse calls.
		if(fields.Length != 7 || fields[0] != HEADER)
		{
			Debug.LogError("GameEventMission.Parse could not parse: " + str);
			return null;
		}

		int field = 1;

		ret._id = int.Parse(fields[field++]);
		// Reads the enum by name, which is how ToString writes it.
		ret._infoId = (GameEventMissionInfoId)Enum.Parse(typeof(GameEventMissionInfoId), fields[field++]);
		ret._world = int.Parse(fields[field++]);
		ret._level = int.Parse(fields[field++]);
		ret._complete = bool.Parse(fields[field++]);
		ret._xp = byte.Parse(fields[field++]);

		return ret;
	}
	#endregion

	public void Activate(IGameEventSource eventSource)
	{
		if(_eventSource == null)
		{
			_eventSource = eventSource;
			eventSource.AddGameEventHandler(gameEventId, OnEvent);
		}
		else
		{
			Debug.LogError("GameEventMission.Activate: Already active.");
		}
	}

	public void OnEvent(GameEventId eventId)
	{
		if(!_complete)
		{
			if(_world < 0 || _world == _currentWorld) 
			{
				if(_level < 0 || _level == _currentLevel)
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
		get { return _eventSource != null; }
	}

	public override bool complete
	{
		get { return _complete; }
	}

	public override string objectiveText
	{
		get
		{
			string objectiveTemplate = Strings.Get(MissionData.gameEventMissionInfo[(int)_infoId].objectiveTextId);
			string world = _world < 0 ? null : Strings.Get(GameData.GetWorldName(_world));

			// The level is shown 1-based, so _level 2 appears as 3; the world argument is null
			// when the mission accepts any world.
			return string.Format(objectiveTemplate, world, _level + 1);
		}
	}

	public override string progressText
	{
		get
		{
			if(complete)
				return Strings.Get(StringID.MISSION_DONE);
			else
				return string.Empty;
		}
	}

	public override void Deactivate()
	{
		if(active)
		{
			_eventSource.RemoveGameEventHandler(gameEventId, OnEvent);
			_eventSource = null;
		}

		_currentWorld = -1;
		_currentLevel = -1;
	}

	public override void Complete()
	{
		if(active && !complete)
		{
			isDirty = true;
			_complete = true;

			if(completeHandler != null)
				completeHandler(this);
		}
		
		// Runs even when the mission is already complete, so a completing mission always ends up
		// unsubscribed.
		Deactivate();
	}

	public override void OnGameStarted(int world, int level)
	{
		if(!_complete)
		{
			_currentLevel = level;
			_currentWorld = world;
		}
	}

	public override void OnGameEnded(bool levelComplete)
	{
		_currentLevel = -1;
		_currentWorld = -1;
	}
	#endregion
}
