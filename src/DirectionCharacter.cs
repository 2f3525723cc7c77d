/*
 * Holds one cutscene character's setup and timed cues, writes and reads them in a fixed binary
 * layout, and replays them through a Transformer_Scalar timer. OnPlay sorts the cues and schedules
 * the appearance plus one timer event per cue. Update advances the timer, and its callback turns
 * finished events into keys that OnKey forwards to DirectionManager. Cues must be added and edited
 * before OnPlay, because the schedule is only built there.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A character of a cutscene: the player or a table monster/dummy shown at _CreateTime where the
/// editor placed it, hidden after _DirectionTime, with its cues sent to DirectionManager in time
/// order.
/// </summary>
public class DirectionCharacter
{
	public bool _IsPlayer;
	public int _PlayerTableID;
	public int _MonsterTableID;
	public ElementTypes _ElementType;
	public Vector3 _CreatePosition;
	public float _CreateRotation;
	public float _CreateTime;
	public float _DirectionTime;
	/// <summary>
	/// Not part of the saved data, since LoadFile and SaveFile skip it, so it keeps whatever
	/// EnableCrossFadeAnim last set.
	/// </summary>
	bool _IsCrossFadeAnim;
	/// <summary>
	/// Stays in insertion order until OnPlay sorts it by time, so an index used with
	/// GetEvent_byIndex can point at a different cue after OnPlay.
	/// </summary>
	List<DirectionCharacter_Event> _EventList = new List<DirectionCharacter_Event>();
	Transformer_Scalar _Timer = new Transformer_Scalar(0.0f);

	public bool IsPlayerCharacter()
	{
		return _IsPlayer;
	}

	public int GetPlayerTableID()
	{
		return _PlayerTableID;
	}

	public int GetMonsterTableID()
	{
		return _MonsterTableID;
	}

	public ElementTypes GetElementType()
	{
		return _ElementType;
	}

	public Vector3 GetCreatePosition()
	{
		return _CreatePosition;
	}

	public float GetCharacterRotation()
	{
		return _CreateRotation;
	}

	public float GetCharacterDirectionTime()
	{
		return _DirectionTime;
	}

	public void EnableCrossFadeAnim(bool enable)
	{
		_IsCrossFadeAnim = enable;
	}

	public bool IsCrossFadeAnim()
	{
		return _IsCrossFadeAnim;
	}

	/// <summary>
	/// The cue is appended unsorted and is not scheduled until the next OnPlay; the caller fills
	/// its other fields through the returned object.
	/// </summary>
	public DirectionCharacter_Event CreateEvent(float eventTime)
	{
		DirectionCharacter_Event pEvent = new DirectionCharacter_Event();
		pEvent._EventTime = eventTime;
		_EventList.Add(pEvent);
		return pEvent;
	}

	public int GetEventCount()
	{
		return _EventList.Count;
	}

	public DirectionCharacter_Event GetEvent_byIndex(int index)
	{
		return (index < 0 || index >= _EventList.Count) ? null : _EventList[index];
	}

	public void Update(float deltaTime)
	{
		_Timer.Update(deltaTime);
	}

	/// <summary>
	/// Timer key 0 is the appearance, key k the (k-1)th cue in time order.
	/// </summary>
	public void OnPlay()
	{
		// Sorting first makes timer key k line up with _EventList[k-1], which OnKey relies on.
		_EventList.Sort((a, b) => a._EventTime.CompareTo(b._EventTime));
		// Stopping and clearing events and callback lets OnPlay run again without keeping the
		// previous schedule.
		_Timer.OnStop();
		_Timer.OnResetEvent();
		_Timer.OnResetCallback();
		_Timer.AddEvent(new TransformerEvent_Scalar(_CreateTime, 0));
		foreach (DirectionCharacter_Event obj in _EventList)
		{
			// A cue earlier than the appearance is moved to it: with _CreateTime 2.0, a cue at 1.5
			// is scheduled at 2.0, so no cue is scheduled before the appearance.
			_Timer.AddEvent(new TransformerEvent_Scalar(Mathf.Max(obj._EventTime, _CreateTime), 0));
		}
		_Timer.SetCallback(new DirectionCharacter_Callback(this));
		_Timer.OnPlay();
	}

	public void OnPause()
	{
		_Timer.OnPause();
	}

	public void OnStop()
	{
		_Timer.OnStop();
	}

	void OnKey(int key)
	{
		// With no DirectionManager the key is dropped, not queued.
		if (DirectionManager.Instance == null)
		{
			return;
		}
		if (key == 0)
		{
			DirectionManager.Instance.OnVisibleCharacter(this);
		}
		else
		{
			DirectionManager.Instance.OnDirectionCharacter(this, _EventList[key - 1]);
		}
	}

	public class DirectionCharacter_Callback : Transformer_Callback
	{
		DirectionCharacter _DirectionCharacter;

		public DirectionCharacter_Callback(DirectionCharacter directionCharacter)
		{
			_DirectionCharacter = directionCharacter;
		}

		/// <summary>
		/// Callback indexes below 2 are ignored, and index i from 2 on becomes key i-2, so index 3
		/// gives key 1, the first cue. The last key, equal to the cue count, comes from
		/// OnCompleteEventDone instead.
		/// </summary>
		public override void OnOneEventDone(int index, TransformerEvent eventValue)
		{
			if (index >= 2)
			{
				_DirectionCharacter.OnKey(index - 2);
			}
		}

		public override void OnCompleteEventDone(TransformerEvent eventValue)
		{
			_DirectionCharacter.OnKey(_DirectionCharacter._EventList.Count);
		}
	}

	/// <summary>
	/// Read order must match SaveFile: the character, then its cues.
	/// </summary>
	public void LoadFile(BinaryReader br)
	{
		_IsPlayer = br.ReadBoolean();
		_PlayerTableID = br.ReadInt32();
		_MonsterTableID = br.ReadInt32();
		_ElementType = (ElementTypes)br.ReadInt32();
		// C# evaluates arguments left to right, so the three reads fill x, y and z in the order
		// SaveFile wrote them.
		_CreatePosition = new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
		_CreateRotation = br.ReadSingle();
		_CreateTime = br.ReadSingle();
		_DirectionTime = br.ReadSingle();
		// Clearing first makes a load replace the cues instead of appending to them.
		_EventList.Clear();
		int count = br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			DirectionCharacter_Event obj = new DirectionCharacter_Event();
			obj._EventType = (eDirectionCharacterEventType)br.ReadInt32();
			obj._EventTime = br.ReadSingle();
			// Strings use BinaryReader's length-prefixed format, which matches
			// BinaryWriter.Write(string) in SaveFile.
			obj._AssetName = br.ReadString();
			obj._AttachTarget = br.ReadString();
			obj._CharacterPosition = new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle());
			obj._CharacterRotation = br.ReadSingle();
			obj._MoveTime = br.ReadSingle();
			_EventList.Add(obj);
		}
	}

	public void SaveFile(BinaryWriter bw)
	{
		bw.Write(_IsPlayer);
		bw.Write(_PlayerTableID);
		bw.Write(_MonsterTableID);
		bw.Write((int)_ElementType);
		bw.Write(_CreatePosition.x);
		bw.Write(_CreatePosition.y);
		bw.Write(_CreatePosition.z);
		bw.Write(_CreateRotation);
		bw.Write(_CreateTime);
		bw.Write(_DirectionTime);
		bw.Write(_EventList.Count);
		// Cues are written in the list's current order, which is sorted only if OnPlay has run;
		// LoadFile accepts any order because OnPlay sorts again.
		foreach (DirectionCharacter_Event obj in _EventList)
		{
			bw.Write((int)obj._EventType);
			bw.Write(obj._EventTime);
			// BinaryWriter.Write(string) throws on null, so _AssetName and _AttachTarget must be
			// set, even to empty, before saving.
			bw.Write(obj._AssetName);
			bw.Write(obj._AttachTarget);
			bw.Write(obj._CharacterPosition.x);
			bw.Write(obj._CharacterPosition.y);
			bw.Write(obj._CharacterPosition.z);
			bw.Write(obj._CharacterRotation);
			bw.Write(obj._MoveTime);
		}
	}
}
