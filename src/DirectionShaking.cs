/*
 * Sends shake requests at set times during playback. OnPlay sorts the shake events and loads a
 * timer transformer with one marker per event time. The timer's callbacks hand events to
 * DirectionManager.Instance.OnDirectionShaking one report behind, and the last event goes out when
 * the timer completes. The timer moves only through Update, and each event is saved and loaded as
 * six floats.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

#region DirectionShaking.
/// <summary>
/// One shake request; the fields other than _EventTime keep these defaults until they are set or
/// loaded.
/// </summary>
public class DirectionShaking_Event
{
    public float _EventTime;
    public float _ShakingTime = 0.2f;
    public float _Intention_Start = 10.0f;
    public float _Intention_End = 5.0f;
    public float _Interval_Start = 0.5f;
    public float _Interval_End = 0.1f;
}

public class DirectionShaking
{
    private List<DirectionShaking_Event> _DirectionShaking_EventList = new List<DirectionShaking_Event>();
    /// <summary>
    /// Holds only the event times, with values 0; it is used for its callbacks.
    /// </summary>
    private Transformer_Scalar _Timer_Shaking = new Transformer_Scalar(0.0f);

    public DirectionShaking()
    { }

    #region Public.
    public void Update(float deltaTime)
    {
        _Timer_Shaking.Update(deltaTime);
    }

    /// <summary>
    /// Appends without sorting; OnPlay and SaveFile sort.
    /// </summary>
    public DirectionShaking_Event CreateEvent(float EventTime)
    {
        DirectionShaking_Event pEvent = new DirectionShaking_Event();
        pEvent._EventTime = EventTime;

        _DirectionShaking_EventList.Add(pEvent);

        return pEvent;
    }

    public int GetEventCount()
    {
        return _DirectionShaking_EventList.Count;
    }

    public DirectionShaking_Event GetEvent_byIndex(int Index)
    {
        if (Index < 0 || Index >= _DirectionShaking_EventList.Count)
        {
            return null;
        }

        return _DirectionShaking_EventList[Index];
    }

    /// <summary>
    /// Returns right after Remove so the foreach does not continue over the changed list; returns
    /// false if the event is not found.
    /// </summary>
    public bool RemoveEvent(DirectionShaking_Event EventValue)
    {
        foreach (DirectionShaking_Event evt in _DirectionShaking_EventList)
        {
            if (evt == EventValue)
            {
                _DirectionShaking_EventList.Remove(EventValue);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ascending exchange sort by _EventTime; events with equal times may swap order.
    /// </summary>
    public void Sort()
    {
        int count = _DirectionShaking_EventList.Count;
        for (int i = 0; i < count - 1; i++)
        {
            for (int j = i + 1; j < count; j++)
            {
                if (_DirectionShaking_EventList[i]._EventTime > _DirectionShaking_EventList[j]._EventTime)
                {
                    DirectionShaking_Event tmpEv = _DirectionShaking_EventList[j];
                    _DirectionShaking_EventList[j] = _DirectionShaking_EventList[i];
                    _DirectionShaking_EventList[i] = tmpEv;
                }
            }
        }
    }


    /// <summary>
    /// Sorts the events and clears the timer; the callback is installed and the timer started only
    /// when at least one event exists.
    /// </summary>
    public void OnPlay()
    {
        Sort();

        _Timer_Shaking.OnStop();
        _Timer_Shaking.OnResetEvent();
        _Timer_Shaking.OnResetCallback();

        if (_DirectionShaking_EventList.Count != 0)
        {
            TransformerEvent_Scalar evt = null;
            foreach (DirectionShaking_Event obj in _DirectionShaking_EventList)
            {
                evt = new TransformerEvent_Scalar(obj._EventTime, 0);
                _Timer_Shaking.AddEvent(evt);
            }
            _Timer_Shaking.SetCallback(new DirectionShaking_Callback(this));
            _Timer_Shaking.OnPlay();
        }
    }

    public void OnPause()
    {
        _Timer_Shaking.OnPause();
    }

    public void OnStop()
    {
        _Timer_Shaking.OnStop();
    }

    /// <summary>
    /// Report n, for n from 2 to Count, sends event n-2. Example with three events: report 1 sends
    /// nothing, report 2 sends event 0, report 3 sends event 1, and completion sends event 2
    /// through OnEventDone_Shaking.
    /// </summary>
    public void OnOneEventDone_Shaking(int index)
    {
        if (index != 1 && index <= _DirectionShaking_EventList.Count)
        {
            DirectionShaking_Event prevEvent = _DirectionShaking_EventList[index - 2];
            DirectionManager.Instance.OnDirectionShaking(prevEvent);
        }
    }

    /// <summary>
    /// On timer completion, sends the last event in the sorted list.
    /// </summary>
    public void OnEventDone_Shaking()
    {
        DirectionShaking_Event currEvent = _DirectionShaking_EventList[GetEventCount() - 1];
        DirectionManager.Instance.OnDirectionShaking(currEvent);
    }
    #endregion

    /// <summary>
    /// Routes the timer's per-marker and completion reports to the two handlers above.
    /// </summary>
    public class DirectionShaking_Callback : Transformer_Callback
    {
        private DirectionShaking _DirectionShaking;

        public DirectionShaking_Callback(DirectionShaking directionShaking)
        {
            _DirectionShaking = directionShaking;
        }

        #region Implement of Transformer_Callback.
        public override void OnOneEventDone(int index, TransformerEvent eventValue)
        {
            _DirectionShaking.OnOneEventDone_Shaking(index);
        }
        public override void OnCompleteEventDone(TransformerEvent eventValue)
        {
            _DirectionShaking.OnEventDone_Shaking();
        }
        #endregion
    }



    #region Load&Save File.
    /// <summary>
    /// Appends to existing events, reading a count and then six floats per event in SaveFile's
    /// order.
    /// </summary>
    public void LoadFile(BinaryReader br)
    {
        int shakingEvent = br.ReadInt32();
        for (int indexEvent = 0; indexEvent < shakingEvent; indexEvent++)
        {
            DirectionShaking_Event objEvent = new DirectionShaking_Event();
            objEvent._EventTime = br.ReadSingle();
            objEvent._ShakingTime = br.ReadSingle();
            objEvent._Intention_Start = br.ReadSingle();
            objEvent._Intention_End = br.ReadSingle();
            objEvent._Interval_Start = br.ReadSingle();
            objEvent._Interval_End = br.ReadSingle();

            _DirectionShaking_EventList.Add(objEvent);
        }
    }
    public void SaveFile(BinaryWriter bw)
    {
        // Sorted before writing, so the file lists events by time.
        Sort();

        int rotationEvent = _DirectionShaking_EventList.Count;
        bw.Write(rotationEvent);
        foreach (DirectionShaking_Event obj in _DirectionShaking_EventList)
        {
            bw.Write(obj._EventTime);
            bw.Write(obj._ShakingTime);
            bw.Write(obj._Intention_Start);
            bw.Write(obj._Intention_End);
            bw.Write(obj._Interval_Start);
            bw.Write(obj._Interval_End);
        }
    }
    #endregion
}
#endregion
