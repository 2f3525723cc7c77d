/*
 * Shows the avatar's three equipped skill slots as icon decks, plus a detail area for one selected
 * slot. ShowInfo rebuilds slotList from the AvatarData, sets each deck's icon and then selects the
 * first filled slot. SelectSkillDeck looks up the slot's tree and active-skill tables, fills the
 * name, level, type, required level, explanation and screenshot, and moves a single focus
 * highlight onto that deck. slotList and reinforceTransform persist between calls, so the
 * highlight follows the last selection. Enabling the panel opens its popup and disabling closes
 * it; a popup cancel asks ancestors to run OnCloseSkill.
 */
using UnityEngine;

public class GuiLobbyBottomSkill : GuiPopupBehaviour
{
	/*===========================================================================
		[ Member Variables ]
	===========================================================================*/
	private UICollection lobbyBottomSkillUI;
	
	/// <summary>
	/// Focus sprite of the currently selected deck, or null before the first selection. It is kept
	/// so the previous highlight can be switched off.
	/// </summary>
	private Transform reinforceTransform;
	/// <summary>
	/// Index i holds the skill of slot i (First, Second, Third), or null for an empty slot. Deck
	/// objects are named from i + 1.
	/// </summary>
	private BetterList<SkillData> slotList = new BetterList<SkillData>();


	// Use this for initialization
	private void Awake()
	{
		lobbyBottomSkillUI = GetComponent<UICollection>();
	}//Awake

	private void Start() {}//Start

