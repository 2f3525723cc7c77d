/*
 * Fills the card or slot UI components on the same GameObject from either a soul card (monster) or
 * an item. Each Assign method looks up the sibling components it needs, stores the data in its
 * public property and calls the matching Apply method. The Apply method then switches the UI mode
 * and pushes name, icons, grade, stats and level or experience onto the component. Apply methods
 * read only the stored data and the components cached by an earlier Assign call, so they can
 * refresh the view but must not run before one. Two plain structs at the end carry card upgrade
 * and level-up values.
 */
using UnityEngine;

public class GuiCardDataSet : MonoBehaviour
{
	/// <summary>
	/// The two data properties are independent: assigning an item never clears monsterData, and
	/// assigning a monster never clears itemData.
	/// </summary>
	public SoulCardData monsterData { get; private set; }
	public ItemData itemData { get; private set; }

	/// <summary>
	/// These component references are set only inside the Assign methods and stay null until the
	/// first such call.
	/// </summary>
	GuiItemSlotControl itemSlotUI;
	GuiCardControl itemCardUI;
	/// <summary>
	/// May stay null when the GameObject has no GuiCardDirection; the Apply methods then set the
	/// experience slider themselves.
	/// </summary>
	GuiCardDirection itemCardDirection;

	/// <summary>
	/// Does no component caching; lookups happen in each Assign call instead.
	/// </summary>
	void Awake()
	{

	}

	/// <summary>
	/// Looks up both components again on every call, then delegates all drawing to
	/// ApplyMonsterCard.
	/// </summary>
	public GuiCardControl AssignMonsterCard(SoulCardData data, bool isShowFront)
	{
		itemCardUI = GetComponent<GuiCardControl>();
		itemCardDirection = GetComponent<GuiCardDirection>();
		monsterData = data;

		return ApplyMonsterCard(isShowFront);
	}

	public GuiCardControl AssignItemCard(ItemData data, bool isShowFront)
	{
		itemCardUI = GetComponent<GuiCardControl>();
		itemCardDirection = GetComponent<GuiCardDirection>();
		itemData = data;

		return ApplyItemCard(isShowFront);
	}

	public GuiItemSlotControl AssignMonsterSlot(SoulCardData data)
	{
		itemSlotUI = GetComponent<GuiItemSlotControl>();
		monsterData = data;

		return ApplyMonsterSlot();
	}

	public GuiItemSlotControl AssignItemSlot(ItemData data)
	{
		itemSlotUI = GetComponent<GuiItemSlotControl>();
		itemData = data;

		return ApplyItemSlot();
	}

	/// <summary>
	/// When monsterData or its Data is null nothing is drawn, and the card keeps whatever it showed
	/// before.
	/// </summary>
	public GuiCardControl ApplyMonsterCard(bool isShowFront)
	{
		if(monsterData != null && monsterData.Data != null)
		{
			// The aux component is optional, and SetDefault resets it before the new values are
			// written.
			GuiCardControlAux uiAux = GetComponent<GuiCardControlAux>();
			if(uiAux != null)
				uiAux.SetDefault();

			itemCardUI.SwitchUIMode(GuiCardControl.Mode.Monster);
			itemCardUI.ShowCard(isShowFront, monsterData.Spec.frame);
			itemCardUI.SetAttribute(monsterData.Data.ElementType);
			itemCardUI.SetPetRole(monsterData.Spec.petClass);
			itemCardUI.SetPetGradeImg(monsterData.Spec.grade);
			itemCardUI.SetLabelPetLevel(monsterData.Data.Spec.level, monsterData.Spec.maxLevel);
			itemCardUI.SetLabelCardName(monsterData.Data.Name);
			itemCardUI.UpdateSoulCardStatInfo(monsterData);
			if(uiAux != null)
				uiAux.SetActiveNewIcon(monsterData.NewItemInstant);

			// The slider is set here only when isSyncPrevSpec is set or there is no direction
			// component. Otherwise the direction component receives the data instead. At the cap,
			// for example level 30 with maxLevel 30, the bar is switched to its max state rather
			// than shown as a ratio.
			if(monsterData.isSyncPrevSpec || itemCardDirection == null)
			{
				if(monsterData.Data.Spec.level >= monsterData.Spec.maxLevel)
					itemCardUI.ChangeSliderMax();
				else
					itemCardUI.SetSlider(monsterData.Spec.expPoint, monsterData.Spec.expCapacity);
			}
			else
				itemCardDirection.SetSoulCardData(monsterData);

			// Clears any option text left over from an earlier card.
			itemCardUI.SetLabelOption("");

			// The special skill must be null or a SkillActiveData, because this hard cast throws
			// on any other type.
			SkillActiveData skill = (SkillActiveData)monsterData.Data.GetSpecialSkill();
			// A skill without an icon path is treated like no skill, and the whole skill area is
			// hidden.
			if(skill != null && !string.IsNullOrEmpty(skill.IconPath))
			{
				itemCardUI.SetSkillIcon(skill.IconPath);
				itemCardUI.SetLabelSkill(SkillData.GetSkillExplainPetCard(skill));
			}
			else
			{
				itemCardUI.SetActiveMonsterSkill(false);
			}

			itemCardUI.SetCardIcon(monsterData.Resource.normalCardPath);
			itemCardUI.SetCardIconBackGround(monsterData.Data.ElementType);
		}

		return itemCardUI;
	}

