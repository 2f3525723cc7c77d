/*
 * Shows a detail popup for a card picked from the illustrated card book, and drives the element
 * filter tabs of the book. Start builds two card objects from one prefab. Each ShowCardInfo
 * overload fills the first card with the given data and the second with a max-level copy, binds
 * both to the two view tabs, and records in isItemCard which kind was shown so that GuiPopupCancel
 * picks the matching close routine. Element checkbox callbacks go through OnCheckElement to
 * whichever drag panel has an active parent.
 */
using UnityEngine;

public class GuiIllustratedCardbookUI : GuiPopupBehaviour
{
	/// <summary>
	/// Taken from this GameObject in Awake; every named child object and control is reached through
	/// it.
	/// </summary>
	private UICollection	illustratedCardbookUI;
	/// <summary>
	/// Set by the most recent ShowCardInfo call: true for equipment, false for soul cards. Because
	/// it starts true, a cancel before any card is shown takes the equipment close path.
	/// </summary>
	private bool			isItemCard = true;
	
	// 여러가지 도감을실행시키기 때문에, 베이스되는 카드는 프리팹으로로딩해서 두개만 생성해둔다.
	private BetterList<GameObject>	cardObject = new BetterList<GameObject>();


	void Awake()
	{
		illustratedCardbookUI = GetComponent<UICollection>();
	}

	void Start()
	{
		// Exactly two cards are built, matching the indices 0 and 1 that ShowCardInfo and the tab
		// bindings use.
		for (int i = 0; i < 2; i++)
		{
			// 여러가지 도감을실행시키기 때문에, 베이스되는 카드는 프리팹으로로딩해서 두개만 생성해둔다.
			GameObject card = AssetObject.CreateGameObject("GUI/ItemCardUI(New).prefab", transform, true, Vector3.one);
			card.transform.localPosition = new Vector3(-22.04878f, -31.6954f, -15f);
			// The collider makes the card clickable, and UIButtonMessage sends the click to this
			// object; ShowCardInfo later sets the method name it calls.
			card.AddComponent<UIAccumulatedDepth>().AdjustDepth(10);
			card.AddComponent<BoxCollider>().size = new Vector3 (404, 564, 0);
			card.AddComponent<UIButtonMessage>().target = this.gameObject;
			// Cards stay hidden until a ShowCardInfo call shows them.
			card.SetActive(false);
			cardObject.Add(card);
		}
	}

	void OnDestroy()
	{
		// Only the list is emptied; this call does not destroy the card objects.
		cardObject.Clear();
	}

	protected override bool GuiPopupCancel()
	{
		// The close routine must match the view that was opened, because only the equipment view
		// turns on the stat panel.
		if (isItemCard == true)
			OnEquipCardClose();
		
		else
			OnSoulCardClose();

		return true;
	}

	public void ShowCardInfo(ItemData data)
	{
		// The equipment view also shows Object_CharStat, which the soul view leaves off.
		illustratedCardbookUI.SetActive("Object_Bliend", true);
		illustratedCardbookUI.SetActive("Object_CharStat", true);
		illustratedCardbookUI.SetActive("Object_CardViewTab", true);
		
		GameObject cardViewTab = illustratedCardbookUI.GetUIGameObject("Object_CardViewTab");
		UICheckbox cardTab1 = cardViewTab.transform.FindChild("ckb_Tab1").GetComponent<UICheckbox>();
		UICheckbox cardTab2 = cardViewTab.transform.FindChild("ckb_Tab2").GetComponent<UICheckbox>();

		if (cardObject.size > 0)
		{
			cardObject[0].SetActive(true);
			cardObject[1].SetActive(true);
			// A click on either card now calls OnEquipCardClose by name, so tapping a card closes
			// the popup.
			cardObject[0].GetComponent<UIButtonMessage>().functionName = "OnEquipCardClose";
			cardObject[1].GetComponent<UIButtonMessage>().functionName = "OnEquipCardClose";

			ItemEquipmentData equipItem = data as ItemEquipmentData;
			// Builds a local copy with the same table index and element, at levelMaxValue + 1 and
			// an amount of 0, for the second card; for example, levelMaxValue 9 passes 10.
			ItemData equipItemMax = MonoSingleton<NetworkSession>.Instant.Data.CreateLocalItem(equipItem.TableIndex, ElementData.GetElementIndex(equipItem.ElementType), equipItem.Spec.levelMaxValue+1, 0); // 만렙
			
			GuiCardControl firstCard = cardObject[0].GetComponent<GuiCardDataSet>().AssignItemCard(data, true);
			GuiCardControl lastCard = cardObject[1].GetComponent<GuiCardDataSet>().AssignItemCard(equipItemMax, true);
			
			// Each card is looked up in the card book by element type and table index; a card not
			// yet acquired shows an amount of 0.
			if (ScriptSingleton<PictorialCardBook>.Instant.FindPictorialItemCard(equipItem.ElementType, equipItem.TableIndex).IsAcquire == false)
			{
				firstCard.SetLabelAmount(0);
			}
			if (ScriptSingleton<PictorialCardBook>.Instant.FindPictorialItemCard(((ItemEquipmentData)equipItemMax).ElementType, equipItemMax.TableIndex).IsAcquire == false)
			{
				lastCard.SetLabelAmount(0);
			}
			
			// Each tab checkbox toggles its own card. Checking tab 1 and then hiding card 1 leaves
			// only the first card visible when the popup opens.
			cardTab1.GetComponent<UICheckboxControlledObject>().target = cardObject[0];
			cardTab2.GetComponent<UICheckboxControlledObject>().target = cardObject[1];
			
			cardTab1.isChecked = true;
			
			cardObject[1].SetActive(false);

			// The stat lines use the level of the passed item, not the max-level copy.
			SetStatText(equipItem);
		}

		isItemCard = true;

		GuiPopupOpen();
	}

