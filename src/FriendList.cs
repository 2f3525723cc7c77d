/*
 * Keeps an ordered, in-memory list of FriendData entries with lookups and removals by serial, FB
 * serial, nickname or index. Add skips duplicates, and each remove or lookup scans in list order
 * and acts on the first match only. MaxCount is set by callers and only compared in IsMaxCount;
 * Add does not check it.
 */
using System;
using System.Collections.Generic;

public sealed class FriendList
{
	private List<FriendData> friendList = new List<FriendData>();
	public FriendList()
	{
	}

	public int Count
	{
		get { return friendList.Count; }
	}

	public int MaxCount { get; set; }

	public void Add(FriendData Data)
	{
		// Duplicates are judged by FriendData's Equals, so an entry that is already present is not
		// added twice.
		if( false == friendList.Contains( Data ) )
		{
			friendList.Add( Data );
		}
	}

	public void Remove(long UserSerial)
	{
		foreach( FriendData element in friendList )
		{
			if( UserSerial == element.Serial )
			{
				friendList.Remove( element );
				// Leaving the loop right after Remove is needed, because the foreach enumerator
				// would throw on its next step once the list has changed.
				break;
			}
		}
	}

	public void RemoveByFBSerial(string FBSerial)
	{
		foreach( FriendData element in friendList )
		{
			if( true == element.FBSerial.Equals( FBSerial ) )
			{
				friendList.Remove( element );
				break;
			}
		}
	}

	public void RemoveByNickName(string NickName)
	{
		foreach( FriendData element in friendList )
		{
			if( true == element.NickName.Equals( NickName ) )
			{
				friendList.Remove( element );
				break;
			}
		}
	}

	public FriendData GetData(long UserSerial)
	{
		foreach( FriendData element in friendList )
		{
			if( UserSerial == element.Serial )
			{
				return element;
			}
		}

		return null;
	}

	public FriendData GetDataByFBSerial(string FBSerial)
	{
		foreach( FriendData element in friendList )
		{
			if( true == element.FBSerial.Equals( FBSerial ) )
			{
				return element;
			}
		}

		return null;
	}

	public FriendData GetDataByIndex(int Index)
	{
		// An out-of-range index yields null instead of an exception, as the lookups by serial do.
		if( Index < 0 || Index >= friendList.Count )
			return null;

		return friendList[Index];
	}

	public bool IsMaxCount
	{
		// This is true only when Count equals MaxCount exactly, for example 50 and 50.
		get { return ( MaxCount == Count ) ? true : false; }
	}

	public bool Exist
	{
		get { return ( Count > 0 ) ? true : false; }
	}

	public void Clear()
	{
		friendList.Clear();
	}
}
