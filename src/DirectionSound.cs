/*
 * Schedules sound requests at set times. OnPlay sorts the events and loads a timer transformer
 * with one marker per event time. Its callbacks pass each DirectionSound_Event to
 * DirectionManager.Instance.OnDirectionSound one report behind, and the last event on completion.
 * Each event holds a path, a file name, loop and background flags and a repeat count, and the list
 * is saved and loaded in a fixed field order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

#region DirectionSound.
/// <summary>
/// One sound request; the path and name default to empty strings and _RepeatCount defaults to 1.
/// </summary>
public class DirectionSound_Event
{
    public float _EventTime;
    public bool _IsLoop;
    public bool _IsBGSound;
    public string _SoundFilePath = string.Empty;
    public string _SoundFileName = string.Empty;
    public int _RepeatCount = 1;
}


public class DirectionSound
{
    private List<DirectionSound_Event> _DirectionSound_EventList = new List<DirectionSound_Event>();
    /// <summary>
    /// Carries only the event times, with values 0, to drive the callbacks.
    /// </summary>
    private Transformer_Scalar _Timer_Sound = new Transformer_Scalar(0.0f);

    public DirectionSound()
    { }

    #region Public.
    public void Update(float deltaTime)
    {
        _Timer_Sound.Update(deltaTime);
    }

    /// <summary>
    /// Appends without sorting; time order is restored in OnPlay and SaveFile.
    /// </summary>
    public DirectionSound_Event CreateEvent(float EventTime)
    {
        DirectionSound_Event pEvent = new DirectionSound_Event();
        pEvent._EventTime = EventTime;

        _DirectionSound_EventList.Add(pEvent);

        return pEvent;
    }

    public int GetEventCount()
    {
        return _DirectionSound_EventList.Count;
    }

    public DirectionSound_Event GetEvent_byIndex(int Index)
    {
        if (Index < 0 || Index >= _DirectionSound_EventList.Count)
        {
            return null;
        }

        return _DirectionSound_EventList[Index];
    }

    /// <summary>
    /// Returns straight after Remove so the foreach does not step over the changed list; returns
    /// false when the event is absent.
    /// </summary>
    public bool RemoveEvent(DirectionSound_Event EventValue)
    {
        foreach (DirectionSound_Event evt in _DirectionSound_EventList)
        {
            if (evt == EventValue)
            {
                _DirectionSound_EventList.Remove(EventValue);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ascending by _EventTime using pairwise swaps; events at equal times may change order.
    /// </summary>
    public void Sort()
    {
        int count = _DirectionSound_EventList.Count;
        for (int i = 0; i < count - 1; i++)
        {
            for (int j = i + 1; j < count; j++)
            {
                if (_DirectionSound_EventList[i]._EventTime > _DirectionSound_EventList[j]._EventTime)
                {
                    DirectionSound_Event tmpEv = _DirectionSound_EventList[j];
                    _DirectionSound_EventList[j] = _DirectionSound_EventList[i];
                    _DirectionSound_EventList[i] = tmpEv;
                }
            }
        }
    }


    /// <summary>
    /// Rebuilds the timer from the sorted list; with no events it stays stopped and no callback is
    /// set.
    /// </summary>
    public void OnPlay()
    {
        Sort();

        _Timer_Sound.OnStop();
        _Timer_Sound.OnResetEvent();
        _Timer_Sound.OnResetCallback();

        if (_DirectionSound_EventList.Count != 0)
        {
            TransformerEvent_Scalar evt = null;
            foreach (DirectionSound_Event obj in _DirectionSound_EventList)
            {
				evt = new TransformerEvent_Scalar(obj._EventTime, 0);
                _Timer_Sound.AddEvent(evt);
            }
            _Timer_Sound.SetCallback(new DirectionSound_Callback(this));
            _Timer_Sound.OnPlay();
        }
    }

    public void OnPause()
    {
        _Timer_Sound.OnPause();
    }

    public void OnStop()
    {
        _Timer_Sound.OnStop();
    }

    /// <summary>
    /// Report n, for n from 2 to Count, sends event n-2, and report 1 sends nothing. With two
    /// events, report 2 sends event 0 and completion sends event 1.
    /// </summary>
    public void OnOneEventDone_Sound(int index)
    {
        if (index != 1 && index <= _DirectionSound_EventList.Count)
        {
            DirectionSound_Event prevEvent = _DirectionSound_EventList[index - 2];
            DirectionManager.Instance.OnDirectionSound(prevEvent);
        }
    }

    /// <summary>
    /// Sends the final sorted event when the timer completes.
    /// </summary>
    public void OnEventDone_Sound()
    {
        DirectionSound_Event currEvent = _DirectionSound_EventList[GetEventCount() - 1];
        DirectionManager.Instance.OnDirectionSound(currEvent);
    }
    #endregion


    #region Callback.
    /// <summary>
    /// Forwards the timer's per-marker and completion reports to the two handlers above.
    /// </summary>
    public class DirectionSound_Callback : Transformer_Callback
    {
        private DirectionSound _DirectionSound;

        public DirectionSound_Callback(DirectionSound directionSound)
        {
            _DirectionSound = directionSound;
        }

        #region Implement of Transformer_Callback.
        public override void OnOneEventDone(int index, TransformerEvent eventValue)
        {
            _DirectionSound.OnOneEventDone_Sound(index);
        }
        public override void OnCompleteEventDone(TransformerEvent eventValue)
        {
            _DirectionSound.OnEventDone_Sound();
        }
        #endregion
    }
    #endregion




    #region Load&Save File.
    /// <summary>
    /// Adds to any existing events, reading per event the time, path, name, loop flag, background
    /// flag and repeat count, in the order SaveFile writes them.
    /// </summary>
    public void LoadFile(BinaryReader br)
    {
        int rotationEvent = br.ReadInt32();
        for (int indexEvent = 0; indexEvent < rotationEvent; indexEvent++)
        {
            DirectionSound_Event objEvent = new DirectionSound_Event();
            objEvent._EventTime = br.ReadSingle();
            objEvent._SoundFilePath = br.ReadString();
            objEvent._SoundFileName = br.ReadString();
            objEvent._IsLoop = br.ReadBoolean();
            objEvent._IsBGSound = br.ReadBoolean();
            objEvent._RepeatCount = br.ReadInt32();

            _DirectionSound_EventList.Add(objEvent);
        }
    }
    public void SaveFile(BinaryWriter bw)
    {
        // Sorts first so the events are written by time.
        Sort();

        int rotationEvent = _DirectionSound_EventList.Count;
        bw.Write(rotationEvent);
        foreach (DirectionSound_Event obj in _DirectionSound_EventList)
        {
            bw.Write(obj._EventTime);
            bw.Write(obj._SoundFilePath);
            bw.Write(obj._SoundFileName);
            bw.Write(obj._IsLoop);
            bw.Write(obj._IsBGSound);
            bw.Write(obj._RepeatCount);
        }
    }
    #endregion
}
#endregion
