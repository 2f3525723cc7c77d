/*
 * Runs the soul-card screen. It manages a socket that holds one card for reinforcement or
 * synthesis, a three-slot party deck whose attack and health are summed, inventory sorting, the
 * wallet and slot-count labels, and an auto-equip routine. Awake registers one comparer per sort
 * key. OnSelectionChange saves the chosen key in PlayerSetting, sorts the account's
 * MonsterInventory in place and asks every drag panel to regenerate. Inserting a card records
 * InsertedSoulCardID and opens either the choice popup or the synthesis popup; the synthesis popup
 * fills SynthesizeMeterialID before OnSynthOk sends the combine request. IsActiveMixSellPopup
 * blocks insertion and auto-equip while the mix-sell explanation is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiSoulCardUI : GuiPopupBehaviour
{
	/// <summary>
	/// Values 1 to 4 match the integer Spec.petClass stored on cards, through ConvertPetClass2Int
	/// and ConvertInt2PetClass; None maps to 0.
	/// </summary>
	public enum PetClass
	{
		None = 0,
		Tanker,
		Dealer,
		Supporter,
		Healer,
	}

	/// <summary>
	/// Zero means the socket is empty. SoulCardInSocketProcess sets it, LiftSoulCardInSocket clears
	/// it, and OnSynthOk uses it as the base card of a combine.
	/// </summary>
	public int InsertedSoulCardID { get; private set; }
	private UICollection soulCardUI = null;
	/// <summary>
	/// Non-null only while a reinforced card from ShowReinforceCard is on screen. GuiPopupCancel
	/// checks it to decide which popup a cancel closes.
	/// </summary>
	private GameObject upgradeCardObject = null;
	/// <summary>
	/// Zero means no material is chosen. OnSynthOk sends a combine only when this is above zero,
	/// and OnSynthSlotLift resets it.
	/// </summary>
	public int SynthesizeMeterialID { get; private set; }

	/// <summary>
	/// Requests built by OnAutoEquip. Each holds the card to equip, the target slot and the card to
	/// lift. After the first entry is sent it is removed, and the rest stay here.
	/// </summary>
	public List<AutoEquipData> AutoEquipList = new List<AutoEquipData>(); 
	/// <summary>
	/// Matches the four non-None PetClass values and the length of each slot's preference array in
	/// OnAutoEquip.
	/// </summary>
	private readonly int PET_CLASS_COUNT = 4;
	/// <summary>
	/// Holds the tab that was checked before mix-sell mode forced ckb_All, so
	/// SetActiveMixSellExplain(false) can restore it.
	/// </summary>
	private string backupTabName = string.Empty;
	
	public bool IsActiveMixSellPopup { get; private set; }
	
#region 소팅 비교자 선언
	/// <summary>
	/// Keys are the same strings saved under "SoulCardScene_SortKey" and assigned to the sort
	/// popup's selection. InitalizeSortTypeList fills it.
	/// </summary>
	private Dictionary<string, System.Collections.Generic.IComparer<SoulCardData>> Comparers = new Dictionary<string, System.Collections.Generic.IComparer<SoulCardData>>();
	
	class CompareByAcquisitionTime : System.Collections.Generic.IComparer<SoulCardData> {
		public CompareByAcquisitionTime() {}

		public int Compare(SoulCardData A, SoulCardData B)
		{
			// Newer cards come first. Ties fall back to ascending petClass and then TableIndex.
			// The last step returns 0 for equal TableIndex values, so the result stays
			// symmetric; keep that in mind before changing the chain.
			int ret = A.CreatedTime == B.CreatedTime ? 0 : A.CreatedTime > B.CreatedTime ? -1 : 1;
			
			if(ret == 0)
			{
				ret = A.Spec.petClass == B.Spec.petClass ? ret : A.Spec.petClass < B.Spec.petClass ? -1 : 1;
			}
			
			if(ret == 0)
			{
				ret = A.Data.TableIndex == B.Data.TableIndex ? ret : A.Data.TableIndex < B.Data.TableIndex ? -1 : 1;
			}
		
			return ret;
		}
		
	}
	
	/// <summary>
	/// Orders by grade descending, then petClass ascending, maxLevel descending, level descending,
	/// TableIndex ascending and ElementType ascending. For example, two grade-3 cards with petClass
	/// 2 and 1 sort the petClass 1 card first.
	/// </summary>
	class CompareByHighGrade : System.Collections.Generic.IComparer<SoulCardData> {
		public CompareByHighGrade() {}

		public int Compare(SoulCardData A, SoulCardData B)
		{			
			int ret = A.Spec.grade == B.Spec.grade ? 0 : A.Spec.grade > B.Spec.grade ? -1 : 1;
			if(ret == 0)
			{
				ret = A.Spec.petClass == B.Spec.petClass ? ret : A.Spec.petClass < B.Spec.petClass ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Spec.maxLevel == B.Spec.maxLevel ? ret : A.Spec.maxLevel > B.Spec.maxLevel ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.Spec.level == B.Data.Spec.level ? ret : A.Data.Spec.level > B.Data.Spec.level ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.TableIndex == B.Data.TableIndex ? ret : A.Data.TableIndex < B.Data.TableIndex ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.ElementType == B.Data.ElementType ? ret : A.Data.ElementType < B.Data.ElementType ? -1 : 1;
			}
			
			return ret;
		}
		
	}
	
	/// <summary>
	/// Same chain as CompareByHighGrade, but maxLevel descending comes first, then petClass, then
	/// grade.
	/// </summary>
	class CompareByMaxLevel : System.Collections.Generic.IComparer<SoulCardData> {
		public CompareByMaxLevel() {}

		public int Compare(SoulCardData A, SoulCardData B)
		{	
			int ret = A.Spec.maxLevel == B.Spec.maxLevel ? 0 : A.Spec.maxLevel > B.Spec.maxLevel ? -1 : 1;
			if(ret == 0)
			{
				ret = A.Spec.petClass == B.Spec.petClass ? ret : A.Spec.petClass < B.Spec.petClass ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Spec.grade == B.Spec.grade ? ret : A.Spec.grade > B.Spec.grade ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.Spec.level == B.Data.Spec.level ? ret : A.Data.Spec.level > B.Data.Spec.level ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.TableIndex == B.Data.TableIndex ? ret : A.Data.TableIndex < B.Data.TableIndex ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.ElementType == B.Data.ElementType ? ret : A.Data.ElementType < B.Data.ElementType ? -1 : 1;
			}
			return ret;
		}	
		
	}
	
	/// <summary>
	/// Puts the card's current level first (descending), then petClass ascending, grade, maxLevel,
	/// TableIndex and ElementType.
	/// </summary>
	class CompareByLevel : System.Collections.Generic.IComparer<SoulCardData> {
		public CompareByLevel() {}

		public int Compare(SoulCardData A, SoulCardData B)
		{	
			int ret = A.Data.Spec.level == B.Data.Spec.level ? 0 : A.Data.Spec.level > B.Data.Spec.level ? -1 : 1;
			if(ret == 0)
			{
				ret = A.Spec.petClass == B.Spec.petClass ? ret : A.Spec.petClass < B.Spec.petClass ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Spec.grade == B.Spec.grade ? ret : A.Spec.grade > B.Spec.grade ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Spec.maxLevel == B.Spec.maxLevel ? ret : A.Spec.maxLevel > B.Spec.maxLevel ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.TableIndex == B.Data.TableIndex ? ret : A.Data.TableIndex < B.Data.TableIndex ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.ElementType == B.Data.ElementType ? ret : A.Data.ElementType < B.Data.ElementType ? -1 : 1;
			}
			return ret;
		}
		
	}
	
	/// <summary>
	/// Sorts by attack descending, with the same tie chain as CompareByLevel.
	/// GetSoulCardListAtClass also uses it for non-Tanker classes.
	/// </summary>
	class CompareByStikingPower : System.Collections.Generic.IComparer<SoulCardData> {
		public CompareByStikingPower() {}

		public int Compare(SoulCardData A, SoulCardData B)
		{
			int ret = A.Data.Spec.ability.attack == B.Data.Spec.ability.attack ? 0 : A.Data.Spec.ability.attack > B.Data.Spec.ability.attack ? -1 : 1;
			if(ret == 0)
			{
				ret = A.Spec.petClass == B.Spec.petClass ? ret : A.Spec.petClass < B.Spec.petClass ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Spec.grade == B.Spec.grade ? ret : A.Spec.grade > B.Spec.grade ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Spec.maxLevel == B.Spec.maxLevel ? ret : A.Spec.maxLevel > B.Spec.maxLevel ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.TableIndex == B.Data.TableIndex ? ret : A.Data.TableIndex < B.Data.TableIndex ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.ElementType == B.Data.ElementType ? ret : A.Data.ElementType < B.Data.ElementType ? -1 : 1;
			}
			return ret;
		}
		
	}
	
	/// <summary>
	/// Sorts by defence descending, with the same tie chain as CompareByStikingPower.
	/// </summary>
	class CompareByDefensivePower : System.Collections.Generic.IComparer<SoulCardData> {
		public CompareByDefensivePower() {}

		public int Compare(SoulCardData A, SoulCardData B)
		{			
			int ret = A.Data.Spec.ability.defence == B.Data.Spec.ability.defence ? 0 : A.Data.Spec.ability.defence > B.Data.Spec.ability.defence ? -1 : 1;
			if(ret == 0)
			{
				ret = A.Spec.petClass == B.Spec.petClass ? ret : A.Spec.petClass < B.Spec.petClass ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Spec.grade == B.Spec.grade ? ret : A.Spec.grade > B.Spec.grade ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Spec.maxLevel == B.Spec.maxLevel ? ret : A.Spec.maxLevel > B.Spec.maxLevel ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.TableIndex == B.Data.TableIndex ? ret : A.Data.TableIndex < B.Data.TableIndex ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.ElementType == B.Data.ElementType ? ret : A.Data.ElementType < B.Data.ElementType ? -1 : 1;
			}
			return ret;
		}
		
	}
	
	/// <summary>
	/// Sorts by health descending, with the same tie chain. GetSoulCardListAtClass uses it for
	/// Tanker cards.
	/// </summary>
	class CompareByHP : System.Collections.Generic.IComparer<SoulCardData> {		
		public CompareByHP() {}

		public int Compare(SoulCardData A, SoulCardData B)
		{
			int ret = A.Data.Spec.ability.health == B.Data.Spec.ability.health ? 0 : A.Data.Spec.ability.health > B.Data.Spec.ability.health ? -1 : 1;
			if(ret == 0)
			{
				ret = A.Spec.petClass == B.Spec.petClass ? ret : A.Spec.petClass < B.Spec.petClass ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Spec.grade == B.Spec.grade ? ret : A.Spec.grade > B.Spec.grade ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Spec.maxLevel == B.Spec.maxLevel ? ret : A.Spec.maxLevel > B.Spec.maxLevel ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.TableIndex == B.Data.TableIndex ? ret : A.Data.TableIndex < B.Data.TableIndex ? -1 : 1;
			}
			if(ret == 0)
			{
				ret = A.Data.ElementType == B.Data.ElementType ? ret : A.Data.ElementType < B.Data.ElementType ? -1 : 1;
			}
			return ret;
		}
		
	}
	
	/// <summary>
	/// Sorts by attack descending. Equal attack never returns 0: Random.Range(0, 10) gives 0 to 9,
	/// and an even result returns -1, otherwise 1. So cards with equal attack can land in a
	/// different order on each sort.
	/// </summary>
	class CompareByAutoEquipATK : System.Collections.Generic.IComparer<SoulCardData>
	{
		public CompareByAutoEquipATK() { }
		
		public int Compare(SoulCardData A, SoulCardData B)
		{
			int ret = 0;
			if(A.Data.Spec.ability.attack == B.Data.Spec.ability.attack)
			{
				ret = Random.Range(0, 10) % 2 == 0 ? -1 : 1;
			}
			else
			{
				ret = A.Data.Spec.ability.attack > B.Data.Spec.ability.attack ? -1 : 1;
			}
			return ret;
		}
	}
	
	/// <summary>
	/// The health version of CompareByAutoEquipATK. Equal health also resolves randomly to -1 or 1.
	/// </summary>
	class CompareByAutoEquipHP : System.Collections.Generic.IComparer<SoulCardData>
	{
		public CompareByAutoEquipHP() { }
		
		public int Compare(SoulCardData A, SoulCardData B)
		{
			int ret = 0;
			if(A.Data.Spec.ability.health == B.Data.Spec.ability.health)
			{
				ret = Random.Range(0, 10) % 2 == 0 ? -1 : 1;
			}
			else
			{
				ret = A.Data.Spec.ability.health > B.Data.Spec.ability.health ? -1 : 1;
			}
			return ret;
		}
	}
#endregion
	
	/// <summary>
	/// Comparers must be registered here, before OnEnable looks up the saved sort key in
	/// OnSelectionChange.
	/// </summary>
	void Awake()
	{
		soulCardUI = GetComponent<UICollection>();
		this.InsertedSoulCardID = 0;
		InitalizeSortTypeList();
	}
	
	void Start()
	{
		// Runs the OnEnable setup again at Start, so the tab, popup and sort state are applied
		// once more after Awake.
		this.OnEnable();
	}
	
	void OnEnable()
	{
		// "10037" is the CompareByAcquisitionTime key, used when no sort key has been saved yet.
		string strSortKey = ScriptSingleton<PlayerSetting>.Instant.GetString( "SoulCardScene_SortKey", "10037" ); 
		if(soulCardUI != null && soulCardUI.Varify)
		{
			UIPopupListEX controller = soulCardUI.GetUIComponent<UIPopupListEX>("Object_PopupMenu");
			controller.selection = strSortKey;
				
			// During the tutorial the All tab opens; otherwise the Tanker tab is selected.
			if(MonoSingleton<Tutorial>.Instant.IsPlaying)
			{
				OnSelectToggleTab("ckb_All");
			}
			else
			{
				OnSelectToggleTab("ckb_Tanker");
			}
			
			// Resets the popup and both socket buttons. DisableButton passes its flag straight to
			// isEnabled, so false here greys the buttons out.
			SetActiveSynthPopup(false);
			DisableReinforceButton(false);
			DisableSynthesizeButton(false);
			OnSelectionChange(strSortKey);
		}
	}
	
	void OnDestroy()
	{
		Comparers.Clear();
		AutoEquipList.Clear();
	}
		
	/// <summary>
	/// Shared by insert and renew. It records the card and sets the socket buttons. Below maxLevel
	/// only Reinforce is enabled. At maxLevel with NonUpgrade false only Synthesize is enabled. At
	/// maxLevel with NonUpgrade true both buttons keep their current state.
	/// </summary>
	private void SoulCardInSocketProcess(SoulCardData data)
	{
		this.InsertedSoulCardID = data.ID;
		if (data.Data.Spec.level >= data.Spec.maxLevel) 
		{
			if (!data.NonUpgrade) 
			{
				DisableReinforceButton(false);
				DisableSynthesizeButton(true);
			}
		}
		else
		{
			DisableReinforceButton(true);
			DisableSynthesizeButton(false);
		}
		
		// Hides the empty-socket effect and hint, then shows the card in the socket slot.
		soulCardUI.SetActive("Sprite_SocketSlotFX", false);
		soulCardUI.SetActive("Label_SocketComment", false);
		GameObject objSlot = soulCardUI.GetUIGameObject("Object_SocketSlot");
		objSlot.SetActive(true);		
		GuiItemSlotControl slotControler = objSlot.GetComponent<GuiCardDataSet>().AssignMonsterSlot(data);
		slotControler.SetStateNothing(false);
		slotControler.SetActiveEquipComment(false);
		
		// Drag panels are rebuilt so the list reflects the card now in the socket.
		this.SendGernerateMessageForDragPanel();
	}
	
	/// <summary>
	/// Named as the callback of the dialog in InsertSoulCardInSocket, so closing that dialog
	/// empties the socket again.
	/// </summary>
	void OnSynthesizeError(){
		this.LiftSoulCardInSocket();
	}
	
	/// <summary>
	/// Ignored in mix-sell mode. A card below maxLevel opens CardChoicePopupUI, a sibling under the
	/// same parent, with a drag item. A card at maxLevel opens the synthesis popup only if it is
	/// unequipped (EquipSlot 0).
	/// </summary>
	public void InsertSoulCardInSocket(SoulCardData data)
	{
		if(IsActiveMixSellPopup)
		{
			return;
		}
		
		SoulCardInSocketProcess(data);
		if (data.Data.Spec.level < data.Spec.maxLevel) 
		{
			MonoSingleton<JukeBox>.Instant.Play("UI_16");
			transform.parent.FindChild("CardInfoPopupUI").GetComponent<GuiCardInfoPopup>().SetActiveObjectAll(false);
			GuiChoicePopup gChoicePopup = transform.parent.FindChild("CardChoicePopupUI").GetComponent<GuiChoicePopup>();
			gChoicePopup.gameObject.SetActive(true);
			gChoicePopup.SetTargetSlot(data);		
			gChoicePopup.CreateDragItem();
		}
		else
		{
			// An equipped card at max level cannot be synthesized. The dialog shows the same
			// message as in OnSynthSlotSelect but calls back OnSynthesizeError, which lifts the
			// card.
			if(data.EquipSlot > 0)
			{
				MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(
				gameObject,
				"OnSynthesizeError",	
				Localization.instance.Get("10290"),	
				Localization.instance.Get("10291"),
				MESSAGE_TYPE.TYPE_NO_BUTTON);
			}
			else
			{
				SetActiveSynthPopup(true);
				SetSynthPopupSlot(data.ID);	
			}	
		}
	}
	
	/// <summary>
	/// Updates the socket display and buttons for a card that is already inserted, without sound or
	/// popups.
	/// </summary>
	public void RenewSoulCardInSocket(SoulCardData data)
	{
		SoulCardInSocketProcess(data);
	}
	
	/// <summary>
	/// Returns the socket to its empty state. Both buttons are disabled because
	/// DisableButton(false) sets isEnabled to false.
	/// </summary>
	public void LiftSoulCardInSocket()
	{
		this.InsertedSoulCardID = 0;
		DisableReinforceButton(false);
		DisableSynthesizeButton(false);
		soulCardUI.SetActive("Sprite_SocketSlotFX", true);
		soulCardUI.SetActive("Label_SocketComment", true);
		GameObject objSlot = soulCardUI.GetUIGameObject("Object_SocketSlot");
		objSlot.SetActive(false);
		
		this.SendGernerateMessageForDragPanel();
	}
	
	public void UpdateLabelWallet()
	{
		Account account = MonoSingleton<NetworkSession>.Instant.Data.Account;
		Transform objCredit = soulCardUI.GetUIGameObject("Object_Credit").transform;

		objCredit.FindChild("DiaInfo").GetComponentInChildren<UILabel>().text = GlobalUtility.Add2Comma(account.Diamond);
		objCredit.FindChild("GoldInfo").GetComponentInChildren<UILabel>().text = GlobalUtility.Add2Comma(account.Gold);
		objCredit.FindChild("RubyInfo").GetComponentInChildren<UILabel>().text = GlobalUtility.Add2Comma(account.Ruby);
	}
	
	public void UpdateSlotCount()
	{
		var labelCount = soulCardUI.GetLabel("Label_SlotCount");
		
		MonsterInventory monsterInventory = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory;
		
		// Red markup is added only when DataCount exceeds SlotCount. For example, 52 cards in 50
		// slots gives "[ff0000]52[ffffff]/50[-]", while 48 in 50 gives "48[ffffff]/50[-]".
		var tmpStr = (monsterInventory.DataCount > monsterInventory.SlotCount) ? "[ff0000]" : string.Empty;
		
		tmpStr += monsterInventory.DataCount.ToString();
		tmpStr += "[ffffff]";
		tmpStr += "/";
		tmpStr += monsterInventory.SlotCount.ToString();
		tmpStr += "[-]";
		
		labelCount.text = tmpStr;
	}
	
	public void UpdateCardDeck()
	{		
		Transform objParty = soulCardUI.GetUIGameObject("Object_AttachPoint").transform;
		Transform objStatus = soulCardUI.GetUIGameObject("Object_UILabels").transform;
			
		List<SoulCardData> listParty = new List<SoulCardData>();
		// The list order (leader, second, third) maps index i to PetSlotUI_(i+1) and skill panel
		// i+1. A null entry is an empty slot.
		listParty.Add(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSoulCardData(AvatarData.MonsterSlot.Leader));
		listParty.Add(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSoulCardData(AvatarData.MonsterSlot.Secondly));
		listParty.Add(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSoulCardData(AvatarData.MonsterSlot.Thirdly));
		int sumAttack = 0;
		int sumHealth = 0;
		
		for(int i = 0; i < listParty.Count; i++)
		{
			if(listParty[i] != null)
			{
				GuiCardDataSet monsterCardDataSet = objParty.FindChild("PetSlotUI_" + (i+1).ToString()).GetComponent<GuiCardDataSet>();
				monsterCardDataSet.gameObject.SetActive(true);
				// The drag component is added only once per slot object, so repeated
				// UpdateCardDeck calls do not stack components.
				if(monsterCardDataSet.gameObject.GetComponent<ItemInventoryDragDropItem>() == null)
				{
					ItemInventoryDragDropItem inventoryDragDrop = monsterCardDataSet.gameObject.AddComponent<ItemInventoryDragDropItem>();
					inventoryDragDrop.target = monsterCardDataSet.transform.FindChild("Slot_Common/1.Icon").gameObject;
					inventoryDragDrop.depth = 50;
					inventoryDragDrop.checkTime = 0.3f;
					inventoryDragDrop.z = -2;
				}
				
				GuiItemSlotControl slotControler = monsterCardDataSet.AssignMonsterSlot(listParty[i]);
				slotControler.SetStateNothing(false);
				slotControler.SetActiveEquipComment(false);
				// Only occupied slots add to the totals, so an empty party shows 0 attack and 0
				// HP.
				sumAttack += listParty[i].Data.Spec.ability.attack;
				sumHealth += listParty[i].Data.Spec.ability.health;
			}	
			else
			{
				objParty.FindChild("PetSlotUI_" + (i+1).ToString()).gameObject.SetActive(false);
			}
			// This also runs for null entries, so the skill panel of an empty slot is hidden.
			this.SetSkillDescription(i+1, listParty[i]);
		}
		
		objStatus.FindChild("txt_Attack").GetComponent<UILabel>().text = GlobalUtility.Add2Comma(sumAttack.ToString());
		objStatus.FindChild("txt_Hp").GetComponent<UILabel>().text = GlobalUtility.Add2Comma(sumHealth.ToString());
	}
	
	/// <summary>
	/// Instantiates the reinforced card at 0.8 scale on top of this UI. A 400x600 collider makes a
	/// tap anywhere on the card call OnClickReinforceCard. Opening the popup through the base class
	/// lets a cancel reach GuiPopupCancel.
	/// </summary>
	public void ShowReinforceCard(GameObject instObject, SoulCardData data)
	{
		upgradeCardObject = AssetObject.CreateGameObject(instObject);
		upgradeCardObject.transform.parent = this.transform;
		upgradeCardObject.transform.localScale = Vector3.one * 0.8f;
		upgradeCardObject.transform.localPosition = Vector3.zero;
		// Raises the card's draw depth by 20, so it renders above the screen it covers.
		upgradeCardObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(20);
		upgradeCardObject.AddComponent<GuiCardDataSet>().AssignMonsterCard(data, true);
		
		GuiCardDirection cardDirection = upgradeCardObject.GetComponent<GuiCardDirection>();
		GuiCardDirection.PlayStart();
		
		cardDirection.PlayCardUpgraeDirection();
		
		UIButtonMessage buttonMessage = upgradeCardObject.AddComponent<UIButtonMessage>();
		buttonMessage.functionName = "OnClickReinforceCard";
		buttonMessage.target = this.gameObject;
		
		BoxCollider collider = upgradeCardObject.AddComponent<BoxCollider>();
		collider.size = new Vector3(400, 600, 1);
		collider.center = new Vector3(0, 0, -15);
		
		// Turns on the blind overlay and reinforce effect. OnClickReinforceCard turns both off
		// again.
		this.soulCardUI.SetActive("Object_Bliend", true);
		this.soulCardUI.SetActive("Object_ReinforceFX", true);
		
		base.GuiPopupOpen();		
	}
	
	public void SetActiveReinforceComment(bool sw)
	{
		soulCardUI.SetActive("Label_SocketComment", sw);
	}
	
	/// <summary>
	/// Opens or closes the base popup together with the synthesis panel. Calling it with false, as
	/// OnEnable does, still plays the close sound.
	/// </summary>
	public void SetActiveSynthPopup(bool sw)
	{
		if(sw)
		{
			base.GuiPopupOpen();
		}
		else
		{
			base.GuiPopupClose();
		}
		
		MonoSingleton<JukeBox>.Instant.Play(sw ? "UI_16" : "UI_17");
		soulCardUI.SetActive("Object_SynthPopup", sw);
	}
	
	/// <summary>
	/// If a reinforced card is on screen, cancel dismisses it the same way a tap would. Otherwise
	/// cancel closes the synthesis popup. Returns true in both cases.
	/// </summary>
	protected override bool GuiPopupCancel()
	{
		if(upgradeCardObject != null)
		{
			this.OnClickReinforceCard(upgradeCardObject);
		}
		else
		{
			this.OnSynthClose();
		}
		return true;
	}
	
	/// <summary>
	/// The tip label and the OK button are opposites: showing the tip disables OK.
	/// </summary>
	public void SetSynthPopupDisableComment(bool sw)
	{
		soulCardUI.GetLabel("Label_DisableTip").enabled = sw;
		this.DisableSynthesizePopupOkButton(!sw);
	}
	
	/// <summary>
	/// Looks the card up by ID in the inventory and shows it in the popup's base slot.
	/// </summary>
	public void SetSynthPopupSlot(int ID)
	{
		Transform objPopup = soulCardUI.GetUIGameObject("Object_SynthPopup").transform;
		GuiCardDataSet cardDataSetControler = objPopup.FindChild("3.ItemSlotUI_Synthesize").GetComponent<GuiCardDataSet>();
		GuiItemSlotControl slotControler = cardDataSetControler.AssignMonsterSlot(MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(ID));
		slotControler.SetStateNothing(false);
		slotControler.SetActiveEquipComment(false);
	}
	
	/// <summary>
	/// Re-applies the saved sort key, for example after the inventory contents change.
	/// </summary>
	public void ReSort()
	{
		string strSortKey = ScriptSingleton<PlayerSetting>.Instant.GetString( "SoulCardScene_SortKey", "10037" ); 
		OnSelectionChange(strSortKey);
	}
	
	public void SendGernerateMessageForDragPanel()
	{
		this.SendGernerateMessageForDragPanel(false);
	}
	
	/// <summary>
	/// Passing true to GetComponentsInChildren includes inactive panels, so hidden tabs are rebuilt
	/// too.
	/// </summary>
	public void SendGernerateMessageForDragPanel(bool isUpMoving)
	{
		var objDragPanels = soulCardUI.GetUIGameObject("Object_DragPanels");
		foreach(var drag in objDragPanels.GetComponentsInChildren<GuiSoulCardDragDataSet>(true))
		{
			drag.ReGernerater(isUpMoving);
		}		
	}
	
	public void DisableReinforceButton(bool sw)
	{
		// Both socket buttons are found as siblings of Label_SocketComment under the same parent.
		Transform objLabelContainer = soulCardUI.GetUIGameObject("Label_SocketComment").transform.parent;
		UIImageButton btnReinforce = objLabelContainer.FindChild("ibtn_Reinforce_SceenUI").GetComponent<UIImageButton>();
		DisableButton(btnReinforce, sw);
	}
	
	public void DisableSynthesizeButton(bool sw)
	{
		Transform objLabelContainer = soulCardUI.GetUIGameObject("Label_SocketComment").transform.parent;
		UIImageButton btnReinforce = objLabelContainer.FindChild("ibtn_Synthesize_SceenUI").GetComponent<UIImageButton>();
		DisableButton(btnReinforce, sw);
	}
	
	public void DisableSynthesizePopupOkButton(bool sw)
	{
		DisableButton(soulCardUI.GetImageButton("Button_SynthOk"), sw);
	}
	
	/// <summary>
	/// sw is assigned directly to isEnabled, so true enables the button and false disables it,
	/// despite the method names. The label colour component is updated when one is present.
	/// </summary>
	private void DisableButton(UIImageButton button, bool sw)
	{
		button.isEnabled = sw;
		UIButtonLabelColor btnLabelCtr = button.GetComponent<UIButtonLabelColor>();
		if(btnLabelCtr != null)
		{
			btnLabelCtr.OnDisableColorAll(sw);
		}
	}

	/// <summary>
	/// Each key is used both as the popup selection value and as the saved sort key.
	/// </summary>
	private void InitalizeSortTypeList()
	{
		this.Comparers.Add("10037", new CompareByAcquisitionTime());		// 획득순
		this.Comparers.Add("10225", new CompareByHighGrade());			// 등급
		this.Comparers.Add("10235", new CompareByMaxLevel());			// 최대 레벨
		this.Comparers.Add("10070", new CompareByLevel());				// 숙련도
		this.Comparers.Add("10040", new CompareByStikingPower());		// 공격력
		this.Comparers.Add("10041", new CompareByDefensivePower());		// 방어력
		this.Comparers.Add("10042", new CompareByHP());					// HP
	}
	
	/// <summary>
	/// Shows the pet icon for an occupied slot. Skill icon, cooldown and description are filled
	/// only when the special skill has an icon path; otherwise the previous values stay.
	/// </summary>
	private void SetSkillDescription(int slot, SoulCardData data)
	{
		Transform objDesarea = soulCardUI.GetUIGameObject("Object_SkillDescription").transform;
		Transform objSkill = objDesarea.FindChild("PetSkillInfo_" + slot.ToString());
		if(data != null)
		{
			objSkill.gameObject.SetActive(true);					
			this.SetTexture(data.Resource.normalIconPath, objSkill.FindChild("Pet_IconMini ( Texture )").GetComponent<UITexture>());
			
			SkillActiveData petSkill = (SkillActiveData)data.Data.GetSpecialSkill();
			if(petSkill != null && !string.IsNullOrEmpty(petSkill.IconPath))
			{
				this.SetTexture(petSkill.IconPath, objSkill.FindChild("PetSkill_IconMini ( Texture )").GetComponent<UITexture>());
				objSkill.FindChild("txt_CoolTime").GetComponent<UILabel>().text = petSkill.Spec.coolTime.ToString();
				objSkill.FindChild("txt_PartySkillInfo").GetComponent<UILabel>().text = Localization.instance.Get(petSkill.GetPetSkillLocID());
			}
		}
		else
		{
			objSkill.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// If the asset does not load as a Texture2D, the UITexture keeps its current texture.
	/// </summary>
	private void SetTexture(string path, UITexture texture)
	{
		Texture2D temp = null;		
		temp = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;		
		if (temp != null && texture != null)
		{
			texture.mainTexture = temp;
		}
	}
	
	/// <summary>
	/// Any value outside the four classes, including None, gives 0.
	/// </summary>
	private int ConvertPetClass2Int(PetClass enumPetClass)
	{
		int intPetClass = 0;
		switch(enumPetClass)
		{
		case PetClass.Tanker:		intPetClass = 1;	break;
		case PetClass.Dealer:		intPetClass = 2;	break;
		case PetClass.Supporter:	intPetClass = 3;	break;
		case PetClass.Healer:		intPetClass = 4;	break;	
		}
		return intPetClass;
	}
	
	/// <summary>
	/// Any integer outside 1 to 4 gives None.
	/// </summary>
	private PetClass ConvertInt2PetClass(int intPetClass)
	{
		PetClass enumPetClass = PetClass.None;
		switch(intPetClass)
		{
		case 1:		enumPetClass = PetClass.Tanker;		break;
		case 2:		enumPetClass = PetClass.Dealer;		break;
		case 3:		enumPetClass = PetClass.Supporter;	break;
		case 4:		enumPetClass = PetClass.Healer;		break;	
		}
		return enumPetClass;
	}
	
	/// <summary>
	/// Filters the inventory by class. Tankers are ordered by health and the others by attack,
	/// highest first. List.Sort is not stable, so the second sort sets the final order, and cards
	/// that tie on the stat come out in random order.
	/// </summary>
	private List<SoulCardData> GetSoulCardListAtClass(PetClass petClass)
	{
		List<SoulCardData> list = new List<SoulCardData>();
		for(int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.DataCount; i++)
		{
			SoulCardData data = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.GetData(i);
			if(data.Spec.petClass == ConvertPetClass2Int(petClass))
			{
				list.Add(data);
			}
		}
		
		if(petClass == PetClass.Tanker)
		{
			list.Sort(new CompareByHP());
			list.Sort(new CompareByAutoEquipHP());
		}
		else
		{
			list.Sort(new CompareByStikingPower());
			list.Sort(new CompareByAutoEquipATK());
		}
		return list;
	}
	
	void OnLiftSocket()
	{
		LiftSoulCardInSocket();
	}
	
	void OnClickBuySlot()
	{
		MonoSingleton<MessageDlg>.Instant.OpenDirectBuyItem( this.gameObject, string.Empty, ShopDirectBuy.Types.SoulCardExtension);
	}
	
	/// <summary>
	/// For each party slot, picks the top card from the slot's class preference list. Each picked
	/// card is removed from its class pool so it is never chosen twice. The picks are then matched
	/// to slots, and only the first resulting request is sent.
	/// </summary>
	void OnAutoEquip()
	{
		if(IsActiveMixSellPopup)
		{
			return;
		}
		
		AutoEquipList.Clear();
		
		//장착중인 카드 뽑기
		//카드 종류 상관없이 장착되어 있지 않은 카드 Slot과 연결
		
		List<SoulCardData> cardList = new List<SoulCardData>();
		cardList.Add(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSoulCardData(AvatarData.MonsterSlot.Leader));
		cardList.Add(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSoulCardData(AvatarData.MonsterSlot.Secondly));
		cardList.Add(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSoulCardData(AvatarData.MonsterSlot.Thirdly));
		
		Dictionary<int/*slot num*/, PetClass[]> slotSettingTable = new Dictionary<int, PetClass[]>();
		slotSettingTable.Add(1, new PetClass[] { PetClass.Tanker, PetClass.Dealer, PetClass.Supporter, PetClass.Healer});
		slotSettingTable.Add(2, new PetClass[] { PetClass.Dealer, PetClass.Tanker, PetClass.Supporter, PetClass.Healer});
		// Slot 3 prefers Supporter or Healer, chosen at random with even odds from Random.Range(0,
		// 10).
		if(Random.Range(0, 10) % 2 == 0)
		{
			slotSettingTable.Add(3, new PetClass[] { PetClass.Supporter, PetClass.Healer, PetClass.Tanker, PetClass.Dealer});
		}
		else
		{
			slotSettingTable.Add(3, new PetClass[] { PetClass.Healer, PetClass.Supporter, PetClass.Tanker, PetClass.Dealer});
		}
		
		Dictionary<int, List<SoulCardData>> bonusTable = new Dictionary<int, List<SoulCardData>>();
		for(int i = 1; i <= PET_CLASS_COUNT; i++)
		{
			bonusTable.Add(i, GetSoulCardListAtClass(ConvertInt2PetClass(i)));
		}
		
		// The loop stops at the first class in the slot's preference order that still has cards. A
		// slot gets no pick only if all four pools are empty.
		for(int slot = 1; slot <= cardList.Count; slot++)
		{
			for(int tryCount = 0; tryCount < PET_CLASS_COUNT; tryCount++)
			{
				int intClass = ConvertPetClass2Int(slotSettingTable[slot][tryCount]);
				if(bonusTable[intClass].Count > 0)
				{
					SoulCardData data = bonusTable[intClass][0];
					// The request starts with the card's current EquipSlot, which is 0 when
					// unequipped. The matching pass below relies on that value.
					AutoEquipList.Add(new AutoEquipData(data.ID, data.EquipSlot));
					bonusTable[intClass].RemoveAt(0);
					break;
				}
			}
		}
		
		// 겹치는 Slot Index가 있는지 검사
		List<AutoEquipData> eliminateList = new List<AutoEquipData>();
		// For each slot number i+1: if a picked card already sits in that slot, its entry is
		// dropped because nothing needs to change. Otherwise the first entry still at slot 0 is
		// moved to this slot, and the card currently there becomes its LiftID. Example: picks A
		// (in slot 2), B (0), C (0). Slot 1 gets B, slot 2 drops A, slot 3 gets C.
		for(int i = 0; i < cardList.Count; i++)
		{
			bool bIsOverlap = false;
			for(int j = 0; j < AutoEquipList.Count; j++)
			{
				if(AutoEquipList[j].EquipSlot == i + 1)
				{
					bIsOverlap = true;
				}
			}
			
			for(int j = 0; j < AutoEquipList.Count; j++)
			{
				if(!bIsOverlap && AutoEquipList[j].EquipSlot == 0)
				{
					AutoEquipList[j].EquipSlot = i + 1;
					AutoEquipList[j].LiftID = (cardList[i] == null ? 0 : cardList[i].ID);
					break;
				}
				else if(bIsOverlap && AutoEquipList[j].EquipSlot == i + 1)
				{
					eliminateList.Add(AutoEquipList[j]);
					break;
				}
			}
		}
		
		for(int i = 0; i < eliminateList.Count; i++)
		{
			AutoEquipList.Remove(eliminateList[i]);
		}
		
		if(AutoEquipList.Count > 0)
		{
			// Sends only the first request and locks input for 0.4 seconds.
			MonoSingleton<NetworkSession>.Instant.On_rq_equip_update(3, AutoEquipList[0].ID, AutoEquipList[0].EquipSlot, AutoEquipList[0].LiftID);
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock(0.4f);
		}
		
		if(AutoEquipList.Count > 0)
		{
			// Removes the sent entry, so AutoEquipList keeps only requests that have not been
			// sent.
			AutoEquipList.RemoveAt(0);	
		}
	}
	
	/// <summary>
	/// LiftID is the card currently in the target slot, or 0 when that slot is empty. The
	/// constructor leaves it at 0 until OnAutoEquip fills it.
	/// </summary>
	public class AutoEquipData
	{
		public int ID;
		public int EquipSlot;
		public int LiftID;
		
		public AutoEquipData(int ID, int EquipSlot)
		{
			this.ID = ID;
			this.EquipSlot = EquipSlot;
			this.LiftID = 0;
		}
	}
	
	/// <summary>
	/// Unknown keys are ignored: no sound, no saved setting, no re-sort.
	/// </summary>
	void OnSelectionChange(string selectKey)
	{
		if(Comparers.ContainsKey(selectKey))
		{
			MonoSingleton<JukeBox>.Instant.Play("UI_19");
			ScriptSingleton<PlayerSetting>.Instant.SetString( "SoulCardScene_SortKey", selectKey);
			MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.Sorting(Comparers[selectKey]);
			SendGernerateMessageForDragPanel();
		}
	}
	
	/// <summary>
	/// A tap is ignored while a max card's direction is still playing. Otherwise the card is
	/// destroyed, and upgradeCardObject is cleared so later cancels close the synthesis popup
	/// instead.
	/// </summary>
	void OnClickReinforceCard(GameObject target)
	{
		GuiCardDirection cardDirection = target.GetComponent<GuiCardDirection>();
		if( cardDirection != null && cardDirection.IsMaxCard() && !cardDirection.IsDirectionEnd())
		{
			return;
		}
		
		base.GuiPopupClose();
		
		this.soulCardUI.SetActive("Object_Bliend", false);
		this.soulCardUI.SetActive("Object_ReinforceFX", false);
		
		Destroy(target);
		upgradeCardObject = null;
	}
	
	void OnClickSynthCard(GameObject target)
	{
		this.soulCardUI.SetActive("Object_Bliend", false);
		Destroy(target);
	}
	
	/// <summary>
	/// The combine is sent to the server and applied locally through ComposeExtract with both
	/// cards. The material slot is cleared and the popup closed even when no material was chosen.
	/// </summary>
	void OnSynthOk()
	{
		if(SynthesizeMeterialID > 0)
		{
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock(0);
			MonoSingleton<NetworkSession>.Instant.On_rq_combine_item(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID, 3, InsertedSoulCardID, SynthesizeMeterialID);
			
			SoulCardData inserted = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(InsertedSoulCardID);
			SoulCardData meterial = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(SynthesizeMeterialID);
			ComposeExtract.ComposeSoulCard(inserted, meterial);
		}
		
		OnSynthSlotLift();
		SetActiveSynthPopup(false);
	}
	
	void OnSynthClose()
	{
		OnSynthSlotLift();
		SetActiveSynthPopup(false);
	}
	
	/// <summary>
	/// Clears the material choice, hides its slot, rebuilds the synthesis drag list and disables OK
	/// until a new material is picked.
	/// </summary>
	void OnSynthSlotLift()
	{
		SynthesizeMeterialID = 0;
		
		Transform objPopup = (soulCardUI.GetUIGameObject("Object_SynthPopup")).transform;
		objPopup.FindChild("4.ItemSlotUI_Meterial").gameObject.SetActive(false);
		soulCardUI.GetUIGameObject("Object_SynthPopup").GetComponentInChildren<GuiSoulCardSynthesizeDrag>().ReGernerater();
		
		this.DisableSynthesizePopupOkButton(false);
		
	}
	
	/// <summary>
	/// Only unequipped cards can be material. When the slot control reports state 1, a tap clears
	/// the material. Otherwise the tapped card fills the material slot and enables OK. Equipped or
	/// empty targets get the same dialog as InsertSoulCardInSocket, but without a callback.
	/// </summary>
	void OnSynthSlotSelect(GameObject target)
	{	
		SoulCardData data = target.GetComponent<GuiCardDataSet>().monsterData;
		if(data != null && data.EquipSlot == 0)
		{
			if(target.GetComponent<GuiItemSlotControl>().WhatState == 1)
			{
				OnSynthSlotLift();				
			}
			else
			{
				Transform objPopup = (soulCardUI.GetUIGameObject("Object_SynthPopup")).transform;
				GuiCardDataSet cardDataSetControler = objPopup.FindChild("4.ItemSlotUI_Meterial").GetComponent<GuiCardDataSet>();
				cardDataSetControler.gameObject.SetActive(true);
				GuiItemSlotControl slotControler = cardDataSetControler.AssignMonsterSlot(data);
				slotControler.SetStateNothing(false);
				slotControler.SetActiveEquipComment(false);
				SynthesizeMeterialID = data.ID;
				soulCardUI.GetUIGameObject("Object_SynthPopup").GetComponentInChildren<GuiSoulCardSynthesizeDrag>().ReGernerater();
				DisableSynthesizePopupOkButton(true);					
			}
		}
		else
		{
			MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(
			gameObject,
			string.Empty,	
			Localization.instance.Get("10290"),	
			Localization.instance.Get("10291"),
			MESSAGE_TYPE.TYPE_NO_BUTTON);
		}
	}
	
	/// <summary>
	/// On enter, saves the checked tab and forces ckb_All. On exit, restores the saved tab and
	/// clears the backup. The flag blocks socket insertion and auto-equip in between.
	/// </summary>
	public void SetActiveMixSellExplain(bool sw)
	{
		soulCardUI.SetActive("Object_MixSellExplain", sw);
		
		if(sw)
		{
			this.backupTabName = this.SelectedToggleTabName();
			this.OnSelectToggleTab("ckb_All");
			this.IsActiveMixSellPopup = true;
		}
		else
		{
			this.OnSelectToggleTab(this.backupTabName);
			this.backupTabName = string.Empty;
			this.IsActiveMixSellPopup = false;
		}
	}
	
	// Unchecked 시키지 않는 함수
	public void OnSelectToggleTab(string tabName)
	{
		// Tab names are child object names under Object_JobTabs, such as ckb_All and ckb_Tanker
		// used in this class.
		Transform objJobTabs = soulCardUI.GetUIGameObject("Object_JobTabs").transform;
		objJobTabs.FindChild(tabName).GetComponent<UICheckbox>().isChecked = true;
	}
	
	/// <summary>
	/// Returns the name of the first checked child in hierarchy order, or an empty string if none
	/// is checked.
	/// </summary>
	private string SelectedToggleTabName()
	{
		var tabs = soulCardUI.GetUIGameObject("Object_JobTabs");
		for(int i = 0; i < tabs.transform.childCount; i++)
		{
			var checkBox = tabs.transform.GetChild(i).GetComponent<UICheckbox>();
			if(checkBox.isChecked)
			{
				return checkBox.name;
			}
		}
		return string.Empty;
	}
	
	
	
}
