/*
 * Fills a character-info popup from the signed-in account's avatar data, and opens and closes it.
 * ShowCharacterInfo recomputes the avatar's abilities and writes the attack and defence element
 * icons into one of two resistance panels, chosen by its flag. It then fills the stat and
 * resistance labels shared by both panels. OnCharInfoOpen shows the window and calls it with
 * false. OnCharInfoClose, also reached through GuiPopupCancel, hides both panels and the window.
 * Awake must run first, because the display and close code reads the UICollection it caches.
 */
using UnityEngine;

public class GuiCharacterInfoPopup : GuiPopupBehaviour
{
	UICollection characterInfoUI;

	void Awake()
	{
		characterInfoUI = GetComponent<UICollection>();
	}
	
	void OnDestroy()
	{
	}
	
	protected override bool GuiPopupCancel()
	{	
		OnCharInfoClose();
		return true;
	}
	
	public void ShowCharacterInfo(bool mode)
	{
		AvatarData avata = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData;
		// Called before any read, so the Ability and BonusAbility values used below are current.
		avata.UpdateAbility();
	
		if (characterInfoUI)
		{			
			// With true, only the top panel's icons are filled. With false, the bottom panel's
			// icons are filled, along with the name, level and experience labels.
			if (mode == true)
			{
				GameObject resistanceTopObject = characterInfoUI.GetUIGameObject("Object_ResistanceTop");
						
				resistanceTopObject.transform.FindChild ("AttackResistance").GetComponent<UISprite>().spriteName 
					= ElementData.GetAttributeIconName(avata.AttackElementType);
			
				resistanceTopObject.transform.FindChild ("DefensiveResistance").GetComponent<UISprite>().spriteName 
					= ElementData.GetAttributeIconName(avata.DefenceElementType);

				resistanceTopObject.SetActive(true);
			}
			else if (mode == false)
			{
				GameObject resistanceBottomObject = characterInfoUI.GetUIGameObject("Object_ResistanceBottom");
				
				resistanceBottomObject.transform.FindChild ("AttackResistance").GetComponent<UISprite>().spriteName 
					= ElementData.GetAttributeIconName(avata.AttackElementType);
	       
	       		resistanceBottomObject.transform.FindChild ("DefensiveResistance").GetComponent<UISprite>().spriteName 
	       			= ElementData.GetAttributeIconName(avata.DefenceElementType);				

				characterInfoUI.GetLabel("Label_Name").text = MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname;
				characterInfoUI.GetLabel("Label_Level").text = "LV " + avata.Spec.level;
				characterInfoUI.GetLabel("Label_Exp").text = "EXP : " + GlobalUtility.Add2Comma(avata.experiencePoint.ToString());

				resistanceBottomObject.SetActive(true);
			}

			// Each stat label shows the base part and the enchant bonus separately, as built by
			// MakeStatText.
			characterInfoUI.GetLabel("Label_HP").text 
				= MakeStatText(avata.Ability.health, avata.BonusAbility.healthByEnchant);
			characterInfoUI.GetLabel("Label_MP").text 
				= MakeStatText(avata.Ability.mana, avata.BonusAbility.manaByEnchant);
			characterInfoUI.GetLabel("Label_StrikingPower").text 
				= MakeStatText(avata.Ability.attack, avata.BonusAbility.attackByEnchant);
			characterInfoUI.GetLabel("Label_DefensivePower").text 
				= MakeStatText(avata.Ability.defence, avata.BonusAbility.defenceByEnchant);

			// 저항력
			int defenceElementCount = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.DefenceElementCount;
			ElementTypes defenceElementType = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.DefenceElementType;
			PassiveAbility passivAbility = avata.GetPassiveAbility();
			// Integer division truncates, so a proportion of 155 adds 15 to each of the four
			// element values. Each element value is also divided by 10 before this is added.
			int resistance = passivAbility.elementRegistProporation /10;

			int fireResistance = (ElementData.GetElementResistance(ElementTypes.Fire, defenceElementType, defenceElementCount)/10) + resistance;
			int earthResistance = (ElementData.GetElementResistance(ElementTypes.Earth, defenceElementType, defenceElementCount)/10) + resistance;
			int waterResistance = (ElementData.GetElementResistance(ElementTypes.Water, defenceElementType, defenceElementCount)/10) + resistance;
			int windResistance = (ElementData.GetElementResistance(ElementTypes.Wind, defenceElementType, defenceElementCount)/10) + resistance;
			
	        	characterInfoUI.GetLabel("Label_ResistanceFire").text = fireResistance + "%";
	        	characterInfoUI.GetLabel("Label_ResistanceEarth").text = earthResistance + "%";
	        	characterInfoUI.GetLabel("Label_ResistanceWater").text = waterResistance + "%";
	        	characterInfoUI.GetLabel("Label_ResistanceWind").text = windResistance + "%";						
		}
	}

	/// <summary>
	/// Shows TotalStat minus BonusStat, then the bonus in parentheses. For example, TotalStat 1200
	/// and BonusStat 200 give base 1000 and "+200", with the bonus wrapped in the ffff00 colour
	/// code and then ffffff.
	/// </summary>
	string MakeStatText(int TotalStat, int BonusStat)
	{
		string result = string.Empty;
		result += GlobalUtility.Add2Comma( (TotalStat - BonusStat).ToString() );
		result += "(";
		result += "[ffff00]";
		result += "+";
		result += GlobalUtility.Add2Comma( BonusStat.ToString());
		result += "[ffffff])";
		return result;
	}
	
	void OnCharInfoOpen()
	{
		var frame = MonoSingleton<GuiFrame>.Verify();

		GuiPopupOpen();
		(transform.FindChild("CharactInfoPopupWindow") as Transform).gameObject.SetActive(true);

		// Always uses the bottom panel, which is the only mode that fills the name, level and
		// experience labels.
		ShowCharacterInfo(false);

		MonoSingleton<JukeBox>.Instant.Play("UI_16", false);
	}

	void OnCharInfoClose()
	{
		// Both panels are hidden because ShowCharacterInfo activates the panel for its mode
		// without deactivating the other one.
		characterInfoUI.GetUIGameObject("Object_ResistanceTop").SetActive(false);
		characterInfoUI.GetUIGameObject("Object_ResistanceBottom").SetActive(false);
		
		(transform.FindChild("CharactInfoPopupWindow") as Transform).gameObject.SetActive(false);

		var frame = MonoSingleton<GuiFrame>.Verify();

		GuiPopupClose();
		MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
	}
}
