/*
 * Drives a rotation value over time from a list of (time, value) keys. OnPlay sorts the keys and
 * loads a timer transformer with one marker per key time. Each marker that the timer reports calls
 * back into OnOneEventDone_Rotation, which rebuilds a second transformer to run from one key's
 * value to the next over the gap between their times. Update advances both transformers and caches
 * the current value for GetCurrRotationValue. Keys are saved sorted and read back in file order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;


#region DirectionRotation.
/// <summary>
/// One rotation key: the time it is reached and the value reached then.
/// </summary>
public class DirectionRotation_Event
{
    public float	_EventTime;
    public float	_RotationValue;
	
}

public class DirectionRotation
{
    private float _RotValue;
    private List<DirectionRotation_Event> _DirectionRotation_EventList = new List<DirectionRotation_Event>();
    /// <summary>
    /// Carries only the key times, with values 0, so that its callback reports each key as it is
    /// passed.
    /// </summary>
    private Transformer_Scalar _Timer_Rotation = new Transformer_Scalar(0.0f);
    /// <summary>
    /// Holds one interpolation span at a time, rebuilt from the callback.
    /// </summary>
    private Transformer_Scalar _Scalar_Rotation = new Transformer_Scalar(0.0f);

    public DirectionRotation()
    { }
    #region Public.
    public void Update(float deltaTime)
    {
        _Timer_Rotation.Update(deltaTime);
        _Scalar_Rotation.Update(deltaTime);
        _RotValue = _Scalar_Rotation.GetCurScalar();
    }

    /// <summary>
    /// Appends without sorting; Sort in OnPlay or SaveFile restores time order.
    /// </summary>
    public DirectionRotation_Event CreateEvent(float EventTime)
    {
        DirectionRotation_Event pEvent = new DirectionRotation_Event();
        pEvent._EventTime = EventTime;

        _DirectionRotation_EventList.Add(pEvent);            

        return pEvent;
    }

    public int GetEventCount()
    {
        return _DirectionRotation_EventList.Count;
    }
    
    public DirectionRotation_Event GetEvent_byIndex(int Index)
    {
        if (Index < 0 || Index >= _DirectionRotation_EventList.Count)
        {
            return null;
        }

        return _DirectionRotation_EventList[Index];
    }

    /// <summary>
    /// Removes the first match and returns at once, so the foreach never advances over the changed
    /// list; returns false when EventValue is not present.
    /// </summary>
    public bool RemoveEvent(DirectionRotation_Event EventValue)
    {
        foreach (DirectionRotation_Event evt in _DirectionRotation_EventList)
        {
            if (evt == EventValue)
            {
                _DirectionRotation_EventList.Remove(EventValue);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Exchange sort, ascending by _EventTime. Equal times may change order: times [2a, 2b, 1] end
    /// as [1, 2b, 2a].
    /// </summary>
    public void Sort()
    {
        int count = _DirectionRotation_EventList.Count;
        for (int i = 0; i < count - 1; i++)
        {
            for (int j = i + 1; j < count; j++)
            {
                if (_DirectionRotation_EventList[i]._EventTime > _DirectionRotation_EventList[j]._EventTime)
                {
                    DirectionRotation_Event tmpEv = _DirectionRotation_EventList[j];
                    _DirectionRotation_EventList[j] = _DirectionRotation_EventList[i];
                    _DirectionRotation_EventList[i] = tmpEv;
                }
            }
        }
    }


    /// <summary>
    /// Sorts the keys and clears both transformers. Only when at least one key exists does it
    /// install the timer callback and start both transformers, with the scalar holding a lone key
    /// at the first key's value.
    /// </summary>
    public void OnPlay()
    {
        Sort();

        _Timer_Rotation.OnStop();
        _Timer_Rotation.OnResetEvent();
        _Timer_Rotation.OnResetCallback();

        _Scalar_Rotation.OnStop();
        _Scalar_Rotation.OnResetEvent();

        if (_DirectionRotation_EventList.Count != 0)
        {
            TransformerEvent_Scalar evt = null;
            foreach (DirectionRotation_Event obj in _DirectionRotation_EventList)
            {
                evt = new TransformerEvent_Scalar(obj._EventTime, 0);
                _Timer_Rotation.AddEvent(evt);
            }
            _Timer_Rotation.SetCallback(new DirectionRotation_Callback(this));
            _Timer_Rotation.OnPlay();

            DirectionRotation_Event event0 = _DirectionRotation_EventList[0];
            evt = new TransformerEvent_Scalar(event0._EventTime, event0._RotationValue);
            _Scalar_Rotation.AddEvent(evt);


            _Scalar_Rotation.OnPlay();
        }
    }

    public void OnPause()
    {
        _Timer_Rotation.OnPause();
        _Scalar_Rotation.OnPause();
    }

    public void OnStop()
    {
        _Timer_Rotation.OnStop();
        _Scalar_Rotation.OnStop();
    }

    /// <summary>
    /// Report 1 builds a span from 0 to key 0's value over key 0's time. Report n, for n above 1
    /// and up to Count, builds a span from key n-2 to key n-1 over their time gap. Example: with
    /// keys (1s, 30) and (3s, 90), report 1 gives 0→30 over 1, and report 2 gives 30→90 over 2.
    /// Reports above Count change nothing.
    /// </summary>
    public void OnOneEventDone_Rotation(int index)
    {
        if (index != 1 && index <= _DirectionRotation_EventList.Count)
        {
            _Scalar_Rotation.OnStop();
            _Scalar_Rotation.OnResetEvent();

            DirectionRotation_Event event0 = _DirectionRotation_EventList[index - 2];
            DirectionRotation_Event event1 = _DirectionRotation_EventList[index - 1];

            TransformerEvent_Scalar evt = null;
            evt = new TransformerEvent_Scalar(0, event0._RotationValue);
            _Scalar_Rotation.AddEvent(evt);
            // The first key of the span sits at 0, so the second key's time is the gap between the
            // two rotation keys.
            evt = new TransformerEvent_Scalar(event1._EventTime - event0._EventTime, event1._RotationValue);
            _Scalar_Rotation.AddEvent(evt);

            _Scalar_Rotation.OnPlay();
        }
        if (index == 1 && _DirectionRotation_EventList.Count >= 1)
        {
            _Scalar_Rotation.OnStop();
            _Scalar_Rotation.OnResetEvent();
            DirectionRotation_Event event1 = _DirectionRotation_EventList[0];

            TransformerEvent_Scalar evt = null;
            evt = new TransformerEvent_Scalar(0, 0);
            _Scalar_Rotation.AddEvent(evt);
            evt = new TransformerEvent_Scalar(event1._EventTime, event1._RotationValue);
            _Scalar_Rotation.AddEvent(evt);

            _Scalar_Rotation.OnPlay();
        }
    }



    public float GetCurrRotationValue()
    {
        return _RotValue;
    }
    #endregion




    /// <summary>
    /// Forwards the timer's per-marker report to OnOneEventDone_Rotation, passing only the index.
    /// </summary>
    public class DirectionRotation_Callback : Transformer_Callback
    {
        private DirectionRotation _DirectionRotation;

        public DirectionRotation_Callback(DirectionRotation directionRotation)
        {
            _DirectionRotation = directionRotation;
        }
        #region Implement of Transformer_Callback.
        public override void OnOneEventDone(int index, TransformerEvent eventValue)
        {
            _DirectionRotation.OnOneEventDone_Rotation(index);
        }
        #endregion
    }



    #region Load&Save File.
    /// <summary>
    /// Appends to any keys already present, reading a count and then a time and value per key, as
    /// SaveFile writes them.
    /// </summary>
    public void LoadFile(BinaryReader br)
    {
        int rotationEvent = br.ReadInt32();
        for (int indexEvent = 0; indexEvent < rotationEvent; indexEvent++)
        {
            DirectionRotation_Event objEvent = new DirectionRotation_Event();
            objEvent._EventTime = br.ReadSingle();
            objEvent._RotationValue = br.ReadSingle();

            _DirectionRotation_EventList.Add(objEvent);
        }
    }
    public void SaveFile(BinaryWriter bw)
    {
        // Sorting first writes the keys in time order.
        Sort();

        int rotationEvent = _DirectionRotation_EventList.Count;
        bw.Write(rotationEvent);
        foreach (DirectionRotation_Event obj in _DirectionRotation_EventList)
        {
            bw.Write(obj._EventTime);
            bw.Write(obj._RotationValue);
        }
    }
    #endregion
}
#endregion
