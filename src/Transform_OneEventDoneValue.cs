/*
 * Pairs an event's index with its TransformerEvent, both held in public fields set at
 * construction.
 */
using UnityEngine;

public class Transform_OneEventDoneValue
{
    public int _EventIndex;
    public TransformerEvent _EventValue;
    public Transform_OneEventDoneValue(int eventIndex, TransformerEvent eventValue)
    {
        this._EventIndex = eventIndex;
        this._EventValue = eventValue;
    }
}