	/// <summary>
	/// Hiding the next-level element happens before the null check, so it also runs when itemData
	/// is null.
	/// </summary>
	public GuiCardControl ApplyItemCard(bool isShowFront)
	{
		itemCardUI.SetActiveNextLevel(false);

		if(itemData != null)
		{
			GuiCardControlAux uiAux = GetComponent<GuiCardControlAux>();
			if(uiAux != null)
			    uiAux.SetDefault();

			// Item types without a case leave the card as reset above, with no mode switch.
			switch(itemData.ItemType)
			{
				case ItemData.ItemTypes.Equipment:	
				{
					itemCardUI.SwitchUIMode(GuiCardControl.Mode.ItemEquipment);
					itemCardUI.ShowCard(isShowFront, itemData.ItemFrame);

					// Equipment items are expected to be ItemEquipmentData; the cast throws
					// otherwise.
					ItemEquipmentData itemEquipment = (ItemEquipmentData)itemData;
					itemCardUI.SetLabelCardName(itemData.Name);
					itemCardUI.SetLabelAmount(itemData.Count);
					itemCardUI.SetCardIcon(itemData.GetCardPath	(NetworkSession.Instant.Data.Account));
					itemCardUI.SetCardIconBackGround(itemEquipment.ElementType);
					itemCardUI.SetAttribute(itemEquipment.ElementType);
					itemCardUI.SetSpriteStar(itemEquipment.Spec.grade);
					// The reinforce number is the level minus one, so a level 1 item shows 0.
					itemCardUI.SetReinforceNum(itemEquipment.Spec.level-1);

					// A user type other than these three leaves the job display unchanged.
					if(itemEquipment.UserType == ItemData.UserTypes.Knight)
						itemCardUI.SetChacterJob(AvatarData.JobType.Knight);
					else if(itemEquipment.UserType == ItemData.UserTypes.Assassin)
						itemCardUI.SetChacterJob(AvatarData.JobType.Assassin);
					else if(itemEquipment.UserType == ItemData.UserTypes.Wizard)
						itemCardUI.SetChacterJob(AvatarData.JobType.Wizard);

					itemCardUI.UpdateEquipStatInfo(itemEquipment);

					itemCardUI.SetActiveOptionLabel(false);

					if(uiAux != null)
						uiAux.SetActiveNewIcon(itemEquipment.NewItemInstant);

					if(itemEquipment.isSyncPrevSpec || itemCardDirection == null)
					{ 
						// The same level-minus-one value is compared with levelMaxValue. With
						// levelMaxValue 10, a level 11 item gives 10, which fills the bar.
						if((itemEquipment.Spec.level-1) >= itemEquipment.Spec.levelMaxValue)
							itemCardUI.ChangeSliderMax();
						else
							itemCardUI.SetSlider((float)itemEquipment.Spec.expPoint, (float)itemEquipment.Spec.expCapacity);
					}
					else
						itemCardDirection.SetItemCardData(itemEquipment);
				}
				break;
				case ItemData.ItemTypes.Potion:		
				{
					itemCardUI.SwitchUIMode(GuiCardControl.Mode.ItemPotion);
					itemCardUI.ShowCard(isShowFront, itemData.ItemFrame);

					itemCardUI.SetLabelCardName(itemData.Name);
					itemCardUI.SetLabelAmount(itemData.Count);
					itemCardUI.SetCardIcon(itemData.GetCardPath	(NetworkSession.Instant.Data.Account));
					itemCardUI.SetActiveAllSpecLabel(false);
					string strETC = GlobalUtility.MakeOptionTextForPotionItem(itemData.TableIndex);
					itemCardUI.SetLabelOptionETC(strETC);
				}
				break;
				case ItemData.ItemTypes.GrowthStone:	
				{
					itemCardUI.SwitchUIMode(GuiCardControl.Mode.ItemGrowthStone);
					itemCardUI.ShowCard(isShowFront, itemData.ItemFrame);

					itemCardUI.SetLabelCardName(itemData.Name);
					
					// On the battle result scene the amount is fixed at 1, whatever Count holds.
					if(ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.BattleResultScene))
						itemCardUI.SetLabelAmount(1);
					else
						itemCardUI.SetLabelAmount(itemData.Count);
					
					itemCardUI.SetCardIcon(itemData.GetCardPath	(NetworkSession.Instant.Data.Account));
					itemCardUI.SetActiveAllSpecLabel(false);

					ItemGrowthStoneData itemGrowthStone = (ItemGrowthStoneData)itemData;
					itemCardUI.SetSpriteStar(itemGrowthStone.Spec.grade);
					itemCardUI.SetAttribute(itemGrowthStone.ElementType);
					// The bar is drawn empty (0 of 1), while the gauge label shows enchantExpValue
					// with thousands separators.
					itemCardUI.SetSlider(0.0f, 1.0f);
					itemCardUI.SetLabelSldGage(GlobalUtility.Add2Comma(itemGrowthStone.Spec.enchantExpValue.ToString()));
					string strETC = GlobalUtility.MakeOptionTextForGrowthStone(itemGrowthStone.Spec.enchantExpValue);
					itemCardUI.SetLabelOptionETC(strETC);
				}
				break;
				case ItemData.ItemTypes.Money:		
				{
					// Money reuses the potion layout. The amount label gets 0, and the count goes
					// into the option text, so a Count of 500 shows "500 Gold".
					itemCardUI.SwitchUIMode(GuiCardControl.Mode.ItemPotion);
					itemCardUI.ShowCard(isShowFront, itemData.ItemFrame);

					itemCardUI.SetLabelCardName(itemData.Name);
					itemCardUI.SetLabelAmount(0);
					itemCardUI.SetLabelOptionETC(itemData.Count.ToString() + " Gold");
					itemCardUI.SetCardIcon(itemData.GetCardPath	(NetworkSession.Instant.Data.Account));
					itemCardUI.SetActiveAllSpecLabel(false);
				}
				break;
				default:	break;
			}
		}