	public void ShowCardInfo(SoulCardData data)
	{
		illustratedCardbookUI.SetActive("Object_Bliend", true);
		illustratedCardbookUI.SetActive("Object_CardViewTab", true);

		GameObject cardViewTab = illustratedCardbookUI.GetUIGameObject("Object_CardViewTab");
		UICheckbox cardTab1 = cardViewTab.transform.FindChild("ckb_Tab1").GetComponent<UICheckbox>();
		UICheckbox cardTab2 = cardViewTab.transform.FindChild("ckb_Tab2").GetComponent<UICheckbox>();

		if (cardObject.size > 0)
		{
			cardObject[0].SetActive(true);
			cardObject[1].SetActive(true);
			cardObject[0].GetComponent<UIButtonMessage>().functionName = "OnSoulCardClose";
			cardObject[1].GetComponent<UIButtonMessage>().functionName = "OnSoulCardClose";
			
			// Unlike the equipment view, the max-level soul copy uses Spec.maxLevel without adding
			// 1, and takes its element from data.Data.
			SoulCardData equipItemMax = MonoSingleton<NetworkSession>.Instant.Data.CreateLocalSoulCard(data.TableIndex, ElementData.GetElementIndex(data.Data.ElementType), data.Spec.maxLevel, 0); // 만렙

			// Soul cards get no acquisition check, so their amount labels keep whatever
			// AssignMonsterCard sets.
			cardObject[0].GetComponent<GuiCardDataSet>().AssignMonsterCard(data, true);
			cardObject[1].GetComponent<GuiCardDataSet>().AssignMonsterCard(equipItemMax, true);
			
			cardTab1.GetComponent<UICheckboxControlledObject>().target = cardObject[0];
			cardTab2.GetComponent<UICheckboxControlledObject>().target = cardObject[1];
			
			cardTab1.isChecked = true;

			cardObject[1].SetActive(false);
		}

		isItemCard = false;

		GuiPopupOpen();
	}


	/// <summary>
	/// Writes each string into the first UILabel found under the matching element checkbox, in the
	/// order water, wind, land, fire.
	/// </summary>
	public void SetElementAcquireCount(string water, string wind, string land, string fire)
	{
		illustratedCardbookUI.GetUIGameObject("CheckBox_Water").GetComponentInChildren<UILabel>().text = water;
		illustratedCardbookUI.GetUIGameObject("CheckBox_Wind").GetComponentInChildren<UILabel>().text = wind;
		illustratedCardbookUI.GetUIGameObject("CheckBox_Land").GetComponentInChildren<UILabel>().text = land;
		illustratedCardbookUI.GetUIGameObject("CheckBox_Fire").GetComponentInChildren<UILabel>().text = fire;
	}

