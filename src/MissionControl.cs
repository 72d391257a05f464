/*
 * Keeps up to three current missions in slots, refills an empty or completed slot from MissionData
 * in list order, and saves and restores that state as one semicolon-separated string. nextMission
 * is the cursor into MissionData.missions that NewMission advances, wrapping to the start when
 * loopMissions is set. The control subscribes to each mission's completeHandler, so a completion
 * marks it dirty and reaches missionCompleteHandler. Parse only stores missions; ActivateAll must
 * run before StartGame and EndGame reach them, because both skip inactive missions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Seltalio.Plugins.Flurry;
using UnityEngine;

public class MissionControl : IEnumerable<Mission> {
	public const string HEADER = "Missions";
	public const int SLOT_COUNT = 3;

	public Action<Mission> missionCompleteHandler = null;
	public uint nextMission = 0;
	public bool loopMissions = true;

	private Mission[] _currentMissions = new Mission[SLOT_COUNT];
	private bool _isDirty = false;

	IEnumerator IEnumerable.GetEnumerator() {
		return _currentMissions.GetEnumerator();
	}

	public Mission this[int slot] {
		get { return _currentMissions[slot]; }
	}

	public IEnumerator<Mission> GetEnumerator () {
		return ((IEnumerable<Mission>)_currentMissions).GetEnumerator();
	}

	/// <summary>
	/// Matches by reference, not by id, and returns -1 when the mission is in no slot.
	/// </summary>
	public int SlotOf(Mission mission) {
		for (int i = 0; i < _currentMissions.Length; i++) {
			if (ReferenceEquals(mission, _currentMissions[i])) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Reading sets _isDirty to true once any held mission reports isDirty. Setting false also
	/// clears every mission's flag, so later reads stay clean until something changes again.
	/// </summary>
	public bool dirty {
		get {
			if (!_isDirty) {
				foreach (Mission mission in _currentMissions) {
					if (mission != null && mission.isDirty) {
						_isDirty = true;
						break;
					}
				}
			}
			return _isDirty;
		}
		set {
			if (value == false) {
				foreach (Mission mission in _currentMissions) {
					if (mission != null) {
						mission.isDirty = false;
					}
				}
			}
			_isDirty = value;
		}
	}

	public static int missionCount {
		get { return MissionData.missions.Length; }
	}

	/// <summary>
	/// Rejects an id already held by a slot, so no two slots share a mission, and rejects any id
	/// MissionData cannot find.
	/// </summary>
	private bool IsMissionAppropriate(int missionId) {
		foreach (Mission mission in _currentMissions) {
			if (mission != null && mission.id == missionId) {
				Debug.Log("IsMissionAppropriate: Mission with ID " + missionId + " already current.");
				return false;
			}
		}
		if (MissionData.FindMissionIndex(missionId) < 0) {
			Debug.Log("IsMissionAppropriate: Mission with ID " + missionId + " does not exist.");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Fills the slot with the next suitable template. A completed mission is cleared first; an
	/// incomplete one leaves the slot untouched. A template of an unhandled type leaves the slot
	/// empty without advancing nextMission.
	/// </summary>
	public void NewMission(int slot) {
		if (_currentMissions[slot] != null) {
			if (!_currentMissions[slot].complete) {
				Debug.LogError("Trying to get new mission for a slot with an incomplete mission, it must be completed first.");
				return;
			}
			_currentMissions[slot] = null;
			_isDirty = true;
		}
		if (loopMissions && nextMission >= missionCount) {
			nextMission = 0;
		}
		if (nextMission < missionCount) {
			// Skips IDs already held by other slots, wrapping past the end when looping; with
			// looping off, the slot stays empty when no mission is left.
			while (!IsMissionAppropriate(MissionData.missions[nextMission].id)) {
				if (++nextMission >= missionCount) {
					if (!loopMissions) {
						Debug.Log("NewMission: No more missions");
						return;
					}
					nextMission = 0;
				}
			}
			MissionTemplate template = MissionData.missions[nextMission];
			Mission mission = null;
			if (template.type == MissionType.StatMission) {
				mission = new StatMission(template.id, (StatMissionInfoId)template.infoId, template.goal, template.world, template.level, template.xp);
			}
			else if (template.type == MissionType.GameEventMission) {
				mission = new GameEventMission(template.id, (GameEventMissionInfoId)template.infoId, template.world, template.level, template.xp);
			}
			if (mission != null) {
				mission.completeHandler += OnMissionComplete;
				_currentMissions[slot] = mission;
				// Moves past the template just used, so the next call starts with the following
				// one.
				nextMission++;
				_isDirty = true;
			}
		}
		else {
			Debug.Log("NewMission: No more missions");
		}
	}

	/// <summary>
	/// Besides forwarding to missionCompleteHandler, logs a Flurry analytics event carrying the
	/// mission id.
	/// </summary>
	private void OnMissionComplete(Mission mission) {
		_isDirty = true;
		if (missionCompleteHandler != null) {
			missionCompleteHandler(mission);
		}
		Flurry.LogEventWithAParameter("Mission Completed", "Id", mission.id.ToString());
	}

	public void StartGame(int world, int level) {
		foreach (Mission mission in _currentMissions) {
			if (mission != null && mission.active) {
				mission.OnGameStarted(world, level);
			}
		}
	}

	public void EndGame(bool levelComplete) {
		foreach (Mission mission in _currentMissions) {
			if (mission != null && mission.active) {
				mission.OnGameEnded(levelComplete);
			}
		}
	}

	/// <summary>
	/// Joins the header, nextMission and one field per slot with semicolons, writing null for an
	/// empty slot. This is the five-field form Parse reads back.
	/// </summary>
	public override string ToString () {
		string[] data = new string[_currentMissions.Length + 2];
		int i = 0;
		data[i++] = HEADER;
		data[i++] = nextMission.ToString();
		foreach (Mission mission in _currentMissions) {
			data[i++] = mission == null ? "null" : mission.ToString();
		}
		return string.Join(";", data);
	}

	/// <summary>
	/// Throws ArgumentException unless there are exactly five fields and the first is the header;
	/// uint.Parse throws on a bad cursor. A slot field with an unknown prefix, or null, stays
	/// empty, and a mission repeating an id from an earlier slot is dropped. Restored missions are
	/// wired to the new control but not activated.
	/// </summary>
	public static MissionControl Parse(string str) {
		MissionControl missionControl = new MissionControl();
		string[] missionControlStrs = str.Split(';');
		if (missionControlStrs.Length != 5 || missionControlStrs[0] != HEADER) {
			throw new ArgumentException();
		}
		int i = 1;
		missionControl.nextMission = uint.Parse(missionControlStrs[i++]);
		for (int slot = 0; slot < SLOT_COUNT; slot++) {
			string missionStr = missionControlStrs[i++];
			Mission mission = null;
			if (missionStr.StartsWith("StatMission")) {
				mission = StatMission.Parse(missionStr);
			}
			else if (missionStr.StartsWith("GameEventMission")) {
				mission = GameEventMission.Parse(missionStr);
			}
			if (mission != null && missionControl.IsMissionAppropriate(mission.id)) {
				missionControl._currentMissions[slot] = mission;
				mission.completeHandler += missionControl.OnMissionComplete;
			}
		}
		return missionControl;
	}

	/// <summary>
	/// Activates only missions that are neither complete nor already active. Stat missions receive
	/// the statistics and event missions receive the event source.
	/// </summary>
	public void ActivateAll(Statistics stats, IGameEventSource missionEventSource) {
		foreach (Mission mission in _currentMissions) {
			if (mission != null && !mission.complete && !mission.active) {
				if (mission is StatMission) {
					((StatMission)mission).Activate(stats);
				}
				else if (mission is GameEventMission) {
					((GameEventMission)mission).Activate(missionEventSource);
				}
			}
		}
	}

	public void DeactivateAll() {
		foreach (Mission mission in _currentMissions) {
			if (mission != null) {
				mission.Deactivate();
			}
		}
	}
}