		return itemCardUI;
	}

	/// <summary>
	/// Needs itemSlotUI from AssignMonsterSlot; does nothing beyond returning it when monsterData
	/// or its Data is null.
	/// </summary>
	public GuiItemSlotControl ApplyMonsterSlot()
	{
		if(monsterData != null && monsterData.Data != null)
		{
			itemSlotUI.SwitchUIMode(GuiItemSlotControl.Mode.Monster, monsterData.Spec.frame);
			// An EquipSlot of 0 sets the slot to its possible state and hides the equip comment;
			// any other value shows the comment.
			if(monsterData.EquipSlot == 0) 
			{
				itemSlotUI.SetStatePossible();
				itemSlotUI.SetActiveEquipComment(false);
			}
			else
				itemSlotUI.SetActiveEquipComment(true);

			itemSlotUI.SetLabelLevel(monsterData.Data.Spec.level, monsterData.Spec.maxLevel);

			itemSlotUI.SetPetRole(monsterData.Spec.petClass);
			itemSlotUI.SetPetGradeImg(monsterData.Spec.grade);
			itemSlotUI.SetPetAttribute(monsterData.Data.ElementType);
			itemSlotUI.SetActiveNew(monsterData.NewItemForSlot);
			itemSlotUI.SetSlotIcon(monsterData.Resource.normalIconPath);
		}

		return itemSlotUI;
	}

	/// <summary>
	/// Only Equipment, GrowthStone and Potion are drawn. Money and other types leave the slot
	/// exactly as it was.
	/// </summary>
	public GuiItemSlotControl ApplyItemSlot()
	{
		if(itemData != null)
		{
			if(itemData.ItemType == ItemData.ItemTypes.Equipment)
			{
				itemSlotUI.SwitchUIMode(GuiItemSlotControl.Mode.ItemEquipment, itemData.ItemFrame);

				// As in ApplyItemCard, the reinforce number below is the level minus one.
				ItemEquipmentData itemEquipment = (ItemEquipmentData)itemData;
				itemSlotUI.SetSlotIcon(itemEquipment.GetIconPath(NetworkSession.Instant.Data.Account));
				itemSlotUI.SetSlotIconBackGround(itemEquipment.ElementType);
				itemSlotUI.SetStarPoint(itemEquipment.Spec.grade);
				itemSlotUI.SetReinforceNum(itemEquipment.Spec.level-1);
				itemSlotUI.SetLabelAmount(itemEquipment.Count);
				itemSlotUI.SetEquipAttribute(itemEquipment.ElementType);
				itemSlotUI.SetActiveNew(itemEquipment.NewItemForSlot);
				itemSlotUI.SetActiveEquipComment(itemEquipment.IsEquip);
			}
			else if(itemData.ItemType == ItemData.ItemTypes.GrowthStone)
			{
				itemSlotUI.SwitchUIMode(GuiItemSlotControl.Mode.ItemGrowthStone, itemData.ItemFrame);

				ItemGrowthStoneData itemGrowthStone = (ItemGrowthStoneData)itemData;
				itemSlotUI.SetSlotIcon(itemGrowthStone.GetIconPath(NetworkSession.Instant.Data.Account));
				itemSlotUI.SetSlotIconBackGround(itemGrowthStone.ElementType);
				itemSlotUI.SetStarPoint(itemGrowthStone.Spec.grade);
				itemSlotUI.SetLabelAmount(itemGrowthStone.Count);
				itemSlotUI.SetEquipAttribute(itemGrowthStone.ElementType);
			}
			else if(itemData.ItemType == ItemData.ItemTypes.Potion)
			{
				itemSlotUI.SwitchUIMode(GuiItemSlotControl.Mode.ItemPotion, itemData.ItemFrame);

				ItemPotionData itemPotion = (ItemPotionData)itemData;
				itemSlotUI.SetSlotIcon(itemPotion.GetIconPath(NetworkSession.Instant.Data.Account));
				itemSlotUI.SetLabelAmount(itemPotion.Count);
			}
		}

		return itemSlotUI;
	}
}
/// <summary>
/// Holds one card's level and experience range plus current and increased values for four stats.
/// </summary>
public struct SCardUpgradeData
{
	public CardUpgradeType eCardType;

