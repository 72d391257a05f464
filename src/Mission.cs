/*
 * Base contract for a mission held in a MissionControl slot: it is activated, receives game start
 * and end events while active, and reports completion through completeHandler.
 */
using System;

public abstract class Mission {
	public Action<Mission> completeHandler = null;
	public bool isDirty = false;

	public abstract int id { get; }
	public abstract int xp { get; }
	public abstract bool active { get; }
	public abstract bool complete { get; }
	public abstract string objectiveText { get; }
	public abstract string progressText { get; }

	public abstract void Deactivate();
	public abstract void Complete();

	public abstract void OnGameStarted(int world, int level);
	public abstract void OnGameEnded(bool levelComplete);
}
