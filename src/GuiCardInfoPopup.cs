/*
 * Drives a two-card information popup with a left slot and a right slot, each with its own info
 * panel, buttons and max-level checkbox group, all looked up by name through one UICollection
 * fetched in Awake. SetIDLeftCard and the SetIDRightCard overloads record a card ID, reset the tab
 * groups and open the popup. Hiding a slot zeroes its ID. The checkbox handlers reload the shown
 * cards either from the account inventory as they are or as generated max-level copies, keep the
 * two tab groups in step and, for the right card, refresh its stat labels against the left card.
 * IsMonsterMode decides whether closing one side also closes the other.
 */
using UnityEngine;
using static BattleSword;

public class GuiCardInfoPopup : GuiPopupBehaviour
{
	/// <summary>
	/// Name-keyed lookup of every widget this popup touches. It is assigned in Awake, so every
	/// public method below assumes Awake has already run.
	/// </summary>
	UICollection cardInfoUI;
	/// <summary>
	/// When true, closing the left card leaves the right card shown and updates its replace button.
	/// When false, closing either side also hides the other side if it is visible.
	/// </summary>
	public bool IsMonsterMode = true;
    
    /// <summary>
    /// Zero means no left card. SetActiveLeftCard(false) resets it to zero, GuiPopupCancel tests it
    /// against zero, and the checkbox handlers only reload the left card when it is above zero.
    /// </summary>
    public int LeftCardID{ get; private set;}
    public int RightCardID{ get; private set;}

	void Awake()
	{
		cardInfoUI = GetComponent<UICollection> ();
	}

	void OnDestroy()
	{

	}

	/// <summary>
	/// Hides the left card, its equip sign and its info panel, which zeroes LeftCardID. It then
	/// adjusts the right side according to IsMonsterMode and closes the popup.
	/// </summary>
	void OnClosePupupLeft()
	{
		JukeBox.Instant.Play ("UI_17");
		SetActiveLeftCard (false);
		SetActiveLeftCardEquipSign (false);
		SetActiveLeftCardInfoUI (false);

		if( IsMonsterMode )
		{
			if( GetControlRightCard ().gameObject.activeSelf )
			{
				// Disabling passes false to DisableButtonRightReplace. With 3 or more soul cards
				// the button gets isEnabled = false; with 2 it stays as it was, and only its label
				// changes to the localized text for key 10102.
				if(NetworkSession.Instant.Data.Account.AvatarData.GetSoulCardDataCount () >= 3) {
					DisableButtonRightReplace (false);
				} else {
					SetLabelButtonRightReplace (Localization.instance.Get("10102"));
				}

				GetControlRightCard().GetComponent<GuiCardDataSet>().ApplyMonsterCard(true);
			}
		}
		else
		{
			// Outside monster mode a visible right card and its panel are hidden along with the
			// left one. This also resets RightCardID to zero.
			if( GetControlRightCard().gameObject.activeSelf )
			{
				SetActiveRightCard (false);
				SetActiveRightCardInfoUI (false);
			}
		}

		GuiPopupClose ();
	}

	/// <summary>
	/// Hides the right card and its panel, which zeroes RightCardID. Outside monster mode it also
	/// hides a visible left card, zeroing LeftCardID. In monster mode the left card stays up.
	/// Either way the popup is closed.
	/// </summary>
	void OnClosePupupRight()
	{
		JukeBox.Instant.Play ("UI_17");

		SetActiveRightCard (false);
		SetActiveRightCardInfoUI (false);

		if(!IsMonsterMode)
		{
			if( GetControlLeftCard().gameObject.activeSelf )
			{
				SetActiveLeftCard(false);
				SetActiveLeftCardEquipSign(false);
				SetActiveLeftCardInfoUI (false);
			}
		}

		GuiPopupClose ();
	}

	/// <summary>
	/// Closes each side that holds a nonzero ID, left first. In non-monster mode with a visible
	/// right card, the left close already zeroes RightCardID, so the second check does nothing. In
	/// monster mode both closes run and GuiPopupClose is called twice. The result is true in every
	/// case.
	/// </summary>
	protected override bool GuiPopupCancel()
	{
		if(LeftCardID != 0){
			OnClosePupupLeft();
		}

		if(RightCardID != 0){
			OnClosePupupRight();
		}

		return true;
	}

