/*
 * Triggers the GameEventId whose name matches gameEvent exactly; names that do not match a member
 * are ignored.
 */
using UnityEngine;
using System;

public class FrisbeeCrashGameEvent : MonoBehaviour {
    public string gameEvent;
    
	public void TriggerEvent() {
        if (Enum.IsDefined(typeof(GameEventId), gameEvent)) {
            GameEventId gev = (GameEventId)Enum.Parse(typeof(GameEventId), gameEvent, true);
            GameController.instance.TriggerGameEvent(gev);
        }
	}
}
