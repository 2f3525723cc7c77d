/*
 * Drives the lobby's bottom info bar. Its button handlers open one of three detail panels
 * (equipment, skills or soul cards) over a shared "Sprite_Bliend" sprite, fill that panel from the
 * signed-in account's AvatarData, and close it again. Opening hides the GuiFrame back button and
 * reports true to the optional manager. Closing restores both and reports false, so every open
 * needs its matching close. The move handlers close the panel first, then lock the UIBlind and
 * change scene. SetCharacterName writes a job-coloured title into the bar's character label.
 */
using UnityEngine;

public class GuiLobbyBottomInfo : MonoBehaviour
{
	/*===========================================================================
		[ Member Variables ]
	===========================================================================*/
	private UICollection lobbyBottomUI;
	/// <summary>
	/// Optional and assigned through SetManager; every handler skips the notification while it is
	/// null.
	/// </summary>
	private GuiLobbyBottomInfoManager manager;

	/*===========================================================================
		[ Unity Method ]
	===========================================================================*/
	private void Awake()
	{
		// Cached once, because every handler resolves its child objects by name through this
		// collection.
		lobbyBottomUI = GetComponent<UICollection>();
	}//Awake

	private void Start () {}//Start

	private void OnDestroy() {}//OnDestroy


	/*===========================================================================
		[ Public Method ]
	===========================================================================*/
	private void OnEquipInfo( GameObject target )
	{
		MonoSingleton<JukeBox>.Instant.Play ("UI_16");
		// Verify guards against a missing GuiFrame instance, so the panel still opens without one.
		if(MonoSingleton<GuiFrame>.Verify()){
			MonoSingleton<GuiFrame>.Instant.ShowBackButton(false);
		}
		if (manager != null)
		{
			manager.PushedLobbyBottomInfoButton(true);
		}
		lobbyBottomUI.SetActive("Sprite_Bliend", true);
		// The panel is activated before ShowInfo is called. On first activation its Awake caches
		// the panel's own collection and its OnEnable opens the popup, and ShowInfo needs both
		// before it fills the panel.
		lobbyBottomUI.SetActive("Object_Equip", true);
		lobbyBottomUI.GetUIComponent<GuiLobbyBottomEquip>("Object_Equip").ShowInfo(
			MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData
			);
	}//OnEquipInfo
	
	private void OnSkillInfo( GameObject target )
	{
		MonoSingleton<JukeBox>.Instant.Play ("UI_16");
		if(MonoSingleton<GuiFrame>.Verify()){
			MonoSingleton<GuiFrame>.Instant.ShowBackButton(false);
		}
		if (manager != null)
		{
			manager.PushedLobbyBottomInfoButton(true);
		}
		lobbyBottomUI.SetActive("Sprite_Bliend", true);
		lobbyBottomUI.SetActive("Object_Skill", true);
		lobbyBottomUI.GetUIComponent<GuiLobbyBottomSkill>("Object_Skill").ShowInfo(
			MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData
			);
	}//OnSkillInfo

	private void OnSoulCardInfo( GameObject target )
	{
		MonoSingleton<JukeBox>.Instant.Play ("UI_16");
		if(MonoSingleton<GuiFrame>.Verify()){
			MonoSingleton<GuiFrame>.Instant.ShowBackButton(false);
		}
		if (manager != null)
		{
			manager.PushedLobbyBottomInfoButton(true);
		}
		lobbyBottomUI.SetActive("Sprite_Bliend", true);
		lobbyBottomUI.SetActive("Object_SoulCard", true);
		lobbyBottomUI.GetUIComponent<GuiLobbyBottomSoul>("Object_SoulCard").ShowInfo(
			MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData
			);
	}//OnSoulCardInfo

	/// <summary>
	/// Mirrors OnEquipInfo. Deactivating the panel also runs its OnDisable, which closes its popup;
	/// the back button and manager state are restored only after the panel is hidden.
	/// </summary>
	private void OnCloseEquip( GameObject target )
	{
		MonoSingleton<JukeBox>.Instant.Play ("UI_17");
		lobbyBottomUI.SetActive("Sprite_Bliend", false);
		lobbyBottomUI.SetActive("Object_Equip", false);
		if(MonoSingleton<GuiFrame>.Verify()){
			MonoSingleton<GuiFrame>.Instant.ShowBackButton(true);
		}
		if(manager != null)
		{
			manager.PushedLobbyBottomInfoButton(false);
		}
	}//OnCloseEquip
	
	private void OnCloseSkill( GameObject target )
	{
		MonoSingleton<JukeBox>.Instant.Play ("UI_17");
		lobbyBottomUI.SetActive("Sprite_Bliend", false);
		lobbyBottomUI.SetActive("Object_Skill", false);
		if(MonoSingleton<GuiFrame>.Verify()){
			MonoSingleton<GuiFrame>.Instant.ShowBackButton(true);
		}
		if(manager != null)
		{
			manager.PushedLobbyBottomInfoButton(false);
		}
	}//OnCloseSkill

	private void OnCloseSoulCard( GameObject target )
	{
		MonoSingleton<JukeBox>.Instant.Play ("UI_17");
		lobbyBottomUI.SetActive("Sprite_Bliend", false);
		lobbyBottomUI.SetActive("Object_SoulCard", false);
		if(MonoSingleton<GuiFrame>.Verify()){
			MonoSingleton<GuiFrame>.Instant.ShowBackButton(true);
		}
		if(manager != null)
		{
			manager.PushedLobbyBottomInfoButton(false);
		}
	}//OnCloseSoulCard

	private void OnMoveInventory( GameObject target )
	{
		// Closing first restores the back button and clears the manager's pushed state before the
		// scene change. Passing null works because the close handlers never read their argument.
		OnCloseEquip(null);
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.ItemInventoryScene);
	}//OnMoveInventory
	
	private void OnMoveTree( GameObject target )
	{
		OnCloseSkill(null);
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.SkillTreeScene);
	}//OnMoveTree

	private void OnMoveSoulCard( GameObject target )
	{
		OnCloseSoulCard(null);
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.SoulCardScene);
	}//OnMoveSoulCard

	/// <summary>
	/// Sets the manager that receives PushedLobbyBottomInfoButton(true) when a panel opens and
	/// PushedLobbyBottomInfoButton(false) when it closes.
	/// </summary>
	public void SetManager( GuiLobbyBottomInfoManager manager )
	{
		this.manager = manager;
	}//SetManager


	public void SetCharacterName( AvatarData.JobType job, string name )
	{
		string tpep  = string.Empty;
		
		// Each job wraps its localized text in an NGUI colour tag closed by [-], then adds the
		// name. For example, Knight with "Hero" gives "[ff3f3f]", then the text for key 10009,
		// then "[-] Hero". Any other JobType leaves tpep empty, which clears the label.
		switch (job) {
		case AvatarData.JobType.Knight:
			tpep = "[ff3f3f]" + Localization.instance.Get("10009") + "[-] " + name;
			break;
		case AvatarData.JobType.Assassin:
			tpep = "[ffae00]" + Localization.instance.Get("10010") + "[-] " + name;
			break;
		case AvatarData.JobType.Wizard:
			tpep = "[00b4ff]" + Localization.instance.Get("10011") + "[-] " + name;
			break;
		}
		this.lobbyBottomUI.SetLabel("Label_Character", tpep);
	}//SetCharacterName
}