	/// <summary>
	/// Shows or hides both cards, both info panels and the equip sign together. Hiding closes the
	/// popup first and zeroes both IDs through the card setters. Showing does not open the popup.
	/// </summary>
	public void SetActiveObjectAll( bool sw )
	{
		if( sw == false )
			GuiPopupClose();

		SetActiveLeftCard (sw);
		SetActiveRightCard (sw);

		SetActiveLeftCardInfoUI (sw);
		SetActiveRightCardInfoUI (sw);

		// 왼쪽 그룹에 장착표시
		SetActiveLeftCardEquipSign (sw);
	}

	public void SetActiveLeftCardInfoUI( bool sw )
	{
		cardInfoUI.GetUIGameObject("Object_CardInfo_Left").SetActive(sw);
	}
	/// <summary>
	/// Every call, whether it shows or hides, resets the left card to local position (-270, 0, 0)
	/// and scale 0.75, overwriting any placement set elsewhere. Hiding also zeroes LeftCardID.
	/// </summary>
	public void SetActiveLeftCard( bool sw )
	{
		if(sw == false) LeftCardID = 0;

		// 위치 설정
		cardInfoUI.GetUIGameObject("Object_CardUI_L").transform.localPosition = new Vector3(-270f,0,0);
		cardInfoUI.GetUIGameObject("Object_CardUI_L").transform.localScale = new Vector3(0.75f,0.75f,1f);

		// 보임 설정
		cardInfoUI.GetUIGameObject("Object_CardUI_L").SetActive(sw);
	}

	public void SetActiveLeftCardEquipSign( bool sw )
	{
		cardInfoUI.GetUIGameObject("Object_EquipSign").SetActive(sw);
	}

	public void SetActiveRightCardInfoUI( bool sw )
	{
		cardInfoUI.GetUIGameObject("Object_CardInfo_Right").SetActive(sw);
	}
	/// <summary>
	/// Same steps as the left setter, with x = 220 instead of -270. Hiding zeroes RightCardID.
	/// </summary>
	public void SetActiveRightCard( bool sw )
	{
		if(sw == false) RightCardID = 0;

		// 위치 설정
		cardInfoUI.GetUIGameObject("Object_CardUI_R").transform.localPosition = new Vector3(220f,0,0);
		cardInfoUI.GetUIGameObject("Object_CardUI_R").transform.localScale = new Vector3(0.75f,0.75f,1f);

		// 보임 설정
		cardInfoUI.GetUIGameObject("Object_CardUI_R").SetActive(sw);
	}

	/// <summary>
	/// These toggles deactivate the whole button GameObject. The Disable methods below leave the
	/// button visible and change only isEnabled.
	/// </summary>
	public void SetActiveButtonLeftLift( bool sw )
	{
		cardInfoUI.GetImageButton("Button_LeftLift").gameObject.SetActive(sw);
	}

	public void SetActiveButtonLeftReinforce( bool sw )
	{
		cardInfoUI.GetImageButton("Button_LeftReinforce").gameObject.SetActive(sw);
	}

	public void SetActiveButtonRightReplace( bool sw )
	{
		cardInfoUI.GetImageButton("Button_RightReplace").gameObject.SetActive(sw);
	}

	public void SetActiveButtonRightReinforce( bool sw )
	{
		cardInfoUI.GetImageButton("Button_RightReinforce").gameObject.SetActive(sw);
	}

	public void SetActiveButtonRightSell( bool sw )
	{
		cardInfoUI.GetImageButton("Button_RightSell").gameObject.SetActive(sw);
	}

	public void SetActiveButtonRightMixSell( bool sw )
	{
		cardInfoUI.GetImageButton("Button_RightMixSell").gameObject.SetActive(sw);
	}

	/// <summary>
	/// sw is passed straight through as isEnabled, so false disables the button and true re-enables
	/// it.
	/// </summary>
	public void DisableButtonLeftLift( bool sw )
	{
		DisableButton (cardInfoUI.GetImageButton("Button_LeftLift"), sw);
	}
	public void DisableButtonLeftReinforce( bool sw )
	{
		DisableButton (cardInfoUI.GetImageButton("Button_LeftReinforce"), sw);
	}
	public void DisableButtonRightReinforce( bool sw )
	{
		DisableButton (cardInfoUI.GetImageButton("Button_RightReinforce"), sw);
	}