	public int iCurrLevel;
	public int iMaxLevel;

	public long lCurrExp;
	public long lTargetExp;
	public long lMaxExp;

	public int iCurrAtk;
	public int iCurrDef;
	public int iCurrHP;
	public int iCurrMP;

	public int iIncAtk;
	public int iIncDef;
	public int iIncHP;
	public int iIncMP;

	/// <summary>
	/// Parameters pair each stat's current and increase values (Atk, IncAtk, Def, IncDef, ...),
	/// while the fields group all current values first. Callers must follow the parameter order,
	/// not the field order.
	/// </summary>
	public SCardUpgradeData(CardUpgradeType eCardType, int iCurrLevel, int iMaxLevel, long lCurrExp, long lTargetExp, long lMaxExp,
		int iCurrAtk, int iIncAtk, int iCurrDef, int iIncDef, int iCurrHP, int iIncHP, int iCurrMP, int iIncMP)
	{
		this.eCardType = eCardType;

		this.iCurrLevel = iCurrLevel;
		this.iMaxLevel = iMaxLevel;

		this.lCurrExp = lCurrExp;
		this.lTargetExp = lTargetExp;
		this.lMaxExp = lMaxExp;

		this.iCurrAtk = iCurrAtk;
		this.iCurrDef = iCurrDef;
		this.iCurrHP = iCurrHP;
		this.iCurrMP = iCurrMP;

		this.iIncAtk = iIncAtk;
		this.iIncDef = iIncDef;
		this.iIncHP = iIncHP;
		this.iIncMP = iIncMP;
	}
}

/// <summary>
/// Pairs a card upgrade type with a count of levels gained.
/// </summary>
public struct SCardLevelUpData
{
	public CardUpgradeType eCardType;
	public int iUpLevel;

	public SCardLevelUpData(CardUpgradeType eCardType, int iUpLevel)
	{
		this.eCardType = eCardType;
		this.iUpLevel = iUpLevel;
	}
}
