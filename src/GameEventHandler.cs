/*
 * Declares a callback type that takes a game event's identifier and returns nothing.
 */
namespace RWF
{
	public delegate void GameEventHandler(GameEventId eventId);
}