	private void OnDestroy()
	{
		slotList.Clear();
	}//OnDestroy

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
		// SendMessageUpwards reaches this object and its ancestors, so
		// GuiLobbyBottomInfo.OnCloseSkill runs when that component sits above this panel.
		// DontRequireReceiver keeps the call silent when nothing receives it.
		SendMessageUpwards("OnCloseSkill", gameObject, SendMessageOptions.DontRequireReceiver);
		return true;
	}//GuiPopupCancel


	/*===========================================================================
		[ Public Method ]
	===========================================================================*/
	public void ShowInfo( AvatarData data )
	{
		// Refresh List
		slotList.Clear();
		// Exactly three entries are added, which the emptyCount == 3 check below relies on.
		slotList.Add(data.GetSkillData(AvatarData.SkillSlot.First));
		slotList.Add(data.GetSkillData(AvatarData.SkillSlot.Second));
		slotList.Add(data.GetSkillData(AvatarData.SkillSlot.Third));
		
		int emptyCount = 0;
		
		for (int i = 0; i < slotList.size; i++)
		{
			if (slotList[i] != null) {
				GameObject deck = lobbyBottomSkillUI.GetUIGameObject("Object_Deck" + (i + 1).ToString());
				// If the load from IconPath yields no Texture2D, the icon child is hidden rather
				// than left showing an older texture.
				Texture2D skillIcon = ScriptSingleton<AssetFiles>.Instant.LoadAsset(slotList[i].IconPath) as Texture2D;
				
				if(skillIcon){
					deck.transform.FindChild("1.SkillIcon ( Texture )").gameObject.SetActive(true);
					deck.transform.FindChild("1.SkillIcon ( Texture )").GetComponent<UITexture>().mainTexture = skillIcon;
				}
				else{
					deck.transform.FindChild("1.SkillIcon ( Texture )").gameObject.SetActive(false);
				}
			}
			else{
				GameObject deck = lobbyBottomSkillUI.GetUIGameObject("Object_Deck" + (i + 1).ToString());
				deck.transform.FindChild("1.SkillIcon ( Texture )").gameObject.SetActive(false);
				
				++emptyCount;
			}
		} // for
		
		// Only the first non-null slot is selected. When all slots are empty, no deck is selected
		// and the highlight stays where it was.
		for (int i = 0; i < slotList.size; i++)
		{
			if (slotList[i] != null)
			{
				SelectSkillDeck(i);
				break;
			}
		}
		
		// When all three slots are empty, the screenshot is hidden and the detail labels are
		// blanked; only "9.txt_TempNothing" gets localized text.
		if(emptyCount == 3){
			lobbyBottomSkillUI.GetUIComponent<UITexture>("Texture_ScreenShot").enabled = false;
			lobbyBottomSkillUI.SetLabel("Object_Labels", "1.txt_NeedSkillPoint", string.Empty);
			lobbyBottomSkillUI.SetLabel("Object_Labels", "2.txt_SkillName", string.Empty);
			lobbyBottomSkillUI.SetLabel("Object_Labels", "3.txt_SkillNamePoint", string.Empty);
			lobbyBottomSkillUI.SetLabel("Object_Labels", "4.txt_SkillType", string.Empty);
			lobbyBottomSkillUI.SetLabel("Object_Labels", "5.txt_SkillLevelLabel", string.Empty);
			lobbyBottomSkillUI.SetLabel("Object_Labels", "8.txt_SkillExplanation", string.Empty);
			lobbyBottomSkillUI.SetLabel("Object_Labels", "9.txt_TempNothing", Localization.instance.Get("50097"));
		}
	}//ShowInfo

	public void SelectSkillDeck( GameObject target )
	{
		// The deck index is the last character of the clicked object's name, minus one. For
		// example, "Object_Deck2" gives "2", which becomes index 1. Only a single trailing digit
		// is read.
		SelectSkillDeck( System.Convert.ToInt32(target.name.Remove(0, target.name.Length - 1)) - 1 );
		
	}//SelectSkillDeck

	private void SelectSkillDeck(int index)
	{
		// An empty slot changes nothing, so the previous details and highlight remain.
		if(slotList[index] == null){
			return;
		}
		
		int skillLevel = 0;
		string type = string.Empty;
		string skillExplain = string.Empty;
		string path = string.Empty;
		
		string txt_Type = Localization.instance.Get("10091");
		string txt_LevelLabel = Localization.instance.Get("10092");
		
		BS_SKILLTREE_INFO treeInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(slotList[index].TableIndex);
		// Only skillType 1 fills the details. For any other type, the name, explanation and
		// screenshot path stay empty, the level shows 0 and the two headings keep their bare
		// localized text.
		if(treeInfo.skillType == 1){
			BS_SKILL_ACTIVE table = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_ACTIVE>(treeInfo.skillIndex);
			
			type = Localization.instance.Get(table.skillNameLoc.ToString());
			txt_Type += ":  [ffc600]" + Localization.instance.Get("10136") + "[-]";
			txt_LevelLabel += ":  " + treeInfo.reqCharLv.ToString();
			
			skillLevel = GetSkillLevel(slotList[index].ID);
			skillExplain = SkillData.GetSkillExplainPlayer(skillLevel, slotList[index].TableIndex);
			
			string pathPrefix = "/ICON/SKILL/SkillScreenshot";
			path = table.CombinePath(pathPrefix, treeInfo.skillScreenshot, BS_DATA.FileTypes.Image);
		}
		
		Texture2D screenShot = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;
		lobbyBottomSkillUI.GetUIComponent<UITexture>("Texture_ScreenShot").enabled = true;
		lobbyBottomSkillUI.GetUIComponent<UITexture>("Texture_ScreenShot").mainTexture = screenShot;
		lobbyBottomSkillUI.SetLabel("Object_Labels", "2.txt_SkillName", type);
		// The level is shown against a fixed 3; for example, level 2 reads "2/3".
		lobbyBottomSkillUI.SetLabel("Object_Labels", "3.txt_SkillNamePoint", skillLevel.ToString() + "/" + 3);
		lobbyBottomSkillUI.SetLabel("Object_Labels", "4.txt_SkillType", txt_Type);
		lobbyBottomSkillUI.SetLabel("Object_Labels", "5.txt_SkillLevelLabel", txt_LevelLabel);
		lobbyBottomSkillUI.SetLabel("Object_Labels", "8.txt_SkillExplanation", skillExplain);
		
		GameObject deckobject = lobbyBottomSkillUI.GetUIGameObject("Object_Deck" + (index + 1).ToString());
		
		// The first selection only turns the new focus on. Later selections turn the old focus off
		// first, so exactly one deck is highlighted. Reselecting the same deck turns its focus off
		// and back on.
		if(reinforceTransform == null)
		{
			reinforceTransform = deckobject.transform.FindChild("5.InfoFocusImg ( Sprite )");
			reinforceTransform.GetComponent<UISprite>().enabled = true;
			reinforceTransform.GetComponent<TweenColor>().enabled = true;
		}
		else
		{
			reinforceTransform.GetComponent<UISprite>().enabled = false;
			reinforceTransform.GetComponent<TweenColor>().enabled = false;
			reinforceTransform = deckobject.transform.FindChild("5.InfoFocusImg ( Sprite )");
			reinforceTransform.GetComponent<UISprite>().enabled = true;
			reinforceTransform.GetComponent<TweenColor>().enabled = true;
		}
	}//SelectSkillDeck

	/// <summary>
	/// Scans the account's SkillInventory for the entry with this ID. ID 0 or no match returns 0,
	/// and if several entries share the ID, the last one's Level wins.
	/// </summary>
	private int GetSkillLevel( int skillID )
	{
		int result = 0;

		if ( skillID == 0 ) {
			return result;
		}
		
		for (int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.DataCount; ++i)
		{
			SkillData data = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.GetData(i);
			if (data != null)
			{
				if (data.ID == skillID) {
					result = data.Level;
				}
			}
		}

		return result;
	}//GetSkillLevel
}