	public void SetElementTab(ElementTypes element)
	{
		// Earth maps to the object named CheckBox_Land; any other enum value leaves every tab as
		// it is.
		switch(element)
		{
		case ElementTypes.Water:
			illustratedCardbookUI.GetUIComponent<UICheckbox>("CheckBox_Water").isChecked = true;
			break;
		case ElementTypes.Wind:
			illustratedCardbookUI.GetUIComponent<UICheckbox>("CheckBox_Wind").isChecked = true;
			break;
		case ElementTypes.Earth:
			illustratedCardbookUI.GetUIComponent<UICheckbox>("CheckBox_Land").isChecked = true;
			break;
		case ElementTypes.Fire:
			illustratedCardbookUI.GetUIComponent<UICheckbox>("CheckBox_Fire").isChecked = true;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// The equipment panel is tested first, so if both panels have active parents only the
	/// equipment list is refreshed; if neither does, nothing happens.
	/// </summary>
	void OnCheckElement(ElementTypes element)
	{
		GameObject equipCardPanel = illustratedCardbookUI.GetUIGameObject("Object_EquipDragPanel");
		GameObject soulCardPanel = illustratedCardbookUI.GetUIGameObject("Object_SoulDragPanel");
		
		if (equipCardPanel != null && equipCardPanel.transform.parent.gameObject.activeSelf == true)
		{
			illustratedCardbookUI.GetUIComponent<GuiIllustratedCardDragItem>("Object_EquipDragPanel").ReInputData(element);
		}
		else if (soulCardPanel != null && soulCardPanel.transform.parent.gameObject.activeSelf == true)
		{
			illustratedCardbookUI.GetUIComponent<GuiIllustratedCardDragSoul>("Object_SoulDragPanel").ReInputData(element);
		}
	}

	void OnElementWater(UICheckbox checkbox)
	{
		// Only a non-null checkbox in the checked state triggers a refresh, so an unchecked box or
		// a null argument does nothing.
		if (checkbox != null && checkbox.isChecked == true)
		{
			OnCheckElement(ElementTypes.Water);
		}
	}

	void OnElementWind(UICheckbox checkbox)
	{
		if (checkbox != null && checkbox.isChecked == true)
		{
			OnCheckElement(ElementTypes.Wind);
		}
	}
	
	void OnElementLand(UICheckbox checkbox)
	{
		if (checkbox != null && checkbox.isChecked == true)
		{
			OnCheckElement(ElementTypes.Earth);
		}
	}

	void OnElementFire(UICheckbox checkbox)
	{
		if (checkbox != null && checkbox.isChecked == true)
		{
			OnCheckElement(ElementTypes.Fire);
		}
	}

	void SetStatText(ItemEquipmentData equipData)
	{
		Transform parent = illustratedCardbookUI.GetUIGameObject("Object_CharStat").transform;

		UILabel txtAttack	 = parent.FindChild("txt_Attack").GetComponent<UILabel>();
		UILabel txtDefence	 = parent.FindChild("txt_Defence").GetComponent<UILabel>();
		UILabel txtHP		 = parent.FindChild("txt_HP").GetComponent<UILabel>();
		UILabel txtMP		 = parent.FindChild("txt_MP").GetComponent<UILabel>();

		// GetAddStatAcc at the item's current level returns the bonuses by index: 0 attack, 1
		// defence, 2 HP, 3 MP. GetAddStatMAX uses the same indices for the caps.
		int attack = equipData.GetAddStatAcc(equipData.Spec.level)[0];
		int defence = equipData.GetAddStatAcc(equipData.Spec.level)[1];
		int HP = equipData.GetAddStatAcc(equipData.Spec.level)[2];
		int MP = equipData.GetAddStatAcc(equipData.Spec.level)[3];

		// Each line is the localized prefix, then "+current/max"; for example, a bonus of 12 with
		// a cap of 40 gives "<prefix> +12/40".
		string addStatAttack = Localization.instance.Get("10040") + " +";
		addStatAttack += attack.ToString() + "/";
		addStatAttack += equipData.GetAddStatMAX()[0].ToString();
		
		string addStatDefence = Localization.instance.Get("10041") + " +";
		addStatDefence += defence.ToString() + "/";
		addStatDefence += equipData.GetAddStatMAX()[1].ToString();
		
		string addStatHP = Localization.instance.Get("10081") + " +";
		addStatHP += HP.ToString() + "/";
		addStatHP += equipData.GetAddStatMAX()[2].ToString();
		
		string addStatMP = Localization.instance.Get("10082") + " +";
		addStatMP += MP.ToString() + "/";
		addStatMP += equipData.GetAddStatMAX()[3].ToString();

		// One colour tag is used when the bonus is above zero and white otherwise; "[-]" closes
		// the NGUI colour tag.
		txtAttack.text = ((attack > 0)?"[d7b536]":"[ffffff]") + addStatAttack + "[-]";
		txtDefence.text = ((defence > 0)?"[d7b536]":"[ffffff]") + addStatDefence + "[-]";
		txtHP.text = ((HP > 0)?"[d7b536]":"[ffffff]") + addStatHP + "[-]";
		txtMP.text = ((MP > 0)?"[d7b536]":"[ffffff]") + addStatMP + "[-]";
	}

	/// <summary>
	/// Undoes everything the equipment overload turned on, including the stat panel, hides both
	/// cards, and then closes the popup.
	/// </summary>
	private void OnEquipCardClose()
	{
		illustratedCardbookUI.SetActive("Object_Bliend", false);
		illustratedCardbookUI.SetActive("Object_CharStat", false);
		illustratedCardbookUI.SetActive("Object_CardViewTab", false);

		foreach(var i in cardObject)
		{
			i.SetActive(false);
		}

		GuiPopupClose();
	}

	private void OnSoulCardClose()
	{
		// The stat panel is left alone here because the soul view never turns it on.
		illustratedCardbookUI.SetActive("Object_Bliend", false);
		illustratedCardbookUI.SetActive("Object_CardViewTab", false);

		foreach(var i in cardObject)
		{
			i.SetActive(false);
		}

		GuiPopupClose();
	}
}
