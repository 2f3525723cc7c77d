/*
 * Runs the item inventory scene. Start is a coroutine that queues and loads the scene's prefabs,
 * advancing the loading bar after each step, then builds the camera, background, inventory UI,
 * card info popup, sell and reinforce popups, light and lobby character. Only after that does it
 * attach the click and network handlers. Screen clicks are routed by object name: the card popup
 * shows the equipped item as the left card and the clicked inventory item as the right card. An
 * equip request is sent from a tween-finished callback using IDs held in shared fields, and goes
 * to Tutorial instead of NetworkSession while a tutorial plays. Server responses then refresh the
 * slots, wallet and character, and the Tutorial* methods let the tutorial find and wait on
 * specific buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemInventoryScene : NetworkSceneBehaviour, GuiPopupBehaviorComponentManager,TutorialManager
{
	CameraWork						mainCamera				= null;
	/// <summary>
	/// Equipment part of the pending equip, captured by OnEquipAndReplace and sent by
	/// On_rs_TweenReplace once the card tween ends.
	/// </summary>
	ItemEquipmentData.PartsTypes	equipParts				= ItemEquipmentData.PartsTypes.Arm;

	LobbyCharacter					player					= null;
	GuiCardInfoPopup				cardInfoUI				= null;
	GuiItemInventoryUI				inventoryUI				= null;
	GuiItemInventorySellPopup		sellPopupUI				= null;
	GuiItemInventoryReinforcePopup 	reinforcePopupUI 		= null;
    /// <summary>
    /// Item to equip and item it replaces, set together with equipParts in OnEquipAndReplace and
    /// reset to 0 right after the request is sent.
    /// </summary>
    int newEquipID = 0;
    int currentEquipID = 0;

    /// <summary>
    /// Object the current tutorial step waits on; set by TutorialActionStart, checked by
    /// PushedButton after every screen click, and cleared when clicked.
    /// </summary>
    private GameObject tutorialTargetObject = null;

    /// <summary>
    /// True only when a reinforce target ID is set and the reinforce popup exists and is active; a
    /// set ID with a hidden popup counts as normal mode. It decides whether slot clicks open cards
    /// or pick reinforce material.
    /// </summary>
    bool IsReinforceMode
	{
		get
		{
			if(inventoryUI != null && inventoryUI.ReinforceItemID > 0 && reinforcePopupUI != null && reinforcePopupUI.gameObject.activeSelf) // 강화 모드
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Starts the loading screen with a count of 9 only when BattleSword.Initialize reports true
	/// for this scene.
	/// </summary>
	void Awake()
	{
		if(BattleSword.Initialize(BattleSword.Scene.ItemInventoryScene))
		{
			MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(
				GuiLoading.Types.Init, 9);
		}
	}

	/// <summary>
	/// Runs in two phases: load every prefab in list order, then create and wire the scene objects.
	/// Events are attached only at the end, so no handler runs before inventoryUI, cardInfoUI, the
	/// popups and player exist.
	/// </summary>
	IEnumerator Start()
	{
		#region ########## LOAD FILES ##########
		string cameraPath						= "Camera/camera_inventory.prefab";
		string inventoryPath					= "GUI/Inventory(New).prefab";
		string InventoryBgPath					= "GUI/InventoryBg(New).prefab";
		string cardInfoPopupUIPath				= "GUI/CardInfoPopupUI.prefab";
		string inventoryItemSellPopupPath		= "GUI/InventoryItemSellPopup.prefab";
		string inventoryEnchantWindowPath		= "GUI/InventoryEnchantWindow(New).prefab";

		List<string> loadListPath = new List<string>();
		loadListPath.Add(cameraPath);
		loadListPath.Add(inventoryPath);
		loadListPath.Add(InventoryBgPath);
		loadListPath.Add(cardInfoPopupUIPath);
		loadListPath.Add(inventoryItemSellPopupPath);
		loadListPath.Add(inventoryEnchantWindowPath);

		// Every path is queued before StartLoading, and the coroutine polls IsLoading once per
		// frame until the batch is done.
		foreach(string path in loadListPath)
		{
			MonoSingleton<AssetLoader>.Instant.AddLoadList(path);
		}
		MonoSingleton<AssetLoader>.Instant.StartLoading();
		while(MonoSingleton<AssetLoader>.Instant.IsLoading())
			yield return null;
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>(
			).Next();

		// Each file is then loaded individually through AssetFiles, with one loading-bar step per
		// file.
		for(int i = 0; i < loadListPath.Count; ++i)
		{
			yield return ScriptSingleton<AssetFiles>.Instant.LoadAsset(
				loadListPath[i]);

			yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>(
				).Next();
		}
		#endregion ########## LOAD FILES ##########

		#region ########## CREATE AND INITIALIZE ##########
		mainCamera = AssetObject.CreateComponent<CameraWork>("Main3DCamera");
		mainCamera.Create(cameraPath);
		mainCamera.CullingMask = 1;

		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>(
			).Next();

		//Create Bg
		GameObject clone1 = AssetObject.CreateGameObject(InventoryBgPath,
			MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.zero,
			Quaternion.identity, Vector3.one);
		// Yielding a plain object makes the coroutine resume on the next frame.
		yield return clone1;
		GlobalUtility.ScreenRateFor4to3(clone1.GetComponentInChildren<Camera>());

		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>(
			).Next();

		// The inventory UI becomes the drag-drop root, so dragged items are parented under it. Its
		// job tab is set from the avatar's job.
		inventoryUI = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiItemInventoryUI>(
						GuiFrame.Types.Cache, inventoryPath, true);
		if(inventoryUI != null)
		{
			inventoryUI.gameObject.SetActive(true);
            DragDropRoot.root = inventoryUI.gameObject.transform;
            inventoryUI.SetOnJobTab(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job);

            //강화초기 설정
            inventoryUI.SetReinforceInit();
		}

		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>(
			).Next();

		// Create CardInfoUI
		GameObject clone3 = AssetObject.CreateGameObject(cardInfoPopupUIPath, 
					MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one);
		yield return clone3;		

		// The card popup sits at z -60 and gets a depth component of 25 only if the prefab lacks
		// one, so no second component is added.
		clone3.transform.localPosition = new Vector3(0, 0, -60);
		if(clone3.GetComponent<UIAccumulatedDepth>() == null)
		{
			clone3.AddComponent<UIAccumulatedDepth>().AdjustDepth(25);
		}

	
		cardInfoUI						= clone3.GetComponent<GuiCardInfoPopup>();
		// The popup starts fully hidden and in item mode. Slot clicks later show its left and
		// right halves separately.
		cardInfoUI.SetActiveObjectAll(false);
		cardInfoUI.IsMonsterMode		= false;
		
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>(
			).Next();

		GameObject clone4 = AssetObject.CreateGameObject(
			inventoryItemSellPopupPath, 
			MonoSingleton<GuiFrame>.Instant.Anchor.transform, 
			Vector3.zero, Quaternion.identity, Vector3.one);
		yield return clone4;

		if(clone4.GetComponent<UIAccumulatedDepth>() == null)
		{
			clone4.AddComponent<UIAccumulatedDepth>().AdjustDepth(25);
		}
		// The sell popup stays inactive until the sell button on the right card is clicked.
		clone4.SetActive(false);
		sellPopupUI = clone4.GetComponent<GuiItemInventorySellPopup>();

		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>(
			).Next();

		// The reinforce popup is parented under the inventory UI at a fixed offset, with depth 20
		// against the popups' 25. It stays hidden until a reinforce target is chosen.
		reinforcePopupUI = MonoSingleton<GuiFrame>.Instant.LoadComponent<GuiItemInventoryReinforcePopup>(GuiFrame.Types.Cache, inventoryEnchantWindowPath, false);
		if(reinforcePopupUI != null)
		{
			reinforcePopupUI.gameObject.transform.parent =  inventoryUI.transform;
			reinforcePopupUI.gameObject.transform.localPosition		= new Vector3(-260.9364f,18.23563f,-60f);
			if(reinforcePopupUI.gameObject.GetComponent<UIAccumulatedDepth>() == null)
			{
				reinforcePopupUI.gameObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(20);
			}
			reinforcePopupUI.HidePopup();
		}
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>(
			).Next();

		Lighting sola	= AssetObject.CreateComponent<Lighting>();
		if(sola != null)
		{
			sola.Create("WORLD/Lobby/Inventory_Light.prefab");
		}

		// First creation uses no delay and no release, since player is still null.
		yield return StartCoroutine(CreateCharacter(0, false));
		#endregion ########## CREATE AND INITIALIZE ##########

		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>(
			).Next();

		AttachEvent();
		SetBasicState();

		MonoSingleton<GuiFrame>.Instant.ShowBackButton(true);
		MonoSingleton<GuiFrame>.Instant.ShowNavigationButton(true);
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();

		// While a tutorial plays, this scene is registered as its manager, so Tutorial calls
		// TutorialFindGameObject and TutorialActionStart here, and the current step is played.
		if (MonoSingleton<Tutorial>.Instant.IsPlaying)
		{
            MonoSingleton<Tutorial>.Instant.SetManager(this);
			MonoSingleton<Tutorial>.Instant.PlayCurrentStep();
		}

		MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_03", true);
	}

	/// <summary>
	/// Clears every equipment slot in the UI and hides the reinforce message before unhooking
	/// events and releasing GUI resources.
	/// </summary>
	void OnDestroy()
	{
		if(inventoryUI != null)
		{
			System.Array values =
				System.Enum.GetValues(typeof(ItemEquipmentData.PartsTypes));
			foreach(ItemEquipmentData.PartsTypes parts in values)
			{
				inventoryUI.SetUnEquipSlot(parts);
			}

			inventoryUI.SetActiveReinforceMessage(false);
		}
		DettachEvent();
		DestoryResource();
	}

	/// <summary>
	/// Each subscription is guarded by Verify on its singleton. The list must stay in step with
	/// DettachEvent, or a handler would keep firing after this scene is destroyed. The purchase
	/// event is handled by On_rs_direct_buy_event.
	/// </summary>
	void AttachEvent()
	{
		if(MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick +=
				OnScreenClickObject;
		}

		if(MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_equip_update_event +=
				On_rs_equip_update_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_item_upgrade_event +=
				On_rs_item_upgrade_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_user_update_event +=
				On_rs_user_update_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_item_sell_event +=
				On_rs_item_sell_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event +=
				On_rs_direct_buy_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_error_event +=
				On_rs_error_event;
		}
		RegisterNetworkEvent();
	}

	/// <summary>
	/// Removes exactly the handlers AttachEvent added, under the same Verify guards.
	/// </summary>
	void DettachEvent()
	{
		if(MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick -=
				OnScreenClickObject;
		}

		if(MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_equip_update_event
				-= On_rs_equip_update_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_item_upgrade_event -=
				On_rs_item_upgrade_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_user_update_event -=
				On_rs_user_update_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_item_sell_event -=
				On_rs_item_sell_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event -=
				On_rs_direct_buy_event;	
			MonoSingleton<NetworkSession>.Instant.Event.rs_error_event -=
				On_rs_error_event;
		}
		UnregisterNetworkEvent();
	}

	/// <summary>
	/// Clears the GUI frame and resets the inventory's new-item flag, so the flag does not survive
	/// leaving this scene.
	/// </summary>
	void DestoryResource()
	{
		if(MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Clear();
		}

		if(MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.HaveNewItem = false;
		}
	}

	/// <summary>
	/// Rebuilds the wallet, slot count and attribute labels from the account, then fills the slot
	/// for every part that has an item. Parts with no item are skipped rather than cleared. Used by
	/// Start and again after a reconnect.
	/// </summary>
	void SetBasicState()
	{
		Account account = MonoSingleton<NetworkSession>.Instant.Data.Account;

		//Set Label
		inventoryUI.SetLabelWallet(account.Gold, account.Diamond, account.Ruby);
		inventoryUI.SetLabelSlotCount();
		inventoryUI.SetMajorAttribute();

		//Set Parts
		System.Array values = 
			System.Enum.GetValues(typeof(ItemEquipmentData.PartsTypes));
		foreach(ItemEquipmentData.PartsTypes parts in values)
		{
			ItemEquipmentData item = account.AvatarData.EquipmentSystem.GetParts(parts);
			if(item != null)
			{
				inventoryUI.SetEquipSlot(item);
			}
		}
		inventoryUI.SetEquipMajorAttributeFx();
		inventoryUI.HideUnderwearCheckBox(false);
		// 코스튬 추가
		inventoryUI.CheckIsShowCheckBox(true);
	}

	/// <summary>
	/// Waits delayTime seconds, releases the old character only when release is true, then loads a
	/// new one. Its position depends on whether the screen ratio is 16:9. Rotation is zeroed before
	/// turning 270 degrees, so the final facing does not depend on the old rotation.
	/// </summary>
	IEnumerator CreateCharacter(float delayTime, bool release)
	{
		yield return(new WaitForSeconds(delayTime));
		if(release == true && player != null)
		{
			LobbyCharacter.Release(player);
			player = null;
		}

		player = LobbyCharacter.Load();
		if(player != null)
		{
			if(ScreenDevice.RatioType == ScreenDevice.RatioTypes.r16x9)
			{
				player.transform.localPosition	= new Vector3(-4.2f, -0.66f, 0.74f);
			}
			else
			{
				player.transform.localPosition	= new Vector3(-4.2f, -0.75f, 0.8f);
			}
			player.ZeroRotateHorizontal();
			player.RotateHorizontal(270);
			inventoryUI.SetRotateCharacter(player.gameObject);
			inventoryUI.SetCharacterControl(player);
		}

		yield return null;
	}

	/// <summary>
	/// Buttons are matched by exact object name and slots by name prefix. PushedButton runs after
	/// every branch, including the scene change, so a tutorial step can finish on any matching
	/// click.
	/// </summary>
	void OnScreenClickObject(GameObject obj)
	{
		if(obj.name.Equals("ibtn_Dashboard_Back") ||
				obj.name.Equals("ibtn_Dashboard_Home"))
		{
			MonoSingleton<GuiFrame>.Instant.SceneChange(
				BattleSword.Scene.MainLobbyScene);
		}
		else if(obj.name.StartsWith("dragItem_"))
		{
			OnRightItemSlotClick(obj);
		}
		else if(obj.name.StartsWith("EquipSlotUI_"))
		{
			OnLeftItemSlotClick(obj);
		}
		else if(obj.name.Equals("3.ibtn_RightReplece"))
		{
			OnEquipAndReplace();
		}
		else if(obj.name.Equals("1.ibtn_RightSell"))
		{
			// Sells the item shown on the right card: its data is looked up by RightCardID, handed
			// to the sell popup, and the card popup closes.
			ItemData data = cardInfoUI.GetCurrentEquipCardData(
				cardInfoUI.RightCardID);

			sellPopupUI.gameObject.SetActive(true);
			sellPopupUI.SetSlotData(data);
			cardInfoUI.SetActiveObjectAll(false);
		}
		else if(obj.name.Equals("2.ibtn_LeftLift"))
		{
			// The left card's item is cast to equipment data. Only a costume sends a request: in
			// the argument order used by On_rs_TweenReplace it passes new ID 0, part 0 and the
			// costume's ID as the current item. The blind locks for 0.4 seconds either way, and
			// the popup closes.
			ItemEquipmentData data = (ItemEquipmentData)cardInfoUI.GetControlLeftCard().GetComponent<GuiCardDataSet>().itemData;
			if(data.PartsType == ItemEquipmentData.PartsTypes.Costume)
			{

                if (MonoSingleton<Tutorial>.Instant.IsPlaying)
				{
                    MonoSingleton<Tutorial>.Instant.On_rq_equip_update(
						1, 0, 0, data.ID);
				}
				else
				{
                    MonoSingleton<NetworkSession>.Instant.On_rq_equip_update(
						1, 0, 0, data.ID);
				}
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock(0.4f);

			}
			cardInfoUI.SetActiveObjectAll(false);
		}
		else if(obj.name.Equals("3.ibtn_LeftReinforce") ||
				obj.name.Equals("4.ibtn_RightReinforce"))
		{
			// The reinforce target comes from whichever card's button was pressed. An ID of 0 or
			// less, or a non-equipment item, sets nothing, but the popup still closes.
			int ID = 0;
			if(obj.name.Equals("3.ibtn_LeftReinforce"))
			{
				ID = cardInfoUI.LeftCardID;
			}
			else
			{
				ID = cardInfoUI.RightCardID;
			}

			if(ID > 0)
			{
				ItemData itemData = cardInfoUI.GetCurrentEquipCardData(ID);
				if(itemData.ItemType == ItemData.ItemTypes.Equipment)
				{
					inventoryUI.SetReinforceID(itemData);
				}
			}
			cardInfoUI.SetActiveObjectAll(false);
		}

		PushedButton(obj);
    }

	/// <summary>
	/// Clicks on locked slots are ignored. Otherwise, in normal mode the item opens the card popup;
	/// in reinforce mode an equipment click picks reinforce material.
	/// </summary>
	void OnRightItemSlotClick(GameObject target)
	{	
		if(target.GetComponent<GuiItemSlotControl>().IsLockState == true)
		{
			return;
		}

		ItemData data = target.GetComponent<GuiCardDataSet>().itemData;
		if(data != null && !IsReinforceMode) // 일반 모드
		{
			// While the left (equipped) card is shown, only equipment can open a right card, so
			// the two cards always compare equipment.
			if(cardInfoUI.GetControlLeftCard().gameObject.activeSelf
				&& data.ItemType != ItemData.ItemTypes.Equipment)
			{
				return;
			}

			MonoSingleton<JukeBox>.Instant.Play("UI_16");

			if(data.ItemType == ItemData.ItemTypes.Equipment)
			{
				// Item currently equipped in the clicked item's part; it is null when that part is
				// empty.
				ItemEquipmentData equipmentData = 
					MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.EquipmentSystem.GetParts(((ItemEquipmentData)data).PartsType);

				// 코스튬 검사
				if(data.CheckJobType(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job) == true)
				{
					OnLeftItemSlotClick(equipmentData);
				}

				ItemEquipmentData rightData = (ItemEquipmentData)data;
				// The right card opens unless the item is already equipped and fits the job;
				// clicking your own equipped item only shows the left card.
				if(rightData.IsEquip == false || data.CheckJobType(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job) == false)
				{
					cardInfoUI.SetActiveRightCard(true);
					cardInfoUI.SetActiveRightCardInfoUI(true);
					cardInfoUI.SetActiveButtonRightMixSell(false);

					// 겹침 방지 처리
					((ItemEquipmentData)data).NewItemForSlot = false;
					inventoryUI.SendGernerateMessageForDragPanel();

					cardInfoUI.SetIDRightCard(data);
					GuiCardControl control = cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().AssignItemCard(data, true);
					control.GetComponent<GuiCardControlAux>().SetActiveNewIcon(false);
					// Stats are compared with the equipped item when there is one and the job
					// fits. Otherwise double.MaxValue is passed in place of an equipped stat.
					if(equipmentData != null && data.CheckJobType(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job) == true)
					{
						ItemEquipmentData leftData = equipmentData;
						ItemEquipmentData rightDataTemp = (ItemEquipmentData)data;
						control.SetLabelSpecAtk(rightDataTemp.Spec.attackPoint, leftData.Spec.attackPoint);
						control.SetLabelSpecDef(rightDataTemp.Spec.defencePoint, leftData.Spec.defencePoint);
						control.SetLabelSpecHp(rightDataTemp.Spec.healthPoint, leftData.Spec.healthPoint);
						control.SetLabelSpecMp(rightDataTemp.Spec.manaPoint, leftData.Spec.manaPoint);
					}
					else
					{
						ItemEquipmentData rightDataTemp = (ItemEquipmentData)data;
						control.SetLabelSpecAtk(rightDataTemp.Spec.attackPoint, double.MaxValue);
						control.SetLabelSpecDef(rightDataTemp.Spec.defencePoint, double.MaxValue);
						control.SetLabelSpecHp(rightDataTemp.Spec.healthPoint, double.MaxValue);
						control.SetLabelSpecMp(rightDataTemp.Spec.manaPoint, double.MaxValue);
					}

					// Reinforce is hidden once level - 1 reaches levelMaxValue. With levelMaxValue
					// 5, level 6 gives 5 >= 5 and hides it, while level 5 gives 4 >= 5 and keeps
					// it.
					if(((ItemEquipmentData)data).Spec.level - 1 >= ((ItemEquipmentData)data).Spec.levelMaxValue)
					{
						cardInfoUI.SetActiveButtonRightReinforce(false);
					}
					else
					{
						cardInfoUI.SetActiveButtonRightReinforce(true);
					}

					// 코스튬 검사
					if(data.CheckJobType(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job) == true)
					{
						cardInfoUI.SetActiveButtonRightReplace(true);

						if(equipmentData == null)
						{
							cardInfoUI.SetLabelButtonRightReplace(Localization.instance.Get("10102")); // "장착"
						}
						else
						{
							cardInfoUI.SetLabelButtonRightReplace(Localization.instance.Get("10047")); // "교체"
						}
					}
					else
					{
						cardInfoUI.SetActiveButtonRightReplace(false);
						cardInfoUI.SetActiveButtonRightReinforce(false);
					}

					// Selling is blocked only for an equipped item that does not match the current
					// job.
					if(((ItemEquipmentData)data).IsEquip == true && data.CheckJobType(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job) == false)
					{
						cardInfoUI.SetActiveButtonRightSell(false);
					}
					else
					{
						cardInfoUI.SetActiveButtonRightSell(true);
					}



				}
			}
			else if(data.ItemType != ItemData.ItemTypes.Equipment) // 소모성, 재료아이템
			{
				cardInfoUI.SetActiveRightCardInfoUI(true);
				cardInfoUI.SetActiveRightCard(true);
				cardInfoUI.SetActiveButtonRightReinforce(false);
				cardInfoUI.SetActiveButtonRightReplace(false);
				cardInfoUI.SetActiveMaxTabRight(false);
				cardInfoUI.SetActiveButtonRightMixSell(false);

				cardInfoUI.SetIDRightCard(data);

				if(data.ItemType == ItemData.ItemTypes.Potion)
				{
					cardInfoUI.SetActiveButtonRightSell(false);
				}
				else
				{
					cardInfoUI.SetActiveButtonRightSell(true);
				}

				GuiCardControl control = cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().AssignItemCard(data, true);


			}
		}
		else if(data != null && IsReinforceMode // 강화 모드
				&& data.ItemType == ItemData.ItemTypes.Equipment)
		{
			// An item may be used as its own material only when it is stacked. With
			// ReinforceItemID 42 and amount 1, clicking 42 is ignored; with amount 2 it is
			// accepted.
			if(data.ID != inventoryUI.ReinforceItemID
				|| inventoryUI.ReinforceItemAmount > 1) // 자신은 자신에게 사용 불가
			{
				inventoryUI.SetReinforceMaterialID(data.ID);
				reinforcePopupUI.SetSlotData(data);
			}
		}
	}

	/// <summary>
	/// Reads the slot's item data and passes it to the ItemData overload, which handles null.
	/// </summary>
	void OnLeftItemSlotClick(GameObject target)
	{
		ItemData data = target.GetComponent
			<GuiCardDataSet>().itemData;

		OnLeftItemSlotClick(data);
	}

	void OnLeftItemSlotClick(ItemData data)
	{
		// Does nothing in reinforce mode or for null data. The item is then cast to equipment
		// data, so callers pass only equipment.
		if(data != null && !IsReinforceMode ) // 일반 모드, 강화모드는 오른쪽 슬롯 카드를 누르면 변경 가능
		{
			// If the right card shows a non-equipment item, the left card is not opened, mirroring
			// the check in OnRightItemSlotClick.
			if(cardInfoUI.GetControlRightCard().gameObject.activeSelf)
			{
				ItemData tempData = cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().itemData;
				if(tempData.ItemType != ItemData.ItemTypes.Equipment)
				{
					return;
				}
			}

			MonoSingleton<JukeBox>.Instant.Play("UI_16");

			cardInfoUI.SetActiveLeftCard(true);
			cardInfoUI.SetActiveLeftCardInfoUI(true);
			cardInfoUI.SetActiveLeftCardEquipSign(true);

			ItemEquipmentData equipData = (ItemEquipmentData)data;

			cardInfoUI.SetIDLeftCard(data.ID); 

			// 겹침 방지 처리
			equipData.NewItemForSlot = false;
			inventoryUI.SendGernerateMessageForDragPanel();

			// Lift 조건 변경
			if(equipData.PartsType == ItemEquipmentData.PartsTypes.Costume)
			{
				cardInfoUI.SetActiveButtonLeftLift(true);
			}
			else
			{
				cardInfoUI.SetActiveButtonLeftLift(false);
			}
			
			// Same max-level rule as the right card.
			if(equipData.Spec.level - 1 >= equipData.Spec.levelMaxValue)
			{
				cardInfoUI.SetActiveButtonLeftReinforce(false);
			}
			else
			{
				cardInfoUI.SetActiveButtonLeftReinforce(true);
				cardInfoUI.SetLabelButtonLeftReinforce(
					Localization.instance.Get("10046")); //강화
			}


			cardInfoUI.GetControlLeftCard().GetComponent
				<GuiCardDataSet>().AssignItemCard(data, true);
			cardInfoUI.GetControlLeftCard().GetComponent<GuiCardControlAux>().SetActiveNewIcon(false);
		}
	}
	
	/// <summary>
	/// Reads the right card's item and records it, its part and the item now in that slot (0 when
	/// GetEquipSlotControl returns null) into the shared fields. Both cards then tween to near-zero
	/// scale over 0.2 seconds. When the right card's scale tween finishes, it calls
	/// On_rs_TweenReplace on this object, and the blind stays locked until then.
	/// </summary>
	void OnEquipAndReplace()
	{
		ItemEquipmentData data= (ItemEquipmentData)cardInfoUI.GetControlRightCard().GetComponent<GuiCardDataSet>().itemData;

		GuiItemSlotControl slotControl = inventoryUI.GetEquipSlotControl(data.PartsType);
		newEquipID = data.ID;
		equipParts = data.PartsType;
        currentEquipID = slotControl == null ? 0 : slotControl.GetComponent<GuiCardDataSet>().itemData.ID;


		cardInfoUI.SetActiveLeftCardEquipSign(false);
		cardInfoUI.SetActiveLeftCardInfoUI(false);
		cardInfoUI.SetActiveRightCardInfoUI(false);
		if(cardInfoUI.GetControlLeftCard().gameObject.activeSelf)
		{
			GameObject tempObject = cardInfoUI.GetControlLeftCard().gameObject;
			TweenPosition.Begin(tempObject, 0.2f, new Vector3(130, 0, 0));
			TweenScale.Begin(tempObject, 0.2f, Vector3.one * 0.0001f);
		}

		GameObject gameObject = cardInfoUI.GetControlRightCard().gameObject;
		TweenPosition.Begin(gameObject, 0.2f, new Vector3(-180, 0, 0));
		TweenScale tweenScale = TweenScale.Begin(gameObject, 0.2f,
				Vector3.one * 0.0001f);
		tweenScale.callWhenFinished = "On_rs_TweenReplace";
		tweenScale.eventReceiver = this.gameObject;
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock(0f);
	}

	/// <summary>
	/// Dismisses the upgrade result card. A max-level card stays until its direction finishes.
	/// Otherwise the reinforce message is hidden and the card destroyed.
	/// </summary>
	void OnReinforceSuccesOff(GameObject target)
	{
        //최대 강화 카드는 연출이 끝날 때까지 계속 보여준다.
        GuiCardDirection cardInfo = target.GetComponent<GuiCardDirection>();
        if(cardInfo != null && cardInfo.IsMaxCard() == true && cardInfo.IsDirectionEnd() == false)
        {
            return;
        }

        inventoryUI.SetActiveReinforceMessage(false);

        if (target != null)
        {
            Destroy(target);
        }
	}

    #region GuiPopupBehaviorComponentManager implementation
    /// <summary>
    /// Cancel from the GuiPopupBehaviorComponent on the upgrade card goes through the same path as
    /// tapping it.
    /// </summary>
    public void GuiPopupCancelByComponent(GameObject target)
    {
        OnReinforceSuccesOff(target);
    }
    #endregion

    /// <summary>
    /// Sends the equip request with the IDs captured in OnEquipAndReplace, then resets them to 0.
    /// After that it removes every tween component from both cards.
    /// </summary>
    void On_rs_TweenReplace()
	{
        if (MonoSingleton<Tutorial>.Instant.IsPlaying)
		{
            MonoSingleton<Tutorial>.Instant.On_rq_equip_update(1, newEquipID, (int)equipParts, currentEquipID);
		}
		else
		{
            MonoSingleton<NetworkSession>.Instant.On_rq_equip_update(1, newEquipID, (int)equipParts, currentEquipID);
		}
        newEquipID = 0;
        currentEquipID = 0;

        //Interpolation인 Tween으로 인한 오류, 위치 초기화.
        if (cardInfoUI != null && cardInfoUI.GetControlLeftCard() != null && cardInfoUI.GetControlRightCard())
        {
            UITweener[] cardUpgradeTween = cardInfoUI.GetControlLeftCard().GetComponents<UITweener>();
            foreach (UITweener tween in cardUpgradeTween)
            {
                Destroy(tween);
            }
            UITweener[] cardReplaceTween = cardInfoUI.GetControlRightCard().GetComponents<UITweener>();
            foreach (UITweener tween in cardReplaceTween)
            {
                Destroy(tween);
            }
        }

	}

	void On_rs_equip_update_event(rs_equip_update Protocol)
	{
        // While auto-equips are queued, the blind is left up, because this handler immediately
        // sends the next request.
        if(inventoryUI.autoEquipDict.Count == 0)
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();

		// Slot 0 means the costume was taken off, so only the costume slot is cleared.
		if(Protocol.equipSlot == 0)
		{
			inventoryUI.SetUnEquipSlot(ItemEquipmentData.PartsTypes.Costume);
			inventoryUI.SendGernerateMessageForDragPanel();
			// 코스튬 변경시 매쉬 업데이트 되는 문제 수정
			inventoryUI.CheckIsShowCheckBox(false);
		}
		else
		{
            // Otherwise the newly equipped item is looked up in the inventory by the ID in the
            // response and placed in its slot.
            ItemEquipmentData equipData = (ItemEquipmentData)MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(Protocol.equipItemID);
            inventoryUI.SetEquipSlot(equipData);
			inventoryUI.SendGernerateMessageForDragPanel();

			// 애니메이션 중에 또 장착을 시도할 경우 autoEquipDict에 빠른속도로 추가될 수 있기 때문에
			// 메시지를 한번만 보내고 Remove를 해줘서 다음번 시도를 예약해 놓는 방법으로 처리하고자 함.
			ItemEquipmentData.PartsTypes tempParts = ItemEquipmentData.PartsTypes.Arm;
			// Sends at most one queued auto-equip per response because of the break, then removes
			// its key. Each response thus triggers the next, draining the queue one round trip at
			// a time: with two parts queued, this response sends one and the next response sends
			// the other.
			foreach(KeyValuePair<ItemEquipmentData.PartsTypes, ItemEquipmentData> pair
					in inventoryUI.autoEquipDict)
			{
				EquipmentSystem currentEquip =
						MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.EquipmentSystem;
				ItemEquipmentData currentEquipData = currentEquip.GetParts(pair.Key);

				int newEquipId = pair.Value.ID;
				int currentEquipId = currentEquipData == null ? 0 : currentEquipData.ID;

				tempParts = pair.Key;

				if(MonoSingleton<Tutorial>.Instant.IsPlaying)
				{
					MonoSingleton<Tutorial>.Instant.On_rq_equip_update(1,
						newEquipId, (int)pair.Key, currentEquipId);
				}
				else
				{
					MonoSingleton<NetworkSession>.Instant.On_rq_equip_update(1,
						newEquipId, (int)pair.Key, currentEquipId);
				}
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock(0.4f);
				break;
			}

			// 처리해둔 장비 비우기
			if(inventoryUI.autoEquipDict.Count > 0)
			{
				// Runs only when the loop ran, so tempParts then holds the key actually sent, not
				// its Arm default.
				inventoryUI.autoEquipDict.Remove(tempParts);
			}

			// 코스튬 아이템이 유아이에서 장착될 경우 체크박스 숨기고 보이기
			if(Protocol.equipSlot == 10)
			{

				inventoryUI.CheckIsShowCheckBox(true);				
			}

		}

		// Both branches end by redrawing the character, weapon and attribute effects from the
		// updated avatar data.
		player.UpdateCharacter(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData);
		player.UpdateWeapon();
		inventoryUI.SetMajorAttribute();
		inventoryUI.SetEquipMajorAttributeFx();
	}

	/// <summary>
	/// Builds a result card from the item card prefab at 0.8 scale and depth 30. Its 400x500 box
	/// collider makes a tap fire OnReinforceSuccesOff through UIButtonMessage. It shows the
	/// reinforce target and plays the upgrade direction, flagged true when the upgraded and
	/// material IDs match.
	/// </summary>
	void On_rs_item_upgrade_event(rs_item_upgrade Protocol)
	{
		MonoSingleton<JukeBox>.Instant.Play("INVEN_SUCCESS_01");

        GameObject cardObject = AssetObject.CreateGameObject(ScriptSingleton<AssetFiles>.Instant.LoadAsset("GUI/ItemCardUI(New).prefab"), MonoSingleton<GuiFrame>.Instant.Anchor.transform);
        
        cardObject.transform.localPosition = Vector3.zero;
        cardObject.transform.localScale = Vector3.one*0.8f;
        cardObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(30);

        cardObject.AddComponent<BoxCollider>().size = new Vector3(400,500,500);

        cardObject.AddComponent<GuiPopupBehaviorComponent>().SetManager(this);

        cardObject.AddComponent<UIButtonMessage>().functionName = "OnReinforceSuccesOff";
        cardObject.GetComponent<UIButtonMessage>().target = gameObject;

        cardObject.GetComponent<GuiCardDataSet>().AssignItemCard(MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(inventoryUI.ReinforceItemID),true);

        inventoryUI.SetActiveReinforceMessage(true);
		
        //Animation적용
        GuiCardDirection guiDirection = cardObject.GetComponent<GuiCardDirection>();
        GuiCardDirection.PlayStart();
        guiDirection.PlayCardUpgraeDirection(Protocol.upgradeItemID == Protocol.materialItemID);

		// Every equipped part is redrawn, since the upgraded item may be one of them.
		System.Array values = 
			System.Enum.GetValues(typeof(ItemEquipmentData.PartsTypes));
		foreach(ItemEquipmentData.PartsTypes parts in values)
		{
			ItemEquipmentData item = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.EquipmentSystem.GetParts(parts);
			if(item != null)
			{
				inventoryUI.SetEquipSlot(item);
			}
		}

		ItemEquipmentData upgradeData = (ItemEquipmentData)MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.
			FindDataByID(Protocol.upgradeItemID);

		// level >= levelMaxValue + 1 is the same max-level test as the card buttons. At max level
		// the popup closes; otherwise it shows the next upgrade's gold, exp and capacity and takes
		// the item's current count.
		if(upgradeData.Spec.level >= upgradeData.Spec.levelMaxValue + 1)
		{
			reinforcePopupUI.HidePopup();
		}
		else
		{
			reinforcePopupUI.TargetID = upgradeData.ID;
			reinforcePopupUI.ShowDefaultPopup((long)upgradeData.Spec.upgradeGold, upgradeData.Spec.expPoint, upgradeData.Spec.expCapacity);
			inventoryUI.ReinforceItemAmount = upgradeData.Count;
		}

		Account account = MonoSingleton<NetworkSession>.Instant.Data.Account;
		inventoryUI.SetLabelWallet(account.Gold, account.Diamond, account.Ruby);
		inventoryUI.SetLabelSlotCount();

		inventoryUI.SetReinforceSlotReflash();
		inventoryUI.SendGernerateMessageForDragPanel();

		player.UpdateCharacter(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData);
		player.UpdateWeapon();
	}

	void On_rs_user_update_event(rs_user_update Protocol)
	{
		// Wallet labels come straight from the response rather than from the account.
		inventoryUI.SetLabelWallet(Protocol.gold, Protocol.dia, Protocol.ruby);
		inventoryUI.SetLabelSlotCount();
	}

	void On_rs_item_sell_event(rs_item_sell Protocol)
	{
		string messageCode = string.Empty;
		// Only result 1 plays the sale sound, refreshes the drag panel and sets the message code.
		// The dialog opens for every result.
		switch(Protocol.result)
		{
		case 1:
			MonoSingleton<JukeBox>.Instant.Play("UI_18");
			inventoryUI.SendGernerateMessageForDragPanel();
			messageCode = "10097"; // "판매가 완료되었습니다."
			break;
		}

		MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject,
			string.Empty, Localization.instance.Get("10044"),
			Localization.instance.Get(messageCode), MESSAGE_TYPE.TYPE_OK);
	}

	void On_rs_direct_buy_event(rs_purchase_item Protocol)
	{
        // Only this shop index is handled. While the stored purchase packet still verifies, the
        // request is re-sent with its saved fields and its resend count lowered. Otherwise the
        // spinner and blind stop, the packet is reset, and a message without buttons is shown.
        if (Protocol.shopIndex == 10004)
		{
			if(GlobalUtility.PurchasePacket.IsVerify())
			{
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
				MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
				MonoSingleton<NetworkSession>.Instant.On_rq_purchase_item(GlobalUtility.PurchasePacket.index, GlobalUtility.PurchasePacket.paymentOrder, GlobalUtility.PurchasePacket.choiceGacha, GlobalUtility.PurchasePacket.saleIndex, GlobalUtility.PurchasePacket.cost);
				GlobalUtility.PurchasePacket.DownReSendCount();
			}
			else
			{
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
				MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
				MonoSingleton<JukeBox>.Instant.Play("UI_18");
				GlobalUtility.PurchasePacket.Reset();

				MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject,
					string.Empty, Localization.instance.Get("10271"),
					Localization.instance.Get("50044"), MESSAGE_TYPE.TYPE_NO_BUTTON);
			}
		}
		// The drag panel is regenerated for every purchase response, whatever its shop index.
		inventoryUI.SendGernerateMessageForDragPanel();
	}

	void On_rs_error_event(rs_error Protocol)
	{
		// Unlocks the blind after any server error, so locks taken before a request are released.
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
	}

	protected override void NetworkReconnected()
	{
		// Locks input until NetworkReconnectedEx finishes rebuilding the scene.
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		StartCoroutine(NetworkReconnectedEx());
	}

	IEnumerator NetworkReconnectedEx()
	{
		// The character is recreated after 0.5 seconds with release, and the UI reset waits 0.75
		// seconds (0.5 + 0.25), so it runs after the new character exists.
		float time = 0.5f;
		StartCoroutine(CreateCharacter(time, true));
		yield return(new WaitForSeconds(time+0.25f));

		// All popups are closed and the reinforce state, sorting and slots are rebuilt from the
		// account, discarding any state from before the disconnect.
		cardInfoUI.SetActiveObjectAll(false);
		sellPopupUI.gameObject.SetActive(false);
		reinforcePopupUI.HidePopup();

		inventoryUI.SendGernerateMessageForDragPanel();
		inventoryUI.SetReinforceInit();
		inventoryUI.ReSort();

		SetBasicState();
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
	}

    //==========Tutorial
    public GameObject TutorialFindGameObject(string targetName)
    {
        #region Detail
        // Picks where to search by name prefix: "4.ibtn_" in the enchant window, "3.ibtn_" in the
        // card info popup, anything else in Inventory(New) under the inventory UI. It returns null
        // when the container or the target is not found.
        if (targetName.Contains("4.ibtn_"))
        {
            GameObject gameObject = AssetObject.FindGameObject(MonoSingleton<GuiFrame>.Instant.Anchor, "InventoryEnchantWindow(New)");
            if (gameObject != null)
            {
                GameObject targetObject = AssetObject.FindGameObject(gameObject, targetName);

                if (targetObject != null)
                {
                    return targetObject;
                }
            }
        }
        else if (targetName.Contains("3.ibtn_"))
        {
            GameObject gameObject = AssetObject.FindGameObject(MonoSingleton<GuiFrame>.Instant.Anchor, "CardInfoPopupUI");

            if (gameObject != null)
            {
                GameObject targetObject = AssetObject.FindGameObject(gameObject, targetName);

                if (targetObject != null)
                {
                    return targetObject;
                }
            }
        }
        else
        {
            GameObject gameObject = AssetObject.FindGameObject(inventoryUI.gameObject, "Inventory(New)");
            if (gameObject != null)
            {
                GameObject targetObject = AssetObject.FindGameObject(gameObject, targetName);

                if (targetObject != null)
                {
                    // Drag items get a TutorialBox placed 150 to the right of the item at y 210,
                    // sized to its collider. For an item at local x 100 the box sits at (250, 210,
                    // 0).
                    if (targetName.Contains("dragItem"))
                    {
                        //drag은 왼쪽 상단 위치로 설정.
                        TutorialBox tb = AssetObject.InsertComponent<TutorialBox>(targetObject);
                        if (tb != null)
                        {
                            BoxCollider bc = AssetObject.FindComponent<BoxCollider>(targetObject);
                            if (bc != null)
                            {
                                tb.position = new Vector3(targetObject.transform.localPosition.x + 150, 210, 0);
                                tb.scale = bc.size;
                            }
                        }
                    }
                    else if (targetName.Contains("EquipSlot_Weapon"))
                    {
                        //무기 슬롯은 검은 배경(RightHand)의 크기와 위치로 설정.
                        TutorialBox tb = AssetObject.FindComponent<TutorialBox>(targetObject);
                        if (tb != null)
                        {
                            targetObject = AssetObject.FindGameObject(gameObject, "EquipSlotUI_RightHand");
                            if (targetObject != null)
                            {
                                TutorialBox testTB = AssetObject.InsertComponent<TutorialBox>(targetObject);
                                if (testTB != null)
                                {
                                    testTB.position = tb.position;
                                    testTB.scale = tb.scale;
                                }
                            }
                        }
                    }
                    return targetObject;
                }
            }
        } 
        #endregion

        return null;
    }

    public void TutorialActionStart(string actionName, string actionTarget)
    {
        // A non-empty actionName takes priority over actionTarget. Only "end" acts: it clears the
        // manager action and moves to the tutorial scene.
        if (!string.IsNullOrEmpty(actionName))//Action
        {
            if (actionName.Equals("end"))
            {
                MonoSingleton<Tutorial>.Instant.ManagerActionClear();
                MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.TutorialScene);
            }
        }
        else if (!string.IsNullOrEmpty(actionTarget))//Mouse나 Label
        {
            // Only the listed targets update tutorialTargetObject; any other name leaves the
            // previous target in place. EquipSlot_Weapon is looked up as EquipSlotUI_RightHand.
            if (actionTarget.Equals("dragItem_0"))
            {
                tutorialTargetObject = TutorialFindGameObject(actionTarget);
            }
            else if (actionTarget.Equals("3.ibtn_RightReplece"))
            {
                tutorialTargetObject = TutorialFindGameObject(actionTarget);
            }
            else if (actionTarget.Equals("EquipSlot_Weapon"))
            {
                tutorialTargetObject = TutorialFindGameObject("EquipSlotUI_RightHand");
            }
            else if (actionTarget.Equals("3.ibtn_LeftReinforce"))
            {
                tutorialTargetObject = TutorialFindGameObject(actionTarget);
            }
            else if (actionTarget.Equals("dragItem_1"))
            {
                tutorialTargetObject = TutorialFindGameObject(actionTarget);
            }
            else if (actionTarget.Equals("4.ibtn_Bottom_Reinforce"))
            {
                tutorialTargetObject = TutorialFindGameObject(actionTarget);
            }
        }
    }

    /// <summary>
    /// Called after every screen click. When the clicked object is the awaited tutorial target by
    /// reference, the target is cleared and the step is reported finished, so each target completes
    /// a step only once.
    /// </summary>
    public void PushedButton(GameObject touchObject)
    {
        if (touchObject == tutorialTargetObject)
        {
            tutorialTargetObject = null;
            MonoSingleton<Tutorial>.Instant.ManagerActionFinish();
        }
    }
    //==========Tutorial
}
