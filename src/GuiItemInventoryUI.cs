/*
 * Runs the item inventory screen. It finds its widgets by name through the UICollection taken in
 * Awake, and with them it fills equip slots, wallet and slot labels, job tabs and the sort menu. A
 * sort key picked in the popup maps to one of five nested comparers; OnSelectionChange saves the
 * key in PlayerSetting, sorts the account's ItemInventory with that comparer and regenerates the
 * four drag adapters. Reinforcing goes SetReinforceID (target), then SetReinforceMaterialID
 * (material), then SendUpgradePacket, with SetReinforceInit resetting it, and IsShowReinforcePupup
 * blocks new targets, cancel and auto-equip while set. Awake must run first, because the slot and
 * sort maps are filled there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuiItemInventoryUI : MonoBehaviour
{
	/// <summary>
	/// Orders by grade descending, then TableIndex descending, then Spec.level descending, then
	/// ElementType ascending. Grade, level and element are read only when both items are Equipment
	/// or both are GrowthStone. In any other pairing they stay 1, so only TableIndex decides.
	/// Growth stones have no level here, so theirs stays 1 on both sides. Example: grades 3 and 2
	/// give -1, so A comes first; equal grades with TableIndex 100 and 50 also put A first.
	/// </summary>
	private class CompareByHighGrade : global::System.Collections.Generic.IComparer<global::ItemData>
	{
		public int Compare(global::ItemData A, global::ItemData B)
		{
			int result = 0;
			int gradeA = 1;
			int gradeB = 1;
			int tableIndexA = A.TableIndex;
			int tableIndexB = B.TableIndex;
			int levelA = 1;
			int levelB = 1;
			int elementA = 1;
			int elementB = 1;
			if (A.ItemType == ItemData.ItemTypes.Equipment && B.ItemType == ItemData.ItemTypes.Equipment)
			{
				ItemEquipmentData itemEquipmentData = (ItemEquipmentData)(object)A;
				ItemEquipmentData itemEquipmentData2 = (ItemEquipmentData)(object)B;
				gradeA = itemEquipmentData.Spec.grade;
				gradeB = itemEquipmentData2.Spec.grade;
				levelA = itemEquipmentData.Spec.level;
				levelB = itemEquipmentData2.Spec.level;
				elementA = (int)itemEquipmentData.ElementType;
				elementB = (int)itemEquipmentData2.ElementType;
			}
			else if (A.ItemType == ItemData.ItemTypes.GrowthStone && B.ItemType == ItemData.ItemTypes.GrowthStone)
			{
				ItemGrowthStoneData itemGrowthStoneData = (ItemGrowthStoneData)(object)A;
				ItemGrowthStoneData itemGrowthStoneData2 = (ItemGrowthStoneData)(object)B;
				gradeA = itemGrowthStoneData.Spec.grade;
				gradeB = itemGrowthStoneData2.Spec.grade;
				elementA = (int)itemGrowthStoneData.ElementType;
				elementB = (int)itemGrowthStoneData2.ElementType;
			}
			if (gradeA == gradeB)
			{
				if (tableIndexA == tableIndexB)
				{
					if (levelA == levelB)
					{
						// Ties on every key fall through to 1, because elementA < elementB is
						// false; this method never returns 0.
						result = ((elementA < elementB) ? -1 : 1);
					}
					else
					{
						result = ((levelA > levelB) ? -1 : 1);
					}
				}
				else
				{
					result = ((tableIndexA > tableIndexB) ? -1 : 1);
				}
			}
			else
			{
				result = ((gradeA > gradeB) ? -1 : 1);
			}
			return result;
		}
	}

	private class CompareByLowGrade : IComparer<ItemData>
	{
		/// <summary>
		/// Mirrors CompareByHighGrade with every key ascending: lower grade, then lower TableIndex,
		/// then lower level, then lower ElementType comes first. Mixed item types are again ordered
		/// by TableIndex alone. Example: grades 1 and 4 give -1, so A comes first.
		/// </summary>
		public int Compare(ItemData A, ItemData B)
		{
			int result = 0;
			int gradeA = 1;
			int gradeB = 1;
			int tableIndexA = A.TableIndex;
			int tableIndexB = B.TableIndex;
			int levelA = 1;
			int levelB = 1;
			int elementA = 1;
			int elementB = 1;
			if (A.ItemType == ItemData.ItemTypes.Equipment && B.ItemType == ItemData.ItemTypes.Equipment)
			{
				ItemEquipmentData itemEquipmentData = (ItemEquipmentData)(object)A;
				ItemEquipmentData itemEquipmentData2 = (ItemEquipmentData)(object)B;
				gradeA = itemEquipmentData.Spec.grade;
				tableIndexA = itemEquipmentData.TableIndex;
				gradeB = itemEquipmentData2.Spec.grade;
				tableIndexB = itemEquipmentData2.TableIndex;
				levelA = itemEquipmentData.Spec.level;
				levelB = itemEquipmentData2.Spec.level;
				elementA = (int)itemEquipmentData.ElementType;
				elementB = (int)itemEquipmentData2.ElementType;
			}
			else if (A.ItemType == ItemData.ItemTypes.GrowthStone && B.ItemType == ItemData.ItemTypes.GrowthStone)
			{
				ItemGrowthStoneData itemGrowthStoneData = (ItemGrowthStoneData)(object)A;
				ItemGrowthStoneData itemGrowthStoneData2 = (ItemGrowthStoneData)(object)B;
				gradeA = itemGrowthStoneData.Spec.grade;
				tableIndexA = itemGrowthStoneData.TableIndex;
				gradeB = itemGrowthStoneData2.Spec.grade;
				tableIndexB = itemGrowthStoneData2.TableIndex;
				elementA = (int)itemGrowthStoneData.ElementType;
				elementB = (int)itemGrowthStoneData2.ElementType;
			}
			if (gradeA == gradeB)
			{
				if (tableIndexA == tableIndexB)
				{
					if (levelA == levelB)
					{
						result = ((elementA < elementB) ? -1 : 1);
					}
					else
					{
						result = ((levelA < levelB) ? -1 : 1);
					}
				}
				else
				{
					result = ((tableIndexA < tableIndexB) ? -1 : 1);
				}
			}
			else
			{
				result = ((gradeA < gradeB) ? -1 : 1);
			}
			return result;
		}
	}

	private class CompareByStikingPower : IComparer<ItemData>
	{
		/// <summary>
		/// Only a pair of Equipment items is ordered; any other pair returns 0. Higher
		/// Spec.attackPoint comes first, then higher TableIndex, then lower ElementType. Example:
		/// attack 120 and 80 give -1; equal attack with TableIndex 7 and 9 gives 1, putting B
		/// first.
		/// </summary>
		public int Compare(ItemData A, ItemData B)
		{
			int result = 0;
			if (A.ItemType == ItemData.ItemTypes.Equipment && B.ItemType == ItemData.ItemTypes.Equipment)
			{
				ItemEquipmentData itemEquipmentData = (ItemEquipmentData)(object)A;
				ItemEquipmentData itemEquipmentData2 = (ItemEquipmentData)(object)B;
				if (itemEquipmentData.Spec.attackPoint == itemEquipmentData2.Spec.attackPoint)
				{
					if (itemEquipmentData.TableIndex == itemEquipmentData2.TableIndex)
					{
						result = ((itemEquipmentData.ElementType < itemEquipmentData2.ElementType) ? (-1) : 1);
					}
					else
					{
						result = ((itemEquipmentData.TableIndex > itemEquipmentData2.TableIndex) ? (-1) : 1);
					}
				}
				else
				{
					result = ((itemEquipmentData.Spec.attackPoint > itemEquipmentData2.Spec.attackPoint) ? (-1) : 1);
				}
			}
			return result;
		}
	}

	private class CompareByDefensivePower : IComparer<ItemData>
	{
		/// <summary>
		/// Same scheme as the attack comparer, keyed on Spec.defencePoint: higher defence first,
		/// then higher TableIndex, then lower ElementType. A pair that is not both Equipment
		/// returns 0.
		/// </summary>
		public int Compare(ItemData A, ItemData B)
		{
			int result = 0;
			if (A.ItemType == ItemData.ItemTypes.Equipment && B.ItemType == ItemData.ItemTypes.Equipment)
			{
				ItemEquipmentData itemEquipmentData = (ItemEquipmentData)(object)A;
				ItemEquipmentData itemEquipmentData2 = (ItemEquipmentData)(object)B;
				if (itemEquipmentData.Spec.defencePoint == itemEquipmentData2.Spec.defencePoint)
				{
					if (itemEquipmentData.TableIndex == itemEquipmentData2.TableIndex)
					{
						result = ((itemEquipmentData.ElementType < itemEquipmentData2.ElementType) ? (-1) : 1);
					}
					else
					{
						result = ((itemEquipmentData.TableIndex > itemEquipmentData2.TableIndex) ? (-1) : 1);
					}
				}
				else
				{
					result = ((itemEquipmentData.Spec.defencePoint > itemEquipmentData2.Spec.defencePoint) ? (-1) : 1);
				}
			}
			return result;
		}
	}

	private class CompareByEnchantLevel : IComparer<ItemData>
	{
		/// <summary>
		/// Same scheme keyed on Spec.level: higher level first, then higher TableIndex, then lower
		/// ElementType. A pair that is not both Equipment returns 0.
		/// </summary>
		public int Compare(ItemData A, ItemData B)
		{
			int result = 0;
			if (A.ItemType == ItemData.ItemTypes.Equipment && B.ItemType == ItemData.ItemTypes.Equipment)
			{
				ItemEquipmentData itemEquipmentData = (ItemEquipmentData)(object)A;
				ItemEquipmentData itemEquipmentData2 = (ItemEquipmentData)(object)B;
				if (itemEquipmentData.Spec.level == itemEquipmentData2.Spec.level)
				{
					if (itemEquipmentData.TableIndex == itemEquipmentData2.TableIndex)
					{
						result = ((itemEquipmentData.ElementType < itemEquipmentData2.ElementType) ? (-1) : 1);
					}
					else
					{
						result = ((itemEquipmentData.TableIndex > itemEquipmentData2.TableIndex) ? (-1) : 1);
					}
				}
				else
				{
					result = ((itemEquipmentData.Spec.level > itemEquipmentData2.Spec.level) ? (-1) : 1);
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Preview character given through SetCharacterControl. The costume and underwear handlers
	/// check it for null, so they do nothing to the model until it is set.
	/// </summary>
	private PlayerCharacter player;

	private UICollection itemInventoryUI;

	/// <summary>
	/// Best candidate per equipment part found by OnAutoEquip. Each call sends one of these and
	/// removes it, leaving the rest here; the next call clears and rebuilds the whole map.
	/// </summary>
	public Dictionary<ItemEquipmentData.PartsTypes, ItemEquipmentData> autoEquipDict = new Dictionary<ItemEquipmentData.PartsTypes, ItemEquipmentData>();

	/// <summary>
	/// Part type to the name of its slot child under Object_EquipSlots. Filled in Awake. Reading a
	/// part that is not among the ten keys throws KeyNotFoundException.
	/// </summary>
	private Dictionary<ItemEquipmentData.PartsTypes, string> equipSlotObjectDict = new Dictionary<ItemEquipmentData.PartsTypes, string>();

	/// <summary>
	/// Sort key string to comparer. The keys are the same strings SetPopupList offers as menu
	/// items.
	/// </summary>
	private Dictionary<string, IComparer<ItemData>> Comparers = new Dictionary<string, IComparer<ItemData>>();

	/// <summary>
	/// Item being reinforced; 0 means none. SendUpgradePacket sends only when this,
	/// ReinforceMaterialID and the amount are all positive.
	/// </summary>
	public int ReinforceItemID
	{
		get;
		private set;
	}

	public int ReinforceItemAmount
	{
		get;
		set;
	}

	public int ReinforceMaterialID
	{
		get;
		private set;
	}

	/// <summary>
	/// Set true by SetReinforceID through SetReinforcePopupState and cleared only by
	/// SetReinforcePopupState(false). While true, SetReinforceID, OnReinforceCancel and OnAutoEquip
	/// return at once.
	/// </summary>
	public bool IsShowReinforcePupup
	{
		get;
		private set;
	}

	/// <summary>
	/// SetPartsObjectsName and InitalizeSortTypeList run here, so every slot and sort lookup works
	/// only after this point. Calling them again on the same instance would throw, because
	/// Comparers.Add rejects duplicate keys.
	/// </summary>
	private void Awake()
	{
		itemInventoryUI = GetComponent<UICollection>();
		SetPartsObjectsName();
		InitalizeSortTypeList();
	}

	/// <summary>
	/// OnEnable has already run once before Start on first activation, so this applies the saved
	/// sort selection again after every Awake has finished.
	/// </summary>
	private void Start()
	{
		OnEnable();
	}

	private void OnEnable()
	{
		// The saved key falls back to "10038", the grade-descending sort, when nothing is stored.
		string sortKey = ScriptSingleton<PlayerSetting>.Instant.GetString("ItemInventoryScene_SortKey", "10038");
		if (itemInventoryUI != null && itemInventoryUI.Varify)
		{
			itemInventoryUI.GetUIComponent<UIPopupListEX>("Object_PopupMenu").selection = sortKey;
		}
	}

	private void OnDestroy()
	{
		Comparers.Clear();
		autoEquipDict.Clear();
		equipSlotObjectDict.Clear();
	}

	public void SetCharacterControl(PlayerCharacter player)
	{
		this.player = player;
	}

	public void SetRotateCharacter(GameObject target)
	{
		itemInventoryUI.GetUIComponent<RotationTouchHorizion>("Object_CharacterRotate").rotateObject = target;
	}

	public void SetMajorAttribute()
	{
		SetAttribute("Sprite_MajorAttribute", MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.DefenceElementType);
		SetAttribute("Sprite_AttackAttribute", MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.AttackElementType);
	}

	public void SetAttribute(string attrSpriteName, ElementTypes attribute)
	{
		// A missing sprite leaves everything unchanged. An element outside the four mapped cases
		// hides the sprite instead of keeping an old icon.
		UISprite sprite = itemInventoryUI.GetSprite(attrSpriteName);
		if (!(sprite == null))
		{
			sprite.enabled = true;
			switch (attribute)
			{
			case ElementTypes.Fire:
				sprite.spriteName = "ItemCardicon_Attribute_Fire";
				break;
			case ElementTypes.Earth:
				sprite.spriteName = "ItemCardicon_Attribute_Land";
				break;
			case ElementTypes.Water:
				sprite.spriteName = "ItemCardicon_Attribute_Water";
				break;
			case ElementTypes.Wind:
				sprite.spriteName = "ItemCardicon_Attribute_Wind";
				break;
			default:
				sprite.enabled = false;
				break;
			}
		}
	}

	/// <summary>
	/// Turns the element effect on for each equipped card whose element matches the avatar's
	/// nonzero defence element. Right hand, underwear and costume slots never get it. Every found
	/// card's itemData is cast to ItemEquipmentData, so only equipment cards may sit under
	/// Object_EquipSlots.
	/// </summary>
	public void SetEquipMajorAttributeFx()
	{
		GameObject equipSlots = itemInventoryUI.GetUIGameObject("Object_EquipSlots");
		ElementTypes defenceElementType = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.DefenceElementType;
		for (int i = 0; i < equipSlots.transform.childCount; i++)
		{
			GuiCardDataSet cardDataSet = equipSlots.transform.GetChild(i).GetComponentInChildren<GuiCardDataSet>();
			if (!(cardDataSet != null))
			{
				continue;
			}
			if (defenceElementType != 0 && ((ItemEquipmentData)(object)cardDataSet.itemData).ElementType == defenceElementType && ((ItemEquipmentData)(object)cardDataSet.itemData).PartsType != ItemEquipmentData.PartsTypes.RightHand && ((ItemEquipmentData)(object)cardDataSet.itemData).PartsType != ItemEquipmentData.PartsTypes.Underwear && ((ItemEquipmentData)(object)cardDataSet.itemData).PartsType != ItemEquipmentData.PartsTypes.Costume)
			{
				cardDataSet.GetComponent<GuiItemSlotControl>().SetActiveElementFx(true);
			}
			else
			{
				cardDataSet.GetComponent<GuiItemSlotControl>().SetActiveElementFx(false);
			}
		}
	}

	/// <summary>
	/// A null item does nothing. The first time a part is shown, its slot UI is built from the
	/// prefab; after that the existing control is reactivated and given the new data.
	/// </summary>
	public void SetEquipSlot(ItemEquipmentData equipData)
	{
		if (equipData != null)
		{
			GuiItemSlotControl equipSlotControl = GetEquipSlotControl(equipData.PartsType);
			if (equipSlotControl == null)
			{
				GameObject equipSlots = itemInventoryUI.GetUIGameObject("Object_EquipSlots");
				Transform transform = equipSlots.transform.FindChild(equipSlotObjectDict[equipData.PartsType]);
				GameObject gameObject = AssetObject.CreateGameObject(ScriptSingleton<AssetFiles>.Instant.LoadAsset("GUI/ItemSlotUI(New).prefab"), transform);
				// SetUnEquipSlot finds the slot by this exact name, so the two must stay in step.
				gameObject.name = "EquipSlotUI_" + equipData.PartsType;
				gameObject.transform.localPosition = new Vector3(0f, -5.728897f, 0f);
				gameObject.transform.localScale = Vector3.one;
				// The prefab's own UIPanel is removed, and a drag-drop surface and a shifted
				// collider are added, so the card works as a drop target inside the equip panel.
				UnityEngine.Object.Destroy(gameObject.GetComponent<UIPanel>());
				gameObject.AddComponent<ItemInventoryDragDropSurface>();
				gameObject.GetComponent<BoxCollider>().center = new Vector3(-2.22f, 8.8f, -7f);
				gameObject.GetComponent<GuiCardDataSet>().AssignItemSlot(equipData).SetActiveEquipComment(false);
			}
			else
			{
				equipSlotControl.gameObject.SetActive(true);
				equipSlotControl.GetComponent<GuiCardDataSet>().AssignItemSlot(equipData).SetActiveEquipComment(false);
			}
		}
	}

	public void SetUnEquipSlot(ItemEquipmentData.PartsTypes type)
	{
		GameObject equipSlots = itemInventoryUI.GetUIGameObject("Object_EquipSlots");
		Transform slotParent = equipSlots.transform.FindChild(equipSlotObjectDict[type]);
		if (slotParent != null)
		{
			// Destroy takes effect at the end of the current frame, so the slot object can still
			// be found until then.
			Transform slotTransform = slotParent.FindChild("EquipSlotUI_" + type);
			if (slotTransform != null)
			{
				UnityEngine.Object.Destroy(slotTransform.gameObject);
			}
		}
	}

	/// <summary>
	/// Ignored when the item does not fit the avatar's job or a reinforce popup is already open.
	/// Otherwise it stores the target and its count, clears any chosen material and shows the item
	/// in the reinforce slot. Then it opens the enchant window with the item's upgrade gold and exp
	/// values and marks the popup as shown.
	/// </summary>
	public void SetReinforceID(ItemData data)
	{
		if (!data.CheckJobType(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job) || IsShowReinforcePupup)
		{
			return;
		}
		ReinforceItemID = data.ID;
		ReinforceItemAmount = data.Count;
		ReinforceMaterialID = 0;
		SetActiveReinforceExplain(true);
		SetActiveReinforceComment(false);
		SetActiveReinforcePanel(false);
		GuiCardDataSet component = itemInventoryUI.GetUIComponent<GuiCardDataSet>("Object_ReinforceSlot");
		component.gameObject.SetActive(true);
		component.AssignItemSlot(data).SetActiveEquipComment(false);
		SetLabelReinforceItemName(data.Name);
		MonoSingleton<JukeBox>.Instant.Play("UI_16", false);
		// data is cast to equipment without a type check, so only equipment should reach this
		// point.
		ItemEquipmentData itemEquipmentData = (ItemEquipmentData)(object)data;
		GuiItemInventoryReinforcePopup reinforcePopup = base.transform.FindChild("InventoryEnchantWindow(New)").GetComponent<GuiItemInventoryReinforcePopup>();
		reinforcePopup.TargetID = itemEquipmentData.ID;
		reinforcePopup.ShowDefaultPopup(itemEquipmentData.Spec.upgradeGold, itemEquipmentData.Spec.expPoint, itemEquipmentData.Spec.expCapacity);
		SetReinforcePopupState(true);
		// Checks the avatar's job tab and then locks the tabs. For a job that is neither Knight
		// nor Assassin, tab 3's collider is enabled here and disabled again by SetDisableJobTab.
		SetOnJobTab(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job);
		SetDisableJobTab(true);
		// Regenerating the adapters after the target changes lets the item lists reflect the new
		// reinforce state.
		SendGernerateMessageForDragPanel();
	}

	public void SetReinforceMaterialID(int id)
	{
		ReinforceMaterialID = id;
		SendGernerateMessageForDragPanel();
	}

	public void SetReinforcePopupState(bool show)
	{
		IsShowReinforcePupup = show;
	}

	/// <summary>
	/// Clears the IDs, the label and the slot, and shows the idle comment and panel again.
	/// IsShowReinforcePupup is left as it is.
	/// </summary>
	public void SetReinforceInit()
	{
		ReinforceItemID = 0;
		ReinforceItemAmount = 0;
		ReinforceMaterialID = 0;
		SetLabelReinforceItemName(string.Empty);
		SetActiveReinforceExplain(false);
		SetActiveReinforceComment(true);
		SetActiveReinforcePanel(true);
		itemInventoryUI.SetActive("Object_ReinforceSlot", false);
		SendGernerateMessageForDragPanel();
	}

	public void SetReinforceSlotReflash()
	{
		GuiCardDataSet component = itemInventoryUI.GetUIComponent<GuiCardDataSet>("Object_ReinforceSlot");
		if (component.itemData != null)
		{
			component.ApplyItemSlot().SetActiveEquipComment(false);
		}
	}

	/// <summary>
	/// Item mode offers only the two grade sorts and forces "10038" without saving it. Equipment
	/// mode offers all five keys and restores the saved key.
	/// </summary>
	public void SetPopupList(bool isItem)
	{
		List<string> items = new List<string>();
		string selection;
		if (isItem)
		{
			items.Add("10038");
			items.Add("10039");
			selection = "10038";
			itemInventoryUI.GetUIComponent<UIPopupListEX>("Object_PopupMenu").items = items;
			itemInventoryUI.GetUIComponent<UIPopupListEX>("Object_PopupMenu").selection = selection;
			return;
		}
		items.Add("10038");
		items.Add("10039");
		items.Add("10013");
		items.Add("10014");
		items.Add("10046");
		selection = ScriptSingleton<PlayerSetting>.Instant.GetString("ItemInventoryScene_SortKey", "10038");
		itemInventoryUI.GetUIComponent<UIPopupListEX>("Object_PopupMenu").items = items;
		itemInventoryUI.GetUIComponent<UIPopupListEX>("Object_PopupMenu").selection = selection;
	}

	public void SetLabelWallet(long gold, int dia, int ruby)
	{
		itemInventoryUI.SetLabel("Label_Gold", GlobalUtility.Add2Comma(gold));
		itemInventoryUI.SetLabel("Label_Dia", GlobalUtility.Add2Comma(dia));
		itemInventoryUI.SetLabel("Label_Ruby", GlobalUtility.Add2Comma(ruby));
	}

	public void SetLabelSlotCount()
	{
		ItemInventory itemInventory = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory;
		// Red markup is opened only when the item count exceeds the slot count. Example: 52 items
		// and 50 slots give "[ff0000]52[ffffff]/50[-]", while 30 and 50 give "30[ffffff]/50[-]".
		string text = ((itemInventory.DataCount > itemInventory.SlotCount) ? "[ff0000]" : string.Empty);
		text += itemInventory.DataCount;
		text = text + "[ffffff]" + "/";
		text = text + itemInventory.SlotCount + "[-]";
		itemInventoryUI.SetLabel("Label_SlotCount", text);
	}

	public void SetLabelReinforceItemName(string text)
	{
		// An empty or null name clears the label. Otherwise the label shows the localized heading
		// in brackets on one line and the name, white and in angle brackets, on the next.
		string label = ((!string.IsNullOrEmpty(text)) ? ("[" + Localization.instance.Get("10301") + "]\n[ffffff]<" + text + ">[-]") : string.Empty);
		itemInventoryUI.SetLabel("Label_ReinforceItemName", label);
	}

	public void SetActiveReinforceComment(bool sw)
	{
		itemInventoryUI.SetActive("Label_ReinforceComment", sw);
	}

	public void SetActiveReinforceExplain(bool sw)
	{
	}

	public void SetActiveReinforcePanel(bool sw)
	{
		itemInventoryUI.SetActive("Sprite_ReinforceBack", sw);
	}

	/// <summary>
	/// Only hides the first GuiCardInfoPopup found under the parent, through
	/// SetActiveObjectAll(false). It does nothing when none exists.
	/// </summary>
	public void SetActiveCardInfoPopup()
	{
		GuiCardInfoPopup componentInChildren = base.transform.parent.gameObject.GetComponentInChildren<GuiCardInfoPopup>();
		if (componentInChildren != null)
		{
			componentInChildren.SetActiveObjectAll(false);
		}
	}

	public void SetActiveReinforceMessage(bool sw)
	{
		itemInventoryUI.SetActive("Sprite_ReinforceSucess", sw);
	}

	/// <summary>
	/// sw goes straight to isEnabled, so true leaves the button enabled and false disables it.
	/// </summary>
	public void SetDisableReinforceButton(bool sw)
	{
		DisableButton(itemInventoryUI.GetImageButton("Button_Reinforce"), sw);
	}

	/// <summary>
	/// Tab children are named "ckb_InvenTab" plus a number: 1 for Knight, 2 for Assassin and 3 for
	/// every other job. The chosen tab is checked and its collider enabled.
	/// </summary>
	public void SetOnJobTab(AvatarData.JobType job)
	{
		string text = "ckb_InvenTab";
		GameObject jobTabs = itemInventoryUI.GetUIGameObject("Object_JobTabs");
		if (job == AvatarData.JobType.Knight)
		{
			jobTabs.transform.FindChild(text + 1).GetComponent<UICheckbox>().isChecked = true;
			jobTabs.transform.FindChild(text + 1).GetComponent<BoxCollider>().enabled = true;
		}
		else if (job == AvatarData.JobType.Assassin)
		{
			jobTabs.transform.FindChild(text + 2).GetComponent<UICheckbox>().isChecked = true;
			jobTabs.transform.FindChild(text + 2).GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			jobTabs.transform.FindChild(text + 3).GetComponent<UICheckbox>().isChecked = true;
			jobTabs.transform.FindChild(text + 3).GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// tabOff true disables tab 4's collider and false enables it. Tab 3's collider is disabled on
	/// every call.
	/// </summary>
	public void SetDisableJobTab(bool tabOff)
	{
		string text = "ckb_InvenTab";
		GameObject jobTabs = itemInventoryUI.GetUIGameObject("Object_JobTabs");
		jobTabs.transform.FindChild(text + 4).GetComponent<BoxCollider>().enabled = ((!tabOff) ? true : false);
		jobTabs.transform.FindChild(text + 3).GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Re-runs the saved sort, for example after the inventory has changed.
	/// </summary>
	public void ReSort()
	{
		string sortKey = ScriptSingleton<PlayerSetting>.Instant.GetString("ItemInventoryScene_SortKey", "10038");
		OnSelectionChange(sortKey);
	}

	/// <summary>
	/// Any tab type other than the three jobs is served by the general item adapter.
	/// </summary>
	public GuiItemSlotControl GetDragItem(ItemInventorySetDataDragItem.TabType type, int id)
	{
		switch (type)
		{
		case ItemInventorySetDataDragItem.TabType.Knight:
			return itemInventoryUI.GetUIComponent<ItemInventorySetDataDragItem>("Object_AdapterKnight").GetItemControl(id);
		case ItemInventorySetDataDragItem.TabType.Assissin:
			return itemInventoryUI.GetUIComponent<ItemInventorySetDataDragItem>("Object_AdapterAssissin").GetItemControl(id);
		case ItemInventorySetDataDragItem.TabType.Wizard:
			return itemInventoryUI.GetUIComponent<ItemInventorySetDataDragItem>("Object_AdapterWizard").GetItemControl(id);
		default:
			return itemInventoryUI.GetUIComponent<ItemInventorySetDataDragItem>("Object_AdapterItem").GetItemControl(id);
		}
	}

	/// <summary>
	/// Returns null when the slot child is missing. The map lookup itself throws for a part that is
	/// not mapped.
	/// </summary>
	public GuiItemSlotControl GetEquipSlotControl(ItemEquipmentData.PartsTypes type)
	{
		GameObject equipSlots = itemInventoryUI.GetUIGameObject("Object_EquipSlots");
		Transform transform = equipSlots.transform.FindChild(equipSlotObjectDict[type]);
		if (transform != null)
		{
			return transform.GetComponentInChildren<GuiItemSlotControl>();
		}
		return null;
	}

	public void SendGernerateMessageForDragPanel()
	{
		itemInventoryUI.GetUIComponent<ItemInventorySetDataDragItem>("Object_AdapterKnight").ReGernerater();
		itemInventoryUI.GetUIComponent<ItemInventorySetDataDragItem>("Object_AdapterAssissin").ReGernerater();
		itemInventoryUI.GetUIComponent<ItemInventorySetDataDragItem>("Object_AdapterWizard").ReGernerater();
		itemInventoryUI.GetUIComponent<ItemInventorySetDataDragItem>("Object_AdapterItem").ReGernerater();
	}

	/// <summary>
	/// The tutorial handler takes the same arguments as the network request, so the upgrade is
	/// routed there while a tutorial is playing.
	/// </summary>
	public void SendUpgradePacket(int amount)
	{
		if (ReinforceItemID > 0 && ReinforceMaterialID > 0 && amount > 0)
		{
			if (MonoSingleton<Tutorial>.Instant.IsPlaying)
			{
				MonoSingleton<Tutorial>.Instant.On_rq_item_upgrade(1, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID, ReinforceItemID, 1, ReinforceMaterialID, amount);
			}
			else
			{
				MonoSingleton<NetworkSession>.Instant.On_rq_item_upgrade(1, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID, ReinforceItemID, 1, ReinforceMaterialID, amount);
			}
		}
	}

	/// <summary>
	/// Cancelling is ignored while the popup is open; the reinforce state is reset only after it
	/// closes.
	/// </summary>
	public void OnReinforceCancel()
	{
		if (!IsShowReinforcePupup)
		{
			SetReinforceInit();
		}
	}

	/// <summary>
	/// Each visibility checkbox is shown only while that part is equipped. When checkedOn is true
	/// and a costume is equipped, the costume box is checked; the underwear box is never checked
	/// here.
	/// </summary>
	public void CheckIsShowCheckBox(bool checkedOn)
	{
		ItemEquipmentData costume = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.EquipmentSystem.GetParts(ItemEquipmentData.PartsTypes.Costume);
		ItemEquipmentData underwear = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.EquipmentSystem.GetParts(ItemEquipmentData.PartsTypes.Underwear);
		Transform costumeCheckbox = itemInventoryUI.GetUIGameObject("Object_ShowBox").transform.FindChild("ckb_Costume");
		Transform underwearCheckbox = itemInventoryUI.GetUIGameObject("Object_ShowBox").transform.FindChild("ckb_Underwear");
		costumeCheckbox.gameObject.SetActive(costume != null);
		underwearCheckbox.gameObject.SetActive(underwear != null);
		if (costume != null && costumeCheckbox.gameObject.activeSelf && checkedOn)
		{
			costumeCheckbox.GetComponent<UICheckbox>().isChecked = true;
		}
	}

	/// <summary>
	/// Applies check to the underwear box only when underwear is equipped and its box is visible.
	/// </summary>
	public void HideUnderwearCheckBox(bool check)
	{
		ItemEquipmentData underwear = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.EquipmentSystem.GetParts(ItemEquipmentData.PartsTypes.Underwear);
		Transform underwearCheckbox = itemInventoryUI.GetUIGameObject("Object_ShowBox").transform.FindChild("ckb_Underwear");
		if (underwear != null && underwearCheckbox.gameObject.activeSelf)
		{
			underwearCheckbox.GetComponent<UICheckbox>().isChecked = check;
		}
	}

	private void SetPartsObjectsName()
	{
		equipSlotObjectDict.Clear();
		equipSlotObjectDict.Add(ItemEquipmentData.PartsTypes.Arm, "Slot_8");
		equipSlotObjectDict.Add(ItemEquipmentData.PartsTypes.Chest, "Slot_3");
		equipSlotObjectDict.Add(ItemEquipmentData.PartsTypes.Foot, "Slot_9");
		equipSlotObjectDict.Add(ItemEquipmentData.PartsTypes.Head, "Slot_2");
		equipSlotObjectDict.Add(ItemEquipmentData.PartsTypes.LeftHand, "Slot_6");
		equipSlotObjectDict.Add(ItemEquipmentData.PartsTypes.RightHand, "Slot_1");
		equipSlotObjectDict.Add(ItemEquipmentData.PartsTypes.Leg, "Slot_4");
		equipSlotObjectDict.Add(ItemEquipmentData.PartsTypes.Shoulder, "Slot_7");
		equipSlotObjectDict.Add(ItemEquipmentData.PartsTypes.Underwear, "Slot_10");
		equipSlotObjectDict.Add(ItemEquipmentData.PartsTypes.Costume, "Slot_5");
	}

	private void InitalizeSortTypeList()
	{
		Comparers.Add("10038", new CompareByHighGrade());
		Comparers.Add("10039", new CompareByLowGrade());
		Comparers.Add("10013", new CompareByStikingPower());
		Comparers.Add("10014", new CompareByDefensivePower());
		Comparers.Add("10046", new CompareByEnchantLevel());
	}

	private void DisableButton(UIImageButton button, bool sw)
	{
		button.isEnabled = sw;
		UIButtonLabelColor component = button.GetComponent<UIButtonLabelColor>();
		if (component != null)
		{
			component.OnDisableColorAll(sw);
		}
	}

	/// <summary>
	/// An unknown key skips the sound, the save and the sort, but the adapters are still
	/// regenerated.
	/// </summary>
	private void OnSelectionChange(string selectKey)
	{
		if (Comparers.ContainsKey(selectKey))
		{
			MonoSingleton<JukeBox>.Instant.Play("UI_19", false);
			ScriptSingleton<PlayerSetting>.Instant.SetString("ItemInventoryScene_SortKey", selectKey);
			MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.Sorting(Comparers[selectKey]);
		}
		SendGernerateMessageForDragPanel();
	}

	/// <summary>
	/// Builds a best-item map per part from the inventory, then sends one equip request and removes
	/// that part from the map.
	/// </summary>
	private void OnAutoEquip(GameObject target)
	{
		if (IsShowReinforcePupup)
		{
			return;
		}
		autoEquipDict.Clear();
		for (int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.DataCount; i++)
		{
			ItemData data = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.GetData(i);
			// Skips anything that is not equipment, costumes, underwear and items the avatar's job
			// cannot use.
			if (data.ItemType != ItemData.ItemTypes.Equipment || ((ItemEquipmentData)(object)data).PartsType == ItemEquipmentData.PartsTypes.Costume || ((ItemEquipmentData)(object)data).PartsType == ItemEquipmentData.PartsTypes.Underwear || !data.CheckJobType(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job))
			{
				continue;
			}
			ItemEquipmentData itemEquipmentData = (ItemEquipmentData)(object)data;
			// Against an existing candidate, more autoEquipPoint wins. On equal points the lower
			// ElementType wins, and a full tie keeps the earlier item.
			if (autoEquipDict.ContainsKey(itemEquipmentData.PartsType))
			{
				ItemEquipmentData itemEquipmentData2 = autoEquipDict[itemEquipmentData.PartsType];
				if (itemEquipmentData2.Spec.autoEquipPoint > itemEquipmentData.Spec.autoEquipPoint)
				{
					continue;
				}
				if (itemEquipmentData2.Spec.autoEquipPoint < itemEquipmentData.Spec.autoEquipPoint)
				{
					autoEquipDict.Remove(itemEquipmentData2.PartsType);
					autoEquipDict.Add(itemEquipmentData.PartsType, itemEquipmentData);
				}
				else
				{
					if (itemEquipmentData2.ElementType < itemEquipmentData.ElementType)
					{
						continue;
					}
					if (itemEquipmentData2.ElementType > itemEquipmentData.ElementType)
					{
						autoEquipDict.Remove(itemEquipmentData2.PartsType);
						autoEquipDict.Add(itemEquipmentData.PartsType, itemEquipmentData);
					}
				}
			}
			else
			{
				// The first item for a part must beat what is equipped now, by more points or
				// equal points and a lower element. Example: equipped head with 10 points, element
				// 2; inventory heads with 12 (element 3), 12 (element 1) and 9. The first is
				// added, the second replaces it and the third is skipped.
				EquipmentSystem equipmentSystem = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.EquipmentSystem;
				ItemEquipmentData parts = equipmentSystem.GetParts(itemEquipmentData.PartsType);
				if (parts != null)
				{
					if (parts.Spec.autoEquipPoint < itemEquipmentData.Spec.autoEquipPoint)
					{
						autoEquipDict.Add(itemEquipmentData.PartsType, itemEquipmentData);
					}
					else
					{
						if (parts.Spec.autoEquipPoint != itemEquipmentData.Spec.autoEquipPoint)
						{
							continue;
						}
						if (parts.ElementType < itemEquipmentData.ElementType)
						{
							continue;
						}
						if (parts.ElementType > itemEquipmentData.ElementType)
						{
							autoEquipDict.Add(itemEquipmentData.PartsType, itemEquipmentData);
						}
					}
				}
				else
				{
					autoEquipDict.Add(itemEquipmentData.PartsType, itemEquipmentData);
				}
			}
		}
		ItemEquipmentData.PartsTypes key = ItemEquipmentData.PartsTypes.Arm;
		// Only the first entry in dictionary enumeration order is sent, along with the replaced
		// item's ID or 0. The UI is locked for 0.4 seconds, then the loop stops.
		foreach (KeyValuePair<ItemEquipmentData.PartsTypes, ItemEquipmentData> item in autoEquipDict)
		{
			EquipmentSystem equipmentSystem2 = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.EquipmentSystem;
			ItemEquipmentData parts2 = equipmentSystem2.GetParts(item.Key);
			int equipID = item.Value.ID;
			int changedID = ((parts2 != null) ? parts2.ID : 0);
			key = item.Key;
			MonoSingleton<NetworkSession>.Instant.On_rq_equip_update(1, equipID, (int)item.Key, changedID);
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock(0.4f);
			break;
		}
		// key holds the part just sent. The Arm start value matters only when the map is empty,
		// and then nothing is removed.
		if (autoEquipDict.Count > 0)
		{
			autoEquipDict.Remove(key);
		}
	}

	private void OnBuySlotItem()
	{
		// Opens the direct-buy dialog for inventory extension, passing this object.
		MonoSingleton<MessageDlg>.Instant.OpenDirectBuyItem(base.gameObject, string.Empty, ShopDirectBuy.Types.InventoryExtension);
	}

	/// <summary>
	/// Sets the preview's costume flag from the checkbox and rebuilds the model. Checking it also
	/// unchecks a visible underwear box, so only one of the two is shown at a time.
	/// </summary>
	private void OnClickShowCostume(UICheckbox checkbox)
	{
		if (checkbox != null)
		{
			if (checkbox.isChecked)
			{
				if (player != null)
				{
					player.IsShowCostume = true;
					player.UpdateCharacter(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData);
				}
			}
			else if (player != null)
			{
				player.IsShowCostume = false;
				player.UpdateCharacter(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData);
			}
			Transform transform = itemInventoryUI.GetUIGameObject("Object_ShowBox").transform.FindChild("ckb_Underwear");
			if (transform != null && transform.gameObject.activeSelf && checkbox.isChecked)
			{
				transform.GetComponent<UICheckbox>().isChecked = false;
			}
		}
	}

	/// <summary>
	/// Mirror of OnClickShowCostume for underwear: checking it unchecks a visible costume box.
	/// </summary>
	private void OnClickShowUnderwear(UICheckbox checkbox)
	{
		if (checkbox != null)
		{
			if (checkbox.isChecked)
			{
				if (player != null)
				{
					player.IsShowUnderwear = true;
					player.UpdateCharacter(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData);
				}
			}
			else if (player != null)
			{
				player.IsShowUnderwear = false;
				player.UpdateCharacter(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData);
			}
			Transform transform = itemInventoryUI.GetUIGameObject("Object_ShowBox").transform.FindChild("ckb_Costume");
			if (transform != null && transform.gameObject.activeSelf && checkbox.isChecked)
			{
				transform.GetComponent<UICheckbox>().isChecked = false;
			}
		}
	}
}
