/*
 * Shows a draggable ranking list (top 100, own rank or friends) that reuses pooled rows through
 * the adapter. CreateItemList copies the session's RankBattleData list at listTypeIndex into
 * rankList and finds the player's own entry by nickname to work out the scroll target myOrder.
 * Each visible row is filled through GuiRankingUserListItem.SetRankData. Data requests and the "no
 * ranking" comment go through the parent GuiRankingPopup. For lists other than top 100, the first
 * init sends a request; every later enable re-requests data for any list type.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiRankingUserDragList : UIAdapterManager, UIAdapterInterface
{
	public enum ListType
	{
		Top100 = 0,
		MyLank = 1,
		FriendLank = 2,
	}

	public int listTypeIndex = 0;
	public ListType type = ListType.Top100;

	private BetterList<RBRankData> rankList = new BetterList<RBRankData>();

	private int myOrder;

	public override void Awake()
	{
		base.Awake();
		SetInterface(this);
	}

	public void OnDestory()
	{
		rankList.Clear();
	}

	public void OnEnable()
	{
		if (!Varify)
		{
			Init();
		}
		else
		{
			// ランキングデータ再要求
			SendPacketForGetData();
		}
	}

	private void OnDisable()
	{
		// リポジションして初期位置に揃える
		Reposition();
	}

	public void Init()
	{
		if (adapter.Verify)
		{
			CreateItemList();

			// リスト作成
			for (int i = 0; i < adapter.DragItem_ListSize; i++)
			{
				InputItemData(i, 1);
			}

			// 初期化
			Varify = true;

			// 一位以外はサーバーからデータをもらう
			if (type != ListType.Top100)
			{
				SendPacketForGetData();
			}

			if (type == ListType.Top100)
			{
				SetActiveNoRankingComment(false);
			}
		}
	}

	public override void ReInputData()
	{
		base.ReInputData();

		if (type == ListType.MyLank)
		{
			// Any SpringPanel on the panel is removed first, so its movement does not pull the
			// list away from the forced position.
			UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);

			SpringPanel spPanel = panel.gameObject.GetComponent<SpringPanel>();

			if (spPanel != null)
			{
				Object.Destroy(spPanel);
			}

			adapter.AdapterForcePosition(myOrder);
		}
	}

	public void InputItemData(int startIndex, int size)
	{
		// 指定されたリストと要素数の通りにリストを更新する
		for (int i = 0; i < size; i++)
		{
			int index = startIndex + i;

			if (index < rankList.size)
			{
				adapter.GetItemObject(index).SetActive(true);

				RBRankData rank = rankList[index];

				adapter.GetItemObject(index).GetComponent<GuiRankingUserListItem>().SetRankData(rank);
			}
			else
			{
				adapter.GetItemObject(index).SetActive(false);
			}
		}
	}

	public void CreateItemList()
	{
		rankList.Clear();

		if (MonoSingleton<NetworkSession>.Instant.Data != null)
		{
			List<RBRankData> dataList = MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.GetListData(listTypeIndex);

			// listSize is the last valid index; it is used only to clamp the own-rank scroll
			// target.
			int listSize = dataList.Count - 1;

			for (int i = 0; i < dataList.Count; i++)
			{
				RBRankData data = dataList[i];
				rankList.Add(data);

				// The own row is matched by nickname; if several entries match, the last one sets
				// myOrder.
				if (data.nickname.Equals(MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname))
				{
					myOrder = i;

					// The scroll target starts at the top when the own index is below 5, uses
					// listSize - 4 when the index is at or past listSize - 1, and otherwise sits
					// two rows above the index. With 20 entries (listSize 19), index 3 gives 0,
					// index 18 gives 15 and index 10 gives 8.
					if (myOrder < 5)
					{
						myOrder = 0;
					}
					else if (listSize - 1 <= myOrder)
					{
						myOrder = listSize - 4;
					}
					else
					{
						myOrder -= 2;
					}
				}
			}
		}

		adapter.DragItem_MaxSize = rankList.size;

		Debug.Log(type.ToString() + " ListSize" + rankList.size + " listindex " + listTypeIndex);

		// An empty list shows the parent popup's "no ranking" comment, and any data hides it.
		if (rankList.size == 0)
		{
			SetActiveNoRankingComment(true);
		}
		else
		{
			SetActiveNoRankingComment(false);
		}
	}

	public void SetActiveNoRankingComment(bool sw)
	{
		// Needs a GuiRankingPopup among the parents; the same holds for SendPacketForGetData.
		GuiRankingPopup rankPopupBehaviour = NGUITools.FindInParents<GuiRankingPopup>(gameObject);

		rankPopupBehaviour.SetActiveNoRankingComment(sw);
	}

	public void SendPacketForGetData()
	{
		GuiRankingPopup rankPopupBehaviour = NGUITools.FindInParents<GuiRankingPopup>(gameObject);

		rankPopupBehaviour.SendPacketGetRankListData(type, listTypeIndex);
	}

	public void Reposition()
	{
		if (adapter != null)
		{
			adapter.AdapterPositionResetInstant();
		}
	}
}
