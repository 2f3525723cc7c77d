/*
 * Fills the card shown when the gacha card opens. The Assign methods store the data and the
 * soul-card flag. Start reads them once to fill the ItemCardUI(New) child through GuiCardDataSet,
 * so anything assigned after Start does not change the card. NotifyActiveFinish turns off the idle
 * shine effect. PlayCardUpgrade starts or skips the upgrade direction, and IsUpgradeFinish polls
 * it.
 */
using UnityEngine;

public class GachaItemCardOpen : MonoBehaviour 
{
	private GameObject fxShineIdle = null;

	private GuiCardControl		classGuiCardControl = null;
	private GuiCardDataSet		classGuiCardDataSet = null;
	private GuiCardDirection	compCardDirection = null;

	//----------------------------
	// Data.
	//----------------------------
	private SoulCardData soulCardData = null;
	private ItemEquipmentData itemCardData = null;
	private ItemGrowthStoneData stoneData = null;
	private bool soulCardGacha = false;

	void Awake()
	{
		fxShineIdle = transform.FindChild("fx_gacha_end02").gameObject;
	}

	void Start()
	{
		#region Test Code.
		GameObject objItemInfoUI = transform.FindChild("ItemCardUI(New)").gameObject;
		classGuiCardControl = objItemInfoUI.GetComponent<GuiCardControl>();
		classGuiCardDataSet = objItemInfoUI.GetComponent<GuiCardDataSet>();
		compCardDirection = objItemInfoUI.GetComponent<GuiCardDirection>();
		
		if (classGuiCardControl != null)
		{
			// A soul card is used only when the flag is set. Otherwise an item card is chosen
			// before a growth stone. If nothing matches, including a set flag with no soul card,
			// ShowCard(true, 4) runs instead.
			if (soulCardGacha == true && soulCardData != null)
			{
				if (classGuiCardDataSet != null)
				{
					classGuiCardDataSet.AssignMonsterCard(soulCardData, true);
				}
			}
			else if (soulCardGacha == false && itemCardData != null)
			{
				if (classGuiCardDataSet != null)
				{
					classGuiCardDataSet.AssignItemCard(itemCardData, true);
				}
			}
			else if (soulCardGacha == false && stoneData != null)
			{
				if (classGuiCardDataSet != null)
				{
					// A growth stone is shown with its amount label set to 1.
					classGuiCardDataSet.AssignItemCard(stoneData, true).SetLabelAmount(1);
				}
			}
			else
			{
				classGuiCardControl.ShowCard(true, 4);
			}
		}
		#endregion
	}

	void Update()
	{
	}

	void OnEventOpenStart()
	{

    }

	public void	AssignSoulCard(SoulCardData cardData)
    {
		soulCardData = cardData;
    }

	public void	AssignItemCard(ItemEquipmentData itemData)
    {
		itemCardData = itemData;
    }

	public void AssignGrowthStone(ItemGrowthStoneData stoneData)
    {
		this.stoneData = stoneData;
    }

	public void AssignAttribute(bool soulCardGacha, int starCount)
	{
		this.soulCardGacha = soulCardGacha;
	}

	public void NotifyActiveFinish()
	{
		fxShineIdle.SetActive(false);
    }

	/// <summary>
	/// Returns without playing when the direction component is missing or only a growth stone is
	/// held. An item marked NotAutoReinforce ends the direction at once instead of playing it.
	/// </summary>
	public void	PlayCardUpgrade()
	{
		if (compCardDirection == null)
			return;
		if (soulCardData == null && itemCardData == null)
			return;
		if (itemCardData != null && itemCardData.NotAutoReinforce == true)
		{
			compCardDirection.ForceDirectionEnd();
			return;
        }
		else
		{
			compCardDirection.PlayGachaCardUpgraeDirection();
		}
	}

	/// <summary>
	/// Returns false when the direction component is missing.
	/// </summary>
	public	bool IsUpgradeFinish()
	{
		if (compCardDirection == null)
			return false;

		return compCardDirection.IsDirectionEnd();
	}
}