	public void DisableButtonRightReplace( bool sw )
	{
		DisableButton (cardInfoUI.GetImageButton("Button_RightReplace"), sw);
	}

	/// <summary>
	/// Writes to the first UILabel that GetComponentInChildren finds under the button.
	/// </summary>
	public void SetLabelButtonLeftReinforce( string text )
	{
		cardInfoUI.GetImageButton("Button_LeftReinforce").GetComponentInChildren<UILabel> ().text = text;
	}
	public void SetLabelButtonRightReplace( string text )
	{
		cardInfoUI.GetImageButton("Button_RightReplace").GetComponentInChildren<UILabel> ().text = text;
	}
	public void SetLabelButtonRightReinforce( string text )
	{
		cardInfoUI.GetImageButton("Button_RightReinforce").GetComponentInChildren<UILabel> ().text = text;
	}

	/// <summary>
	/// Looked up again on each call rather than cached. Callers read its gameObject.activeSelf to
	/// learn whether the left slot is showing.
	/// </summary>
	public GuiCardControl GetControlLeftCard()
	{
		return cardInfoUI.GetUIGameObject ("Object_CardUI_L").GetComponent<GuiCardControl>();
	}

	public GuiCardControl GetControlRightCard()
	{
		return cardInfoUI.GetUIGameObject ("Object_CardUI_R").GetComponent<GuiCardControl>();
	}

    /// <summary>
    /// Sets isEnabled to sw and, when the button also carries a UIButtonLabelColor, passes sw on so
    /// the label colour follows. Buttons without that component skip the colour step.
    /// </summary>
    void DisableButton(UIImageButton button, bool sw)
    {
        button.isEnabled = sw;
        UIButtonLabelColor buttonColor = button.GetComponent<UIButtonLabelColor>();
        if ( buttonColor != null ){
            buttonColor.OnDisableColorAll(sw);
        }
    }

	/// <summary>
	/// If the left group exists, makes it visible and checks ckb_Tab1, the tab whose handlers load
	/// the card from the inventory without a max-level copy.
	/// </summary>
	void SettingMaxTabLeft()
	{
		GameObject maxCheckTab = cardInfoUI.GetUIGameObject ("Check_MaxTab_Left");
		if( maxCheckTab != null )
		{
			maxCheckTab.gameObject.SetActive(true);
			maxCheckTab.transform.FindChild("ckb_Tab1").gameObject.GetComponent<UICheckbox>().isChecked = true;
		}
	}

	void SettingMaxTabRight()
	{
		GameObject maxCheckTab = cardInfoUI.GetUIGameObject ("Check_MaxTab_Right");
		if( maxCheckTab != null )
		{
			maxCheckTab.gameObject.SetActive(true);
			maxCheckTab.transform.FindChild("ckb_Tab1").gameObject.GetComponent<UICheckbox>().isChecked = true;
		}
	}

	/// <summary>
	/// Only shows or hides the right group; the checked tab is left as it was.
	/// </summary>
	public void SetActiveMaxTabRight( bool sw )
	{
		GameObject maxCheckTab = cardInfoUI.GetUIGameObject ("Check_MaxTab_Right");
		if( maxCheckTab != null ){
			maxCheckTab.gameObject.SetActive(sw);
		}
	}

	/// <summary>
	/// Resets both tab groups, not only the left one, so opening a left card also puts the right
	/// group back on its first tab. An id of 0 leaves the slot treated as empty by the other
	/// methods.
	/// </summary>
	public void SetIDLeftCard(int id)
	{
		LeftCardID = id;
		SettingMaxTabLeft ();
		SettingMaxTabRight ();
		GuiPopupOpen ();
	}

	/// <summary>
	/// data must be non-null because its ID is read directly. Only the right tab group is reset.
	/// </summary>
	public void SetIDRightCard(ItemData data)
	{
		RightCardID = data.ID;
		SettingMaxTabRight ();
		GuiPopupOpen ();
	}
	public void SetIDRightCard(SoulCardData data)
	{
		RightCardID = data.ID;
		SettingMaxTabRight ();
		GuiPopupOpen ();
	}

	/// <summary>
	/// Queries the session's monster inventory on each call; nothing is cached here.
	/// </summary>
	public SoulCardData GetCurrentSoulCardData( int ID )
	{
		return NetworkSession.Instant.Data.Account.MonsterInventory.FindDataByID(ID);
	}

