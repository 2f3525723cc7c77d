/*
 * Drives the navigation menu, where a menu button toggles a menu board. Each open or close moves
 * the button along z, notifies the manager, refreshes the enabled state and "new" badges of the
 * buttons, and opens or closes the popup through the base class. Scene buttons check
 * GuiFrame.CheckCountEquipSkill for the target scene before asking the manager to change scenes.
 * Every frame, Update advances the post button's timer and refreshes the mail indicators from
 * account data. Until SetManager is called, JumpScene does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class GuiNavigationPopup : GuiPopupBehaviour
{
	// 메뉴보드
	GameObject menuBoard;
	// 메뉴버튼
	GameObject menuButton;
	/// <summary>
	/// Stays null until SetManager is called; JumpScene and NotifyNavigationOpen skip the manager
	/// while it is null.
	/// </summary>
	GuiNavigationPopupManager manager;

    /// <summary>
    /// Fetched from GuiFrame on each enable, but only when that singleton exists. While it is null,
    /// Update, OnPost and OnDisable skip it.
    /// </summary>
    private GuiPostButton postButton = null;

	public void SetManager( GuiNavigationPopupManager manager )
	{
		this.manager = manager;
	}

	// 메뉴 버튼을 보여줄것인가
	public void ShowMenuButton( bool show )
	{
		// Hiding the button first closes the board through ShowMenuList(false), which also
		// notifies the manager and closes the popup.
		if( show == false )
			ShowMenuList(false); // 보드도 닫는다
		menuButton.SetActive( show );
	}

	public bool IsMenuButtonEnable
	{
		// Reads the first UIImageButton under the menu button, and reports false when no menu
		// button was found.
		get 
		{ 
			if( menuButton != null )
				return menuButton.GetComponentInChildren<UIImageButton>().isEnabled;
			return false;
		}
		set
		{
			if (menuButton != null)
				menuButton.GetComponentInChildren<UIImageButton>().isEnabled = value;
		}
	}

	void Awake()
	{
		// Both the board and the button are looked up by name and start inactive, until
		// ShowMenuButton or ShowMenuList activates them.
		menuBoard = GlobalUtility.FindObjectByName(gameObject, "MenuList");
		if( menuBoard != null )
			menuBoard.SetActive( false );
		menuButton = GlobalUtility.FindObjectByName(gameObject, "BtnMenu"); 
		if(menuButton != null )
			menuButton.SetActive( false );
		// Hides every descendant named NoticeNumber by moving it off screen.
		TempDisable(gameObject.transform);
	}

    private void OnEnable()
    {
        if (MonoSingleton<GuiFrame>.Verify())
            postButton = MonoSingleton<GuiFrame>.Instant.GetGuiPostButton();
    }

    private void OnDisable()
    {
        if(postButton != null)
            postButton.StopPostTimer();
    }

    private void OnPost(GameObject buttonObject)
    {
        // A post click is forwarded only while the board exists and is closed.
        if (postButton != null && menuBoard != null && !menuBoard.activeSelf)
            postButton.OnPost(buttonObject);
    }

    private void Update()
    {
        if (postButton != null)
            postButton.UpdateTimer();
		// Runs every frame, so the mail indicators follow changes in the account data.
		SetNewPost();
    }

	// 해당 씬으로 이동
	void JumpScene(BattleSword.Scene scene)
	{
		if( manager != null)
			manager.SceneChange( scene );
	}

	// 메뉴 리스트 표시 설정
	void ShowMenuList()
	{
		// The sound is chosen before the toggle: UI_17 when the board was open and is now closing,
		// UI_16 when it is opening.
		MonoSingleton<JukeBox>.Instant.Play( menuBoard.activeSelf ? "UI_17" : "UI_16", false);

		menuBoard.SetActive( !menuBoard.activeSelf );
		// 메뉴 버튼 위치 이동
		menuButton.transform.localPosition = new Vector3( 0f, 0f, menuBoard.activeSelf ? -150f : -3f );

		NotifyNavigationOpen(menuBoard.activeSelf);

		if (menuBoard.activeSelf)
			GuiPopupOpen();
		else
			GuiPopupClose();
	}

	// 메뉴 리스트 표시 설정
	void ShowMenuList( bool show )
	{
		// Unlike the toggle version, this overload plays no sound and opens or closes the popup
		// before the board changes.
		if (show)
			GuiPopupOpen();
		else
			GuiPopupClose();

		menuBoard.SetActive( show );
		// 메뉴 버튼 위치 이동
		menuButton.transform.localPosition = new Vector3( 0f, 0f, show ? -150f : -3f );

		NotifyNavigationOpen(show);
	}

	void TempDisable(Transform transform)
	{
		// Recurses into the children first, so every object named NoticeNumber at any depth is
		// moved to world x = 1000.
		for(int i = 0; i < transform.childCount; ++i)
			TempDisable(transform.GetChild(i));

		for(int i = 0; i < transform.childCount; ++i)
		{
			Transform root = transform.GetChild(i); 
			if(root.name.Equals("NoticeNumber"))
			{
				root.position = new Vector3(1000.0f, 0f, 0f);
			}
		}
	}

	// 네비게이션 윈도우 오픈/닫힘 통지
	void NotifyNavigationOpen( bool open )
	{
		if( manager != null )
			manager.ReceiveNavigation(open);

		UpdateMenuButtons();
		
		// The badge on the menu button uses IsShowNew, which means any new item, character level
		// up, new soul card or running special sale timer.
		transform.Find("BtnMenu/NaviSpriteNew").gameObject.SetActive(IsShowNew());
	}

    private void OnUpdatePost()
    {
        SetNewPost();
    }

    public void SetNewPost()
    {
        bool isShowPost = false;
        bool isShowNew = false;
        // The post button shows when HasNewMail is set or NewMailCount > 0. For example, a count
        // of 3 with no new flag shows the post button but hides the new-post badge.
        if (MonoSingleton<NetworkSession>.Verify())
        {
            isShowNew = MonoSingleton<NetworkSession>.Instant.Data.Account.HasNewMail;
            isShowPost = isShowNew || MonoSingleton<NetworkSession>.Instant.Data.Account.NewMailCount > 0;
        }
        // While the dashboard is active, both mail indicators are hidden.
        var dash = MonoSingleton<GuiFrame>.Instant.GetDashboardComponet();
        if(dash != null && dash.gameObject.activeSelf)
        {
            isShowPost = false;
            isShowNew = false;
        }

        Transform new_post = transform.Find("BtnMenu/NaviSpriteNewPost");
        if (new_post != null)
            new_post.gameObject.SetActive(isShowNew);

        UIImageButton post = AssetObject.FindComponent<UIImageButton>(gameObject, "ibtn_Post");
        if (post != null) post.gameObject.SetActive(isShowPost);
    }

	bool IsShowNew()
	{
		// Returns false unless both singletons exist and the account has avatar data.
		if(MonoSingleton<NetworkSession>.Verify() && MonoSingleton<UIGlobalTimer>.Verify())
		{
			var account = MonoSingleton<NetworkSession>.Instant.Data.Account;
			if(account != null && account.AvatarData != null)
			{
				return account.ItemInventory.HaveNewItem 
					|| account.AvatarData.CharacterLevelUP
					|| account.MonsterInventory.HaveNewSoulCard
					|| MonoSingleton<UIGlobalTimer>.Instant.GetCountSpecialSaleTimer() > 0
					;
			}
			return false;
		}
		return false;
	}

	void UpdateMenuButtons()
	{
		
		// The map is rebuilt on each call. Every button found by name is enabled unless its scene
		// is the current one.
		Dictionary<string, BattleSword.Scene> buttons = new Dictionary<string, BattleSword.Scene>();
		buttons.Add("ibtn_NaviButton_Inventory", BattleSword.Scene.ItemInventoryScene);
		buttons.Add("ibtn_NaviButton_Mission", BattleSword.Scene.WorldMapScene);
		buttons.Add("ibtn_NaviButton_MonsterCard", BattleSword.Scene.SoulCardScene);
		buttons.Add("ibtn_NaviButton_PvP", BattleSword.Scene.ArenaSelectScene);
		buttons.Add("ibtn_NaviButton_Record", BattleSword.Scene.IllustratedCardBookScene);
		buttons.Add("ibtn_NaviButton_Shop", BattleSword.Scene.NewShopScene);
		buttons.Add("ibtn_NaviButton_SkillTree", BattleSword.Scene.SkillTreeScene);
		buttons.Add("ibtn_MenuButton_ChaChoice", BattleSword.Scene.AvatarSelectScene);
		buttons.Add("ibtn_MenuButton_Lobby", BattleSword.Scene.MainLobbyScene);
		buttons.Add("ibtn_NaviButton_Tower", BattleSword.Scene.SpatiotemporalTowerScene);

		// These per-entry badges mirror the conditions in IsShowNew. The skill tree badge is false
		// when the account has no avatar data.
		transform.Find("MenuList/MainBtnInventory/sprite_NewIcon").GetComponent<UISprite>().enabled = 
			MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.HaveNewItem;
		transform.Find("MenuList/MainBtnSkillTree/sprite_NewIcon").GetComponent<UISprite>().enabled = 
			MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData == null? false
			: MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.CharacterLevelUP;
		transform.Find("MenuList/MainBtnMonsterCard/sprite_NewIcon").GetComponent<UISprite>().enabled = 
			MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.HaveNewSoulCard;
		transform.Find("MenuList/MainBtnShop/sprite_NewIcon").GetComponent<UISprite>().enabled = 
			MonoSingleton<UIGlobalTimer>.Instant.GetCountSpecialSaleTimer() > 0 ? true : false;

		foreach( var button in buttons )
		{
			UIImageButton btn = AssetObject.FindComponent<UIImageButton>(gameObject, button.Key);
			if(btn != null)
			{
				// The tower is gated on avatar level 10. At level 9 it is disabled and its label
				// reads "LV10 " plus localized text 10033. At level 10 or above it is enabled
				// unless the tower is the current scene.
				if (button.Key.Equals("ibtn_NaviButton_Tower"))
				{
					if(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData != null &&
						MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec.level >= 10)
					{
						DisableButton(btn, !ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(button.Value));
					}
					else
					{
						DisableButton(btn, false);
						SetLimitLabel(btn.gameObject,10);
					}
				}
				else
				{
					DisableButton(btn, !ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(button.Value));
					SetLimitLabel(btn.gameObject,0);
				}
			}		
		}
		SetNewPost();
	}

	/// <summary>
	/// With sw true the button is enabled. Labels named txt_CheckCondition are shown only while the
	/// button is disabled.
	/// </summary>
	public void DisableButton(UIImageButton tempButton, bool sw)
	{
		if(tempButton != null)
		{
			tempButton.isEnabled = sw;
			UIButtonLabelColor tempLabelColor = tempButton.GetComponent<UIButtonLabelColor>();
			if(tempLabelColor != null)
				tempLabelColor.OnDisableColorAll(sw);

			foreach(UILabel label in tempButton.GetComponentsInChildren<UILabel>())
			{
				if(label.name.Equals("txt_CheckCondition"))
				{
					label.enabled = !sw;
				}
			}
		}

	}

	/// <summary>
	/// A limitLevel of 0 or less clears the condition text.
	/// </summary>
	public void SetLimitLabel(GameObject target, int limitLevel)
	{
		foreach(UILabel label in target.GetComponentsInChildren<UILabel>())
		{
			if(label.name.Equals("txt_CheckCondition"))
			{
				if(limitLevel > 0)
					label.text = "LV"+limitLevel.ToString()+" "+Localization.instance.Get("10033");
				else
					label.text=string.Empty;
			}
		}
	}

	// 메뉴 버튼 클릭
	void PushedMenuButton()
	{
		ShowMenuList();
	}

	// 메뉴 버튼 닫기 클릭
	void PushedMenuCloseButton()
	{
		ShowMenuList();
	}

	// 시공의 탑 버튼
	void PushedTowerButton()
	{
		// Each jump is guarded by CheckCountEquipSkill for the target scene, and the jump happens
		// only when it returns true.
		if(MonoSingleton<GuiFrame>.Instant.CheckCountEquipSkill(BattleSword.Scene.SpatiotemporalTowerScene))
			JumpScene(BattleSword.Scene.SpatiotemporalTowerScene);
	}

	// 인벤토리 버튼
	void PushedInventoryButton()
	{
		if(MonoSingleton<GuiFrame>.Instant.CheckCountEquipSkill(BattleSword.Scene.ItemInventoryScene))
			JumpScene(BattleSword.Scene.ItemInventoryScene);
	}

	// 미션 버튼
	void PushedMissionButton()
	{
		if(MonoSingleton<GuiFrame>.Instant.CheckCountEquipSkill(BattleSword.Scene.WorldMapScene))
			JumpScene(BattleSword.Scene.WorldMapScene);
	}

	// 소울 카드 버튼
	void PushedSoulCardButton()
	{
		if(MonoSingleton<GuiFrame>.Instant.CheckCountEquipSkill(BattleSword.Scene.SoulCardScene))
			JumpScene(BattleSword.Scene.SoulCardScene);
	}

	// 아레나 버튼
	void PushedArenaButton()
	{
		if(MonoSingleton<GuiFrame>.Instant.CheckCountEquipSkill(BattleSword.Scene.ArenaSelectScene))
			JumpScene(BattleSword.Scene.ArenaSelectScene);
	}

	// 기록부 버튼
	void PushedRecordButton()
	{
		if(MonoSingleton<GuiFrame>.Instant.CheckCountEquipSkill(BattleSword.Scene.IllustratedCardBookScene))
			JumpScene(BattleSword.Scene.IllustratedCardBookScene);
	}

	// 상점 버튼
	void PushedShopButton()
	{
		if(MonoSingleton<GuiFrame>.Instant.CheckCountEquipSkill(BattleSword.Scene.NewShopScene))
		{
			// The shop opens on the Gacha tab because StartingShopTab is set before the scene
			// jump.
			ScriptSingleton<ShopCatalog>.Instant.StartingShopTab = ShopCategory.Gacha;
			JumpScene(BattleSword.Scene.NewShopScene);
		}
	}

	// 스킬트리 버튼
	void PushedSkillTreeButton()
	{
		// The skill tree jump skips the CheckCountEquipSkill check.
		JumpScene(BattleSword.Scene.SkillTreeScene);
	}

	// 캐릭터 변경 버튼
	void PushedCharacterSelectButton()
	{
		if(MonoSingleton<GuiFrame>.Instant.CheckCountEquipSkill(BattleSword.Scene.AvatarSelectScene))
			JumpScene(BattleSword.Scene.AvatarSelectScene);
	}

	// 메인 버튼
	void PushedMainLobbyButton()
	{
		if(MonoSingleton<GuiFrame>.Instant.CheckCountEquipSkill(BattleSword.Scene.MainLobbyScene))
			JumpScene(BattleSword.Scene.MainLobbyScene);
	}

	/// <summary>
	/// Cancel calls the same toggle as the close button, so it flips the board's current state.
	/// </summary>
	protected override bool GuiPopupCancel()
	{
		PushedMenuCloseButton();
		return true;
	}
}
