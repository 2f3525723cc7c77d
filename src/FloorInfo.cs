using System.Collections.Generic;

/// <summary>
/// A floor of the spatiotemporal tower (BS_TOWERSET) with its rewards and the friends on it.
/// </summary>
public sealed class FloorInfo
{
	public sealed class RewardItem
	{
		public int Index { get; private set; }		// BS_POST_INFO index
		public int Amount { get; private set; }

		public RewardItem(int index, int amount)
		{
			Index = index;
			Amount = amount;
		}
	}

	public int Index { get; private set; }			// floor number, from 1
	public int SpotIdx_base { get; private set; }
	public RewardItem[] RewardItem_normalFloor { get; private set; }
	public RewardItem[] RewardItem_loopFloor { get; private set; }

	public FloorInfo(BS_TOWERSET table)
	{
		Index = table.index;
		SpotIdx_base = table.spotIndex;
		RewardItem_normalFloor = new RewardItem[BS_DATA.MAX_TOWERSET_BASE_POST_COUNT];
		for (int i = 0; i < RewardItem_normalFloor.Length; i++)
			RewardItem_normalFloor[i] = new RewardItem(table.basePostIndex[i], table.basePostCount[i]);
		RewardItem_loopFloor = new RewardItem[BS_DATA.MAX_TOWERSET_LOOP_POST_COUNT];
		for (int i = 0; i < RewardItem_loopFloor.Length; i++)
			RewardItem_loopFloor[i] = new RewardItem(table.loopPostIndex[i], table.loopPostCount[i]);
	}

	/// <summary>
	/// Friends of the tower friend list who stand on this floor, by character serial.
	/// </summary>
	public Dictionary<long, FriendData> FriendList
	{
		get
		{
			var list = new Dictionary<long, FriendData>();
			FriendList friends = MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList;
			for (int i = 0; i < friends.Count; i++)
			{
				FriendData friend = friends.GetDataByIndex(i);
				if (friend.TowerFloor == Index && !list.ContainsKey(friend.CharacterSerial))
					list.Add(friend.CharacterSerial, friend);
			}
			return list;
		}
	}
}
