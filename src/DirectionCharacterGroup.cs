/*
 * Owns the character list of one cutscene track and passes Update, OnPlay, OnPause and OnStop on
 * to every character, so each one keeps its own timer. Saving and loading hand each record to
 * DirectionCharacter in list order.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The characters track of a cutscene; each character runs its own cue timer.
/// </summary>
public class DirectionCharacterGroup
{
	List<DirectionCharacter> _DirectionCharacterList = new List<DirectionCharacter>();

	public void Update(float deltaTime)
	{
		foreach (DirectionCharacter obj in _DirectionCharacterList)
		{
			obj.Update(deltaTime);
		}
	}

	public DirectionCharacter CreateDirectionCharacter()
	{
		DirectionCharacter obj = new DirectionCharacter();
		// The new character starts with default fields and no cues, and its timer is not played
		// until the group's next OnPlay.
		_DirectionCharacterList.Add(obj);
		return obj;
	}

	public bool RemoveDirectionCharacter(DirectionCharacter directionCharacter)
	{
		// Returns false when the character is not in the list; a removed character's timer is no
		// longer updated.
		return _DirectionCharacterList.Remove(directionCharacter);
	}

	public int GetDirectionCharacterCount()
	{
		return _DirectionCharacterList.Count;
	}

	public DirectionCharacter GetDirectionCharacter_byIndex(int Index)
	{
		// An out-of-range index gives null instead of throwing.
		if (Index < 0 || Index >= _DirectionCharacterList.Count)
		{
			return null;
		}
		return _DirectionCharacterList[Index];
	}

	public void OnPlay()
	{
		foreach (DirectionCharacter obj in _DirectionCharacterList)
		{
			obj.OnPlay();
		}
	}

	public void OnPause()
	{
		foreach (DirectionCharacter obj in _DirectionCharacterList)
		{
			obj.OnPause();
		}
	}

	public void OnStop()
	{
		foreach (DirectionCharacter obj in _DirectionCharacterList)
		{
			obj.OnStop();
		}
	}

	/// <summary>
	/// Int32 count, then each character; the list is replaced.
	/// </summary>
	public void LoadFile(BinaryReader br)
	{
		_DirectionCharacterList.Clear();
		int count = br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			DirectionCharacter obj = new DirectionCharacter();
			obj.LoadFile(br);
			_DirectionCharacterList.Add(obj);
		}
	}

	public void SaveFile(BinaryWriter bw)
	{
		bw.Write(_DirectionCharacterList.Count);
		foreach (DirectionCharacter obj in _DirectionCharacterList)
		{
			obj.SaveFile(bw);
		}
	}
}
