/*
 * Schedules speech entries at set times, each carrying a table ID and a keep time that defaults to
 * 2.0. OnPlay sorts the entries into a timer transformer with one marker per time. Its callbacks
 * hand each entry to DirectionManager.Instance.OnDirectionSpeech one report behind, and the last
 * entry on completion. Entries are saved sorted as time, ID and keep time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

#region DirectionSpeech.
public class DirectionSpeech_Event
{
    public float _EventTime;
    public int _TableID;
    public float _KeepTime = 2.0f;
}

public class DirectionSpeech
{
    private List<DirectionSpeech_Event> _DirectionSpeech_EventList = new List<DirectionSpeech_Event>();
    /// <summary>
    /// Holds only the event times, with values 0; it is used to get callbacks.
    /// </summary>
    private Transformer_Scalar _Timer_Speech = new Transformer_Scalar(0.0f);

    public DirectionSpeech()
    { }

    #region Public.
    public void Update(float deltaTime)
    {
        _Timer_Speech.Update(deltaTime);
    }

    /// <summary>
    /// Appends without sorting; OnPlay and SaveFile put the entries in time order.
    /// </summary>
    public DirectionSpeech_Event CreateEvent(float EventTime)
    {
        DirectionSpeech_Event pEvent = new DirectionSpeech_Event();
        pEvent._EventTime = EventTime;

        _DirectionSpeech_EventList.Add(pEvent);

        return pEvent;
    }

    public int GetEventCount()
    {
        return _DirectionSpeech_EventList.Count;
    }

    public DirectionSpeech_Event GetEvent_byIndex(int Index)
    {
        if (Index < 0 || Index >= _DirectionSpeech_EventList.Count)
        {
            return null;
        }

        return _DirectionSpeech_EventList[Index];
    }

    /// <summary>
    /// Returns straight after removing so the foreach does not continue over the changed list;
    /// returns false if the entry is absent.
    /// </summary>
    public bool RemoveEvent(DirectionSpeech_Event EventValue)
    {
        foreach (DirectionSpeech_Event evt in _DirectionSpeech_EventList)
        {
            if (evt == EventValue)
            {
                _DirectionSpeech_EventList.Remove(EventValue);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ascending exchange sort by _EventTime; entries with equal times may swap order.
    /// </summary>
    public void Sort()
    {
        int count = _DirectionSpeech_EventList.Count;
        for (int i = 0; i < count - 1; i++)
        {
            for (int j = i + 1; j < count; j++)
            {
                if (_DirectionSpeech_EventList[i]._EventTime > _DirectionSpeech_EventList[j]._EventTime)
                {
                    DirectionSpeech_Event tmpEv = _DirectionSpeech_EventList[j];
                    _DirectionSpeech_EventList[j] = _DirectionSpeech_EventList[i];
                    _DirectionSpeech_EventList[i] = tmpEv;
                }
            }
        }
    }


    /// <summary>
    /// Sorts the entries and clears the timer; only with at least one entry does it add the
    /// markers, set the callback and start the timer.
    /// </summary>
    public void OnPlay()
    {
        Sort();

        _Timer_Speech.OnStop();
        _Timer_Speech.OnResetEvent();
        _Timer_Speech.OnResetCallback();

        if (_DirectionSpeech_EventList.Count != 0)
        {
            TransformerEvent_Scalar evt = null;
            foreach (DirectionSpeech_Event obj in _DirectionSpeech_EventList)
            {
                evt = new TransformerEvent_Scalar(obj._EventTime, 0);
                _Timer_Speech.AddEvent(evt);
            }
            _Timer_Speech.SetCallback(new DirectionSpeech_Callback(this));
            _Timer_Speech.OnPlay();
        }
    }

    public void OnPause()
    {
        _Timer_Speech.OnPause();
    }

    public void OnStop()
    {
        _Timer_Speech.OnStop();
    }

    /// <summary>
    /// Report n, for n from 2 to Count, sends entry n-2; report 1 and reports above Count send
    /// nothing. Example: with entries at 1s and 4s, report 2 sends the 1s entry and completion
    /// sends the 4s entry.
    /// </summary>
    public void OnOneEventDone_Speech(int index)
    {
        if (index != 1 && index <= _DirectionSpeech_EventList.Count)
        {
            DirectionSpeech_Event prevEvent = _DirectionSpeech_EventList[index - 2];
            DirectionManager.Instance.OnDirectionSpeech(prevEvent);
        }
    }

    /// <summary>
    /// Sends the last sorted entry when the timer completes.
    /// </summary>
    public void OnEventDone_Speech()
    {
        DirectionSpeech_Event currEvent = _DirectionSpeech_EventList[GetEventCount() - 1];
        DirectionManager.Instance.OnDirectionSpeech(currEvent);
    }
    #endregion


    #region Callback.
    /// <summary>
    /// Routes the timer's per-marker and completion reports to the handlers above.
    /// </summary>
    public class DirectionSpeech_Callback : Transformer_Callback
    {
        private DirectionSpeech _DirectionSpeech;

        public DirectionSpeech_Callback(DirectionSpeech directionSpeech)
        {
            _DirectionSpeech = directionSpeech;
        }

        #region Implement of Transformer_Callback.
        public override void OnOneEventDone(int index, TransformerEvent eventValue)
        {
            _DirectionSpeech.OnOneEventDone_Speech(index);
        }
        public override void OnCompleteEventDone(TransformerEvent eventValue)
        {
            _DirectionSpeech.OnEventDone_Speech();
        }
        #endregion
    }
    #endregion




    #region Load&Save File.
    /// <summary>
    /// Appends to existing entries, reading a count and then time, table ID and keep time per
    /// entry, in SaveFile's order.
    /// </summary>
    public void LoadFile(BinaryReader br)
    {
        int rotationEvent = br.ReadInt32();
        for (int indexEvent = 0; indexEvent < rotationEvent; indexEvent++)
        {
            DirectionSpeech_Event objEvent = new DirectionSpeech_Event();
            objEvent._EventTime = br.ReadSingle();
            objEvent._TableID = br.ReadInt32();
            objEvent._KeepTime = br.ReadSingle();

            _DirectionSpeech_EventList.Add(objEvent);
        }
    }
    public void SaveFile(BinaryWriter bw)
    {
        // Sorts before writing so the entries are stored by time.
        Sort();

        int rotationEvent = _DirectionSpeech_EventList.Count;
        bw.Write(rotationEvent);
        foreach (DirectionSpeech_Event obj in _DirectionSpeech_EventList)
        {
            bw.Write(obj._EventTime);
            bw.Write(obj._TableID);
            bw.Write(obj._KeepTime);
        }
    }
    #endregion
}
#endregion
