/*
 * Holds one snapshot of friend-point figures, which are set together through Assign and zeroed by
 * the constructor and by Clear.
 */
using UnityEngine;

public class FriendPointInfoData
{
	public FriendPointInfoData()
	{
		AcceptFriendPoint = 0;
		CurrentFriendPoint = 0;
		HelperCount = 0;
	}

	public bool Valify
	{
		// This is true only after Assign has stored a positive HelperCount; after construction or
		// Clear it is false.
		get { return ( HelperCount > 0 ); }
	}

	public long AcceptFriendPoint { get; private set; } 		//즉시 충전 가능한 포인트
	public long CurrentFriendPoint { get; private set; }		//현재 보유한 전체 포인트
	public int HelperCount { get; private set; }				//보내준 사람 

	public void Assign(long acceptFriendPoint, long currentFriendPoint, int helperCount)
	{
		AcceptFriendPoint = acceptFriendPoint;
		CurrentFriendPoint = currentFriendPoint;
		HelperCount = helperCount;
	}

	public void Clear()
	{
		AcceptFriendPoint = 0;
		CurrentFriendPoint = 0;
		HelperCount = 0;
	}
}
