/*
 * Base for events run by GameEventManager: subclasses override Update, and calling OnDone removes
 * the event from the manager.
 */
using UnityEngine;

public class GameEvent
{
    protected eGameEventType _eGameEventType;

    public GameEvent()
    {
    }

    public virtual void Update()
    {

    }

    public virtual void OnDone()
    {
        GameEventManager.Instance.RemoveGameEvent(this);
    }

    public virtual eGameEventType GetGameEventType() { return _eGameEventType; }

    public virtual void OnDestroy()
    {

    }
}