	public ItemData GetCurrentEquipCardData( int ID )
	{
		return NetworkSession.Instant.Data.Account.ItemInventory.FindDataByID(ID);
	}

	/// <summary>
	/// Handles a click in the left tab group, and only a tab that ends up checked acts. ckb_Tab1
	/// selects current data, and any other tab name selects max-level data. While the right card is
	/// visible, the handler only checks the matching tab in a visible right group and does not
	/// reload the left card itself.
	/// </summary>
	void OnClickLeftCheckbox(GameObject target)
	{
		if(target.name.Equals("ckb_Tab1")){
			if(target.GetComponent<UICheckbox>().isChecked){
				if( GetControlRightCard().gameObject.activeSelf )
				{
					GameObject maxCheckTab = cardInfoUI.GetUIGameObject ("Check_MaxTab_Right");
					if(maxCheckTab != null && maxCheckTab.activeSelf){
						maxCheckTab.gameObject.transform.FindChild("ckb_Tab1").GetComponent<UICheckbox>().isChecked = true;
					}
				}
				else
				{
					GuiCardDataSet data = GetControlLeftCard().GetComponent<GuiCardDataSet>();
					if( data != null && LeftCardID > 0 ){
						// The current scene picks the card kind: the soul card scene reads the
						// monster inventory, and every other scene reads the item inventory.
						if(ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.SoulCardScene) ){
							data.AssignMonsterCard(NetworkSession.Instant.Data.Account.MonsterInventory.FindDataByID(LeftCardID), true);
						}else{
							data.AssignItemCard(NetworkSession.Instant.Data.Account.ItemInventory.FindDataByID(LeftCardID), true);
						}
						GetControlLeftCard().GetComponent<GuiCardControlAux>().SetActiveNewIcon(false);
					}
				}
			}
		}else{
			if(target.GetComponent<UICheckbox>().isChecked){
				if( GetControlRightCard().gameObject.activeSelf )
				{
					GameObject maxCheckTab = cardInfoUI.GetUIGameObject ("Check_MaxTab_Right");
					if(maxCheckTab != null && maxCheckTab.activeSelf){
						maxCheckTab.gameObject.transform.FindChild("ckb_Tab2").GetComponent<UICheckbox>().isChecked = true;
					}
				}
				else
				{
					GuiCardDataSet data = GetControlLeftCard().GetComponent<GuiCardDataSet>();
					if( data != null && LeftCardID > 0 ){
						if(ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.SoulCardScene) ){
							data.AssignMonsterCard(GetMaxSoulCardData(NetworkSession.Instant.Data.Account.MonsterInventory.FindDataByID(LeftCardID)), true);
						}else{
							// Outside the soul card scene the item is cast to ItemEquipmentData,
							// so the left card must be an equipment item here. GetMaxEquipCardData
							// can return null, and that result is passed on as is.
							data.AssignItemCard(GetMaxEquipCardData((ItemEquipmentData)NetworkSession.Instant.Data.Account.ItemInventory.FindDataByID(LeftCardID)), true);
						}
						GetControlLeftCard().GetComponent<GuiCardControlAux>().SetActiveNewIcon(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles the right group and drives both sides. It mirrors the chosen tab onto a visible left
	/// group and reloads the left card, then reloads the right card and recomputes its comparison
	/// labels. The else branch runs for anything that is not a checked ckb_Tab1, including ckb_Tab1
	/// being unchecked.
	/// </summary>
	void OnClickRightCheckbox(UICheckbox checkbox)
	{
		if(checkbox.name.Equals("ckb_Tab1") && checkbox.isChecked){
			GameObject maxCheckTab = cardInfoUI.GetUIGameObject ("Check_MaxTab_Left");
			if(maxCheckTab != null && maxCheckTab.activeSelf){
				maxCheckTab.gameObject.transform.FindChild("ckb_Tab1").GetComponent<UICheckbox>().isChecked = true;
				GuiCardDataSet data = GetControlLeftCard().GetComponent<GuiCardDataSet>();
				if( data != null && LeftCardID > 0 ){
					if(ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.SoulCardScene) ){
						data.AssignMonsterCard(NetworkSession.Instant.Data.Account.MonsterInventory.FindDataByID(LeftCardID), true);
					}else{
						data.AssignItemCard(NetworkSession.Instant.Data.Account.ItemInventory.FindDataByID(LeftCardID), true);
					}
					GetControlLeftCard().GetComponent<GuiCardControlAux>().SetActiveNewIcon(false);
				}
			}
			// The right card is reloaded after the left one so that CompareSpecSoulCard and
			// CompareSpecItemCard read the left card's already updated data.
			GuiCardDataSet data1 = GetControlRightCard().GetComponent<GuiCardDataSet>();
			if( data1 != null && RightCardID > 0 ){
				if(ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.SoulCardScene) ){
					data1.AssignMonsterCard(NetworkSession.Instant.Data.Account.MonsterInventory.FindDataByID(RightCardID), true);
					CompareSpecSoulCard();
				}else{
					data1.AssignItemCard(NetworkSession.Instant.Data.Account.ItemInventory.FindDataByID(RightCardID), true);
					CompareSpecItemCard();
				}
				GetControlRightCard().GetComponent<GuiCardControlAux>().SetActiveNewIcon(false);
			}
		}else{
			// Max branch: both cards are swapped for generated max-level copies, so the comparison
			// shows max against max.
			GameObject maxCheckTab = cardInfoUI.GetUIGameObject ("Check_MaxTab_Left");
			if(maxCheckTab != null && maxCheckTab.activeSelf){
				maxCheckTab.gameObject.transform.FindChild("ckb_Tab2").GetComponent<UICheckbox>().isChecked = true;
				GuiCardDataSet data = GetControlLeftCard().GetComponent<GuiCardDataSet>();
				if( data != null && LeftCardID > 0 ){
					if(ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.SoulCardScene) ){
						data.AssignMonsterCard(GetMaxSoulCardData(NetworkSession.Instant.Data.Account.MonsterInventory.FindDataByID(LeftCardID)), true);
					}else{
						data.AssignItemCard(GetMaxEquipCardData((ItemEquipmentData)NetworkSession.Instant.Data.Account.ItemInventory.FindDataByID(LeftCardID)), true);
					}
					GetControlLeftCard().GetComponent<GuiCardControlAux>().SetActiveNewIcon(false);
				}
			}
			GuiCardDataSet data1 = GetControlRightCard().GetComponent<GuiCardDataSet>();
			if( data1 != null && RightCardID > 0 ){
				if(ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.SoulCardScene) ){
					data1.AssignMonsterCard(GetMaxSoulCardData(NetworkSession.Instant.Data.Account.MonsterInventory.FindDataByID(RightCardID)), true);
					CompareSpecSoulCard();
				}else{
					data1.AssignItemCard(GetMaxEquipCardData((ItemEquipmentData)NetworkSession.Instant.Data.Account.ItemInventory.FindDataByID(RightCardID)), true);
					CompareSpecItemCard();
				}
				GetControlRightCard().GetComponent<GuiCardControlAux>().SetActiveNewIcon(false);
			}
		}
	}

