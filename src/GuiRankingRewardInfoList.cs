/*
 * Shows rank-battle rewards in a draggable list that reuses a fixed pool of row objects through
 * the adapter. The first enable builds rewardList from RankBattleRewardData, taking rank rewards
 * or join rewards according to type. It then sets the adapter's maximum size and fills every
 * pooled row, and later enables call ReGernerater instead. InputItemData maps each row index to a
 * rewardList entry and hides rows past the end, while SetListItemData writes the labels and icons.
 * Disabling snaps the list back to its start position.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiRankingRewardInfoList : UIAdapterManager, UIAdapterInterface
{
	public enum ListType
	{
		RankReward = 0,
		JoinReward = 1,
	}

	public ListType type;
	private BetterList<RankRewadItem> rewardList = new BetterList<RankRewadItem>();

	public override void Awake()
	{
		base.Awake();
		SetInterface(this);
	}

	public void OnDestory()
	{
		rewardList.Clear();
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
				// Rows are filled one at a time: with 8 pooled rows and 3 rewards, rows 0 to 2
				// show data and rows 3 to 7 are hidden.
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

			// Rows whose index is at or past the data count are deactivated, so short lists leave
			// no stale rows visible.
			if (index < rewardList.size)
			{
				adapter.GetItemObject(index).SetActive(true);

				// ここでリストにデータを反映させる
				SetListItemData(adapter.GetItemObject(index), rewardList[index]);
			}
			else
			{
				adapter.GetItemObject(index).SetActive(false);
			}
		}
	}

	public void CreateItemList()
	{
		rewardList.Clear();

		// If the reward table is not loaded, the list stays empty and the adapter's maximum size
		// becomes 0.
		if (ScriptSingleton<RankBattleRewardData>.Verify())
		{
			List<RankRewadItem> dataList = null;

			if (type == ListType.RankReward)
			{
				dataList = ScriptSingleton<RankBattleRewardData>.Instant.GetRankRewardData();
			}
			else
			{
				dataList = ScriptSingleton<RankBattleRewardData>.Instant.GetJoinRewardData();
			}

			for (int i = 0; i < dataList.Count; i++)
			{
				RankRewadItem data = dataList[i];
				rewardList.Add(data);
			}
		}

		adapter.DragItem_MaxSize = rewardList.size;
	}

	public void Reposition()
	{
		if (adapter != null)
		{
			adapter.AdapterPositionResetInstant();
		}
	}

	private void SetListItemData(GameObject target, RankRewadItem data)
	{
		// Entries with index 0 or below leave the row's current contents as they are.
		if (data.index > 0)
		{
			Transform childObj = target.transform.FindChild("Label_Ranking");

			if (childObj != null)
			{
				childObj.GetComponent<UILabel>().text = data.rankName;
			}

			childObj = target.transform.FindChild("LabelReward_1ea/Label_Reward1");

			if (childObj != null)
			{
				childObj.GetComponent<UILabel>().text = data.rankRewardName;
			}

			// Slot names are 1-based, so postIndex entry 0 fills "ItemSlot_1".
			for (int i = 0; i < data.postIndex.Length; i++)
			{
				childObj = target.transform.FindChild("ItemSlot_" + (i + 1).ToString());

				if (childObj != null)
				{
					string path;

					UITexture texture = childObj.GetComponent<UITexture>();

					path = data.GetIconPath(i);

					// A slot without an icon path is hidden, so a reused row does not keep an
					// earlier reward's icon.
					if (!string.IsNullOrEmpty(path) && texture != null)
					{
						texture.enabled = true;

						SetTexture(path, texture);
					}
					else
					{
						texture.enabled = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Loads the asset by path and assigns it only when it is a Texture2D; otherwise the slot keeps
	/// its current texture.
	/// </summary>
	private void SetTexture(string path, UITexture texture)
	{
		Texture2D Texture = null;

		Texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;

		if (Texture != null && texture != null)
		{
			texture.mainTexture = Texture;
		}
	}
}
