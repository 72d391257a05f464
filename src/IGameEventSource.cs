using RWF;

/// <summary>
/// Something that raises game events; GameEventMissions subscribe to it.
/// </summary>
public interface IGameEventSource
{
	void AddGameEventHandler(GameEventId eventId, GameEventHandler handler);
	void RemoveGameEventHandler(GameEventId eventId, GameEventHandler handler);
}