	/// <summary>
	/// Runs only while the left card is visible. Each label call gets the right card's stat first
	/// and the left card's stat second, for attack, defence and health.
	/// </summary>
	void CompareSpecSoulCard()
	{
		if( GetControlLeftCard().gameObject.activeSelf )
		{
			SoulCardData soulCard = GetControlLeftCard().GetComponent<GuiCardDataSet>().monsterData;
			SoulCardData myCard = GetControlRightCard().GetComponent<GuiCardDataSet>().monsterData;

			GuiCardControl rightCard = GetControlRightCard().GetComponent<GuiCardControl>();
			rightCard.SetLabelSpecAtk(myCard.Data.Spec.ability.attack, soulCard.Data.Spec.ability.attack);
			rightCard.SetLabelSpecDef(myCard.Data.Spec.ability.defence, soulCard.Data.Spec.ability.defence);
			rightCard.SetLabelSpecHp(myCard.Data.Spec.ability.health, soulCard.Data.Spec.ability.health);
		}
	}
	/// <summary>
	/// Compares the right equipment against the left one only if a left item is loaded and the
	/// right item passes CheckJobType for the avatar's job. Otherwise each of the four stats is
	/// compared against double.MaxValue. Both branches cast the right item to ItemEquipmentData.
	/// </summary>
	void CompareSpecItemCard()
	{
		if( GetControlLeftCard().gameObject.activeSelf )
		{
			ItemData equipCard = GetControlLeftCard().GetComponent<GuiCardDataSet>().itemData;
			ItemData myCard = GetControlRightCard().GetComponent<GuiCardDataSet>().itemData;

			GuiCardControl rightCard = GetControlRightCard().GetComponent<GuiCardControl>();

			if( equipCard != null && myCard.CheckJobType(NetworkSession.Instant.Data.Account.AvatarData.Job) )
			{			
				ItemEquipmentData oriEquip = (ItemEquipmentData)equipCard;
				ItemEquipmentData myEquip = (ItemEquipmentData)myCard;
				rightCard.SetLabelSpecAtk(myEquip.Spec.attackPoint, oriEquip.Spec.attackPoint);
				rightCard.SetLabelSpecDef(myEquip.Spec.defencePoint, oriEquip.Spec.defencePoint);
				rightCard.SetLabelSpecHp(myEquip.Spec.healthPoint, oriEquip.Spec.healthPoint);
				rightCard.SetLabelSpecMp(myEquip.Spec.manaPoint, oriEquip.Spec.manaPoint);
			}
			else
			{
				ItemEquipmentData myEquip = (ItemEquipmentData)myCard;
				rightCard.SetLabelSpecAtk(myEquip.Spec.attackPoint, double.MaxValue);
				rightCard.SetLabelSpecDef(myEquip.Spec.defencePoint, double.MaxValue);
				rightCard.SetLabelSpecHp(myEquip.Spec.healthPoint, double.MaxValue);
				rightCard.SetLabelSpecMp(myEquip.Spec.manaPoint, double.MaxValue);
			}
		}
	}

