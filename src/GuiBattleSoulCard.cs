/*
 * Card for a soul reward. It holds one SoulCardData, shows it as a monster card and reports a
 * count of 1. Upgrade, AutoSell and Combine set the base flags when the passed data matches by
 * Compare, and ShowStatus displays them.
 */
using UnityEngine;

internal sealed class GuiBattleSoulCard : GuiBattleCard
{
	#region Property

	public override CardTypes CardType
	{
		get
		{
			return CardTypes.Soul;
		}
	}

	#endregion
	
	#region Field
	private SoulCardData soulCardData;
	
	#endregion
	
	#region Constructor
	
	public GuiBattleSoulCard(SoulCardData soulCardData, GameObject cardObject)
		: base(cardObject)
	{
		this.soulCardData = soulCardData;
	}
	
	#endregion
	
	#region Method

	/// <summary>
	/// Shows or hides the object, and the data is reassigned each time the card is shown.
	/// </summary>
	public override void Show(bool show, bool status)
	{
		cardObject.SetActive(show);

		//이곳에서 메모리와 연결된 데이터 객체를 사용중단.
		if (show == true)
		{
			if (cardDataSet != null)
			{
				cardDataSet.AssignMonsterCard(soulCardData, true);

				if (status == true)
				{
					ShowStatus();
				}
			}
		}
    }

	public override int GetIndex()
	{
		return soulCardData.TableIndex;
	}
	
	public override int GetCount()
	{
		return 1;
	}
	
	public override int GetLocalID()
	{
		return soulCardData.LocalID;
	}
	
	/// <summary>
	/// Swaps the data first, so the card holds the new soul even when the display was not refreshed
	/// and false is returned.
	/// </summary>
	public bool Change(SoulCardData changeCardData)
	{
		this.soulCardData = changeCardData;
		
		if (cardDataSet != null)
		{
			cardDataSet.AssignMonsterCard(changeCardData, true);
			return true;
		}

		return false;
	}

	public bool Upgrade(SoulCardData upgradeCardData)
	{
		if(soulCardData.Compare(upgradeCardData) == true)
		{
			upgrade = true;
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Only Compare decides here, while the item version also checks table index and count.
	/// </summary>
	public bool NewCard(SoulCardData newCardData)
	{
		if(soulCardData.Compare(newCardData) == true)
		{
			return true;
		}

		return false;
	}
	
	public bool AutoSell(SoulCardData sellCardData)
	{
		if(soulCardData.Compare(sellCardData) == true)
		{
			autoSell = true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Copies NewItemInstant so that ShowStatus skips the reinforce title when the combine produced
	/// a new item.
	/// </summary>
	public bool Combine(SoulCardData combineCardData)
	{
		if(soulCardData.Compare(combineCardData) == true)
		{
			combine = true;
			combineNewItem = combineCardData.NewItemInstant;

			return true;
		}

		return false;
	}
	
	#endregion
}
