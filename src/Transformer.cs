using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keyframe player shared by the Transformer_* classes. Event times are seconds from OnPlay; the
/// value starts at the initial key and runs through the events in order. Segment n (1-based) leads
/// to event n-1; OnOneEventDone(n) fires when it begins and OnCompleteEventDone when the last event
/// is reached.
/// </summary>
public abstract class Transformer
{
	protected List<TransformerEvent> _EventList = new List<TransformerEvent>();
	protected eTransformerState _State = eTransformerState.eTransformerState_Stop;
	Transformer_Callback _Callback;
	MonoBehaviour _CallbackClass;
	string _CallbackFunction_ForType = string.Empty;
	string _CallbackFunction_Complete = string.Empty;
	float _CurTime;
	int _Segment;

	/// <summary>
	/// Events that make one segment: 1 for straight keys, 3 for a cubic Bezier (two controllers and
	/// the end point).
	/// </summary>
	protected virtual int SegmentSize { get { return 1; } }

	protected abstract void Apply(int segment, float rate);

	public eTransformerState GetState()
	{
		return _State;
	}

	public void AddEvent(TransformerEvent eventValue)
	{
		_EventList.Add(eventValue);
	}

	public void SetCallback(Transformer_Callback callback)
	{
		_Callback = callback;
	}

	/// <summary>
	/// Named callbacks are sent to the behaviour: ForType with a Transform_OneEventDoneValue per
	/// segment, Complete with the last event.
	/// </summary>
	public void SetCallback(MonoBehaviour callbackClass, string callbackFunction_ForType, string callbackFunction_Complete)
	{
		_CallbackClass = callbackClass;
		_CallbackFunction_ForType = callbackFunction_ForType;
		_CallbackFunction_Complete = callbackFunction_Complete;
	}

	public void OnResetCallback()
	{
		_Callback = null;
		_CallbackClass = null;
	}

	public void OnResetEvent()
	{
		_EventList.Clear();
		_CurTime = 0;
		_Segment = 0;
	}

	/// <summary>
	/// Resumes after OnPause; otherwise starts again from the initial key.
	/// </summary>
	public void OnPlay()
	{
		if (_State != eTransformerState.eTransformerState_Pause)
		{
			_CurTime = 0;
			_Segment = 0;
			Apply(0, 0);
		}
		_State = eTransformerState.eTransformerState_Playing;
	}

	public void OnPause()
	{
		if (_State == eTransformerState.eTransformerState_Playing)
		{
			_State = eTransformerState.eTransformerState_Pause;
		}
	}

	public void OnStop()
	{
		_State = eTransformerState.eTransformerState_Stop;
		_CurTime = 0;
		_Segment = 0;
		Apply(0, 0);
	}

	public void Update(float deltaTime)
	{
		if (_State != eTransformerState.eTransformerState_Playing)
		{
			return;
		}
		int count = _EventList.Count / SegmentSize;
		if (count == 0)
		{
			_State = eTransformerState.eTransformerState_Complete;
			return;
		}
		if (_Segment == 0)
		{
			BeginSegment(1);
		}
		_CurTime += deltaTime;
		while (_State == eTransformerState.eTransformerState_Playing && _Segment > 0 && _Segment <= count && _CurTime >= EndTime(_Segment))
		{
			if (_Segment == count)
			{
				Apply(_Segment, 1);
				_State = eTransformerState.eTransformerState_Complete;
				TransformerEvent last = _EventList[count * SegmentSize - 1];
				if (_Callback != null)
				{
					_Callback.OnCompleteEventDone(last);
				}
				if (_CallbackClass != null && _CallbackFunction_Complete != string.Empty)
				{
					_CallbackClass.SendMessage(_CallbackFunction_Complete, last, SendMessageOptions.DontRequireReceiver);
				}
				return;
			}
			BeginSegment(_Segment + 1);
		}
		if (_State == eTransformerState.eTransformerState_Playing && _Segment > 0 && _Segment <= count)
		{
			float start = StartTime(_Segment);
			float length = EndTime(_Segment) - start;
			Apply(_Segment, (length > 0) ? Mathf.Clamp01((_CurTime - start) / length) : 1);
		}
	}

	void BeginSegment(int segment)
	{
		_Segment = segment;
		TransformerEvent eventValue = _EventList[segment * SegmentSize - 1];
		if (_Callback != null)
		{
			_Callback.OnOneEventDone(segment, eventValue);
		}
		if (_CallbackClass != null && _CallbackFunction_ForType != string.Empty)
		{
			_CallbackClass.SendMessage(_CallbackFunction_ForType, new Transform_OneEventDoneValue(segment, eventValue), SendMessageOptions.DontRequireReceiver);
		}
	}

	float StartTime(int segment)
	{
		return (segment > 1) ? _EventList[(segment - 1) * SegmentSize - 1]._Time : 0;
	}

	float EndTime(int segment)
	{
		return _EventList[segment * SegmentSize - 1]._Time;
	}
}
