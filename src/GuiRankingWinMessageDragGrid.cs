/*
 * Shows the win messages from the BS_RANK_BATTLE_MSG table in a draggable list of pooled rows.
 * CreateItemList loads every non-null table entry, sorts the entries by index and sizes the
 * adapter. InputItemData fills each visible row with its message, an even-row flag and whether the
 * row is the selected one. The selection itself lives on the parent GuiRankingWinMessagePopup and
 * is read and written through SelectMessage.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiRankingWinMessageDragGrid : UIAdapterManager, UIAdapterInterface
{
	private int selectIndex = 0;
	private List<BS_RANK_BATTLE_MSG> messageList = new List<BS_RANK_BATTLE_MSG>();

	private sealed class CompareByIndex : IComparer<BS_RANK_BATTLE_MSG>
	{
		public int Compare(BS_RANK_BATTLE_MSG A, BS_RANK_BATTLE_MSG B)
		{
			// Orders messages by ascending index.
			return (A.index < B.index) ? -1 : 1;
		}
	}

	public int SelectMessage
	{
		get
		{
			// Each get and set searches the parents again, so a GuiRankingWinMessagePopup ancestor
			// must exist.
			return NGUITools.FindInParents<GuiRankingWinMessagePopup>(gameObject).SelectMessage;
		}

		set
		{
			NGUITools.FindInParents<GuiRankingWinMessagePopup>(gameObject).SelectMessage = value;
		}
	}

	public override void Awake()
	{
		base.Awake();
		SetInterface(this);
	}

	public void OnDestory()
	{
		messageList.Clear();
	}

	public void OnEnable()
	{
		if (!Varify)
		{
			Init();
		}
		else
		{
			ReGernerater();
		}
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
		}
	}

	public void InputItemData(int startIndex, int size)
	{
		// 指定されたリストと要素数の通りにリストを更新する
		for (int i = 0; i < size; i++)
		{
			int index = startIndex + i;

			if (index < messageList.Count)
			{
				adapter.GetItemObject(index).SetActive(true);

				BS_RANK_BATTLE_MSG param = messageList[index];

				// Even rows (0, 2, 4 and so on) get true for the second argument. The third
				// argument is true only for the row whose message index equals the parent's
				// current selection.
				adapter.GetItemObject(index).GetComponent<GuiRankingWinMessageDragList>().SetListData(param, (index % 2 == 0), SelectMessage == param.index);
			}
			else
			{
				adapter.GetItemObject(index).SetActive(false);
			}
		}
	}

	public void CreateItemList()
	{
		messageList.Clear();

		int totalNum = MonoSingleton<Document>.Instant.Table.GetDataCount<BS_RANK_BATTLE_MSG>();

		for (int i = 0; i < totalNum; i++)
		{
			BS_RANK_BATTLE_MSG param = MonoSingleton<Document>.Instant.Table.GetData<BS_RANK_BATTLE_MSG>(i);

			// Null table entries are skipped, so the list can be shorter than the table count.
			if (param != null)
			{
				messageList.Add(param);
			}
		}

		messageList.Sort(new CompareByIndex());

		adapter.DragItem_MaxSize = messageList.Count;
	}
}