	/// <summary>
	/// Builds a new soul card that keeps the original ID, table index, element and equip slot but
	/// sets the level to orgData.Spec.maxLevel. The zero and false arguments are passed as given,
	/// and orgData is only read.
	/// </summary>
	public static SoulCardData GetMaxSoulCardData( SoulCardData orgData )
	{
		return NetworkSession.Instant.Data.Account.MonsterInventory.CreateSoulCardData(orgData.ID, orgData.TableIndex, ElementData.GetElementIndex(orgData.Data.ElementType), 0, orgData.Spec.maxLevel, 0, orgData.EquipSlot, false);
	}

	/// <summary>
	/// Passes levelMaxValue + 1 as the level, so a levelMaxValue of 9 is sent as 10. Returns null
	/// when CreateItemFactor yields no factor.
	/// </summary>
	public static ItemData GetMaxEquipCardData( ItemEquipmentData orgData )
	{
		ItemFactor factor = NetworkSession.Instant.Data.Account.ItemInventory.CreateItemFactor(orgData.TableIndex, 0, orgData.Count, ElementData.GetElementIndex(orgData.ElementType), orgData.Spec.levelMaxValue + 1, 0, orgData.Spec.equipmentSlotNumber, false);


		if( factor != null ) {
			return NetworkSession.Instant.Data.Account.ItemInventory.CreateItemData(orgData.ID, orgData.TableIndex, factor);
		}
		return null;
	}

	/// <summary>
	/// Same construction with Spec.level + 1, so an item at level 4 is rebuilt at level 5. Returns
	/// null when no factor is produced.
	/// </summary>
	public static ItemData GetNextLevelEquipCardData( ItemEquipmentData orgData )
	{
		ItemFactor factor = NetworkSession.Instant.Data.Account.ItemInventory.CreateItemFactor(orgData.TableIndex, 0, orgData.Count, ElementData.GetElementIndex(orgData.ElementType), orgData.Spec.level + 1, 0, orgData.Spec.equipmentSlotNumber, false);


		if( factor != null ) {
			return NetworkSession.Instant.Data.Account.ItemInventory.CreateItemData(orgData.ID, orgData.TableIndex, factor);
		}
		return null;
	}

	/// <summary>
	/// Soul-card counterpart that reads the level from Data.Spec.level and adds one, whereas
	/// GetMaxSoulCardData reads orgData.Spec.maxLevel.
	/// </summary>
	public static SoulCardData GetNextLevelSoulCardData( SoulCardData orgData )
	{
		return NetworkSession.Instant.Data.Account.MonsterInventory.CreateSoulCardData(orgData.ID, orgData.TableIndex, ElementData.GetElementIndex(orgData.Data.ElementType), 0, orgData.Data.Spec.level + 1, 0, orgData.EquipSlot, false);
	}
}
