/*
 * Shows the avatar's three soul-card slots (Leader, Secondly, Thirdly) and a detail card for the
 * selected one. ShowInfo fills and shows each filled slot, hides empty ones and then selects
 * Object_Slot1. SelectSoulCard copies the slot's card into Object_SoulCard and moves a single
 * highlight effect. Enabling the panel opens its popup, disabling closes it, and a cancel sends
 * OnCloseSoulCard upward.
 */
using UnityEngine;

public class GuiLobbyBottomSoul : GuiPopupBehaviour {
	private UICollection lobbyBottomSoulUI;
	/// <summary>
	/// Highlight effect of the selected slot, null until the first selection; only one is active at
	/// a time.
	/// </summary>
	private GameObject reinforceObject;

	private void Awake()
	{
		lobbyBottomSoulUI = GetComponent<UICollection>();
	}//Awake

	private void Start() {}//Start

	private void OnDestroy() {}//OnDestroy

	private void OnEnable()
	{
		GuiPopupOpen();
	}//OnEnable

	private void OnDisable()
	{
		GuiPopupClose();
	}//OnDisable

	protected override bool GuiPopupCancel()
	{
		SendMessageUpwards("OnCloseSoulCard", gameObject, SendMessageOptions.DontRequireReceiver);
		return true;
	}//GuiPopupCancel

	/*===========================================================================
		[ Public Method ]
	===========================================================================*/
	public void ShowInfo( AvatarData data )
	{
		BetterList<SoulCardData> soulCardList = new BetterList<SoulCardData>();
		
		soulCardList.Add(data.GetSoulCardData(AvatarData.MonsterSlot.Leader));
		soulCardList.Add(data.GetSoulCardData(AvatarData.MonsterSlot.Secondly));
		soulCardList.Add(data.GetSoulCardData(AvatarData.MonsterSlot.Thirdly));
		
		for (int i = 0; i < soulCardList.size; i++)
		{
			if (soulCardList[i] != null) {
				
				GuiCardDataSet guiPart = lobbyBottomSoulUI.GetUIComponent<GuiCardDataSet>("Object_Slot" + (i + 1).ToString());
				guiPart.gameObject.SetActive(true);
				guiPart.AssignMonsterSlot(soulCardList[i]);
				
				// Filled slots are set to their non-empty state, with the equip comment hidden.
				guiPart.GetComponent<GuiItemSlotControl>().SetStateNothing(false);
				guiPart.GetComponent<GuiItemSlotControl>().SetActiveEquipComment(false);
			}
			else{
				lobbyBottomSoulUI.GetUIGameObject("Object_Slot" + (i + 1).ToString()).SetActive(false);
			}
		} // for
		
		// Slot 1 is always selected, whichever slots are filled.
		SelectSoulCard(lobbyBottomSoulUI.GetUIGameObject("Object_Slot1"));
		
		soulCardList.Clear();
	}//ShowInfo
	
	public void SelectSoulCard( GameObject target )
	{
		SoulCardData data = target.GetComponent<GuiCardDataSet>().monsterData;
		
		GuiCardDataSet guiPart = lobbyBottomSoulUI.GetUIComponent<GuiCardDataSet>("Object_SoulCard");
		guiPart.AssignMonsterCard(data, true);
		
		if(reinforceObject == null)
		{
			// The slot name's last character picks the effect; for example, "Object_Slot3"
			// activates "Sprite_SlotFx3". The else branch deactivates the previous effect first.
			reinforceObject = lobbyBottomSoulUI.GetUIGameObject("Sprite_SlotFx" + target.name.Remove(0, target.name.Length - 1));
			reinforceObject.SetActive(true);
		}
		else
		{
			reinforceObject.SetActive(false);
			reinforceObject = lobbyBottomSoulUI.GetUIGameObject("Sprite_SlotFx" + target.name.Remove(0, target.name.Length - 1));
			reinforceObject.SetActive(true);
		}
	}//SelectSoulCard
}
