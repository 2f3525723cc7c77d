/*
 * Card for an item reward. It keeps one ItemData and shows it through the data set component. When
 * a given item matches its own by Compare, it marks status flags. Upgrade and AutoSell set flags
 * that ShowStatus reads on the next Show with status true.
 */
using UnityEngine;

internal sealed class GuiBattleItemCard : GuiBattleCard
{
	#region Property

	public override CardTypes CardType
	{
		get
		{
			return CardTypes.Item;
		}
	}

	#endregion
	
	#region Field
	private ItemData	itemData;
	
	#endregion

	#region Constructor

	public GuiBattleItemCard(ItemData itemData, GameObject cardObject)
		: base(cardObject)
	{
		this.itemData = itemData;
	}

	#endregion

	#region Method

	/// <summary>
	/// Data is assigned only when the card is shown and the data set exists. Status markers need
	/// both of these plus status true.
	/// </summary>
	public override void Show(bool show, bool status)
	{
		cardObject.SetActive(show);

		//이곳에서 메모리와 연결된 데이터 객체를 사용중단.
		if (show == true)
		{
			if (cardDataSet != null)
			{
				cardDataSet.AssignItemCard(itemData, true);

				if (status == true)
				{
					ShowStatus();
				}
			}
		}
    }

	public override int GetIndex()
	{
		return itemData.TableIndex;
	}

	public override int GetCount()
	{
		return itemData.Count;
	}

	public override int GetLocalID()
	{
		return itemData.LocalID;
	}

	public ItemData	GetCard()
	{
		return itemData;
	}
	
	/// <summary>
	/// Replaces the held data even when no data set exists. The return value only tells whether the
	/// display was refreshed.
	/// </summary>
	public bool Change(ItemData changeCardData)
	{
		this.itemData = changeCardData;
		
		if (cardDataSet != null)
		{
			cardDataSet.AssignItemCard(changeCardData, true);
			return true;
		}

		return false;
	}

	public bool Upgrade(ItemData upgradeCardData)
	{
		if(itemData.Compare(upgradeCardData) == true)
		{
			upgrade = true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Besides Compare, this also requires the same table index and count. It sets no flag.
	/// </summary>
	public bool NewCard(ItemData newCardData)
	{
		if(itemData.Compare(newCardData) == true)
		{
			//item의 경우 수정하기로 하였다.
			if(itemData.TableIndex == newCardData.TableIndex &&
				itemData.Count == newCardData.Count)
			{
				return true;
			}
		}

		return false;
	}

	public bool AutoSell(ItemData sellCardData)
	{
		if(itemData.Compare(sellCardData) == true)
		{
			autoSell = true;
			return true;
		}

		return false;
	}
	
	#endregion
}
