/*
 * Decides what happens when the player presses Replay or Next after a battle: it checks energy
 * first, then a full item inventory, then a full soul card inventory, shows the matching dialog,
 * and otherwise asks the server for a helper list (mission spots) or joins the spot directly.
 * Dialog answers come back through the implemented manager interfaces, and server replies come
 * back through session events subscribed in Awake. A helper popup built from the helper-list reply
 * calls back into PushedHelperSelectButton, and a spot-join reply ends in a scene change through
 * the registered BattleJoinHelperManager. SetManager must be called before any scene change or
 * cancel, or those are silently dropped.
 */
using UnityEngine;

// 출전도움
public sealed class BattleJoinHelper : MonoBehaviour , GuiDialogBoxQuestionManager , GuiDialogBoxItemUseManager , GuiDialogBoxExpandItemInvenManager , GuiDialogBoxExpandSoulInvenManager , GuiHelperPopupManager
{
	//--------------------------------------------------------------------
	// Member Variable
	//--------------------------------------------------------------------
	GuiHelperPopup HelperPopup = null;
	/// <summary>
	/// Every call forwarded to the manager first checks it for null, so without SetManager the
	/// cancel and scene-change requests do nothing.
	/// </summary>
	BattleJoinHelperManager manager = null;

	
	//--------------------------------------------------------------------
	// MonoBehaviour Function
	//--------------------------------------------------------------------
	void Awake()
	{
		if(MonoSingleton<NetworkSession>.Verify() == true)
		{
			// Handlers are added only when the session singleton exists and are removed the same
			// way in OnDestroy, so a destroyed helper is not called by later replies.
			MonoSingleton<NetworkSession>.Instant.Event.rs_item_use_event += this.HandleSessionEventrs_item_use_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_spot_join_event += this.HandleSessionEventrs_spot_join_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_helper_list_end_event += this.HandleSessionEventrs_helper_list_end_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event += this.HandleSessionEventrs_purchase_item;
		}
	}

	void OnDestroy()
	{
		if(MonoSingleton<NetworkSession>.Verify() == true)
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_item_use_event -= this.HandleSessionEventrs_item_use_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_spot_join_event -= this.HandleSessionEventrs_spot_join_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_helper_list_end_event -= this.HandleSessionEventrs_helper_list_end_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event -= this.HandleSessionEventrs_purchase_item;
		}
	}

	void Start()
	{
	}


	
	//--------------------------------------------------------------------
	// Custom Function
	//--------------------------------------------------------------------
	// 출전도움 매니저를 등록한다
	public void SetManager(BattleJoinHelperManager manager)
	{
		this.manager = manager;
	}

	// 다음 버튼을 눌렀다
	public void PushedNextButton()
	{
		// Next runs exactly the same checks and replay path as Replay.
		this.PushedReplayButton();
	}
	// 리플레이 버튼을 눌렀다
	public void PushedReplayButton()
	{
		// All three states are read up front, but the branches below give energy priority over the
		// item inventory, and the item inventory priority over the soul card inventory; the replay
		// starts only when none apply.
		bool fullItemInven    = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.IsFull();
		bool fullSoulCardInven= MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.IsFull();
		bool lackEnegry       = this.IsEnegryLack();
		
		if(lackEnegry == true)
		{
			ItemPotionData findData= this.GetEnegryItem();
			// With no energy item owned, the question dialog's OK opens the instant shop; with
			// one, the item-use dialog's OK sends an item-use request.
			if(findData == null)
			{
				string strTitle		  = Localization.instance.Get("50038");
				string strMessage	  = Localization.instance.Get("10167");
				string strMessageOK	  = Localization.instance.Get("10166");
				MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion(this, strTitle, strMessage, strMessageOK, null);
				return;
			}
			else
			{
				string strTitle		  = findData.Name;
				// For example, a potion stack with Count 3 shows "1 / 3".
				string strCount		  = "1 / " + findData.Count.ToString();
				MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxItemUse(this, strTitle, strCount, null, null);
				return;
			}
		}
		else if(fullItemInven == true)
		{
			string strTitle		  = Localization.instance.Get("50038");
			string strMessage	  = Localization.instance.Get("50110")+"\n\n"+Localization.instance.Get("50111");
			string strMessageOK	  = Localization.instance.Get("50106");
			string strMessageNo	  = Localization.instance.Get("50107");
			
			// A No answer reaches PushedDialogBoxExpandItemInven(false) and moves to the item
			// inventory scene instead.
			MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxExpandItemInven(this, strTitle, strMessage, strMessageOK, strMessageNo);
		}
		else if(fullSoulCardInven == true)
		{
			string strTitle		  = Localization.instance.Get("50038");
			string strMessage	  = Localization.instance.Get("50109")+"\n\n"+Localization.instance.Get("50112");
			string strMessageOK	  = Localization.instance.Get("50106");
			string strMessageNo	  = Localization.instance.Get("50108");
			
			MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxExpandSoulInven(this, strTitle, strMessage, strMessageOK, strMessageNo);
		}
		else
		{
			this.StartReplay();
		}
	}

	public void PushedHelperCancelButton()
	{
		if(manager != null)
		{
			manager.PushedHelperCancelButton();
		}
	}

	public void PushedHelperSelectButton(long serial)
	{
		// A negative serial takes the advert path; HelperPopup is only assigned in the helper-list
		// reply handler, so this branch relies on that popup already existing.
		if(serial < 0)
		{
			if(HelperPopup.IsShowAds == true)
			{
				// The negative serial is kept in session data while the server is sent 0; the
				// spot-join reply later copies it into friendSerial.
				MonoSingleton<NetworkSession>.Instant.Data.GMPlayerSerial = serial;
				serial = 0; //서버로는 0이 간다

				//바로 출전하기//
				MonoSingleton<NetworkSession>.Instant.On_rq_spot_join(MonoSingleton<NetworkSession>.Instant.Data.LatestPoint, serial);
			}
			else
			{
				// The video-end callback is set before readiness is requested; when the video
				// ends, VideoShowEnd marks the popup so the next press of the same entry joins
				// directly.
				AdvertiseManager.SettingVideoEndDelegate(VideoShowEnd);
				AdvertiseManager.VideoShowReady(VideoShowRedayOK);
			}
		}
		else
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_spot_join(MonoSingleton<NetworkSession>.Instant.Data.LatestPoint, serial);
		}
	}

	//--------------------------------------------------------------------
	// GuiDialogBoxQuestionManager Function
	public void PushedDialogBoxQuestion(bool ok)
	{
		if(ok == true)
		{
			// OK opens the instant shop button with argument 4; Cancel does nothing.
			MonoSingleton<GuiFrame>.Instant.ShowInstantShopButton(4);
		}
	}

	public void PushedDialogBoxQuestionCancel()
	{
		// Empty
	}
	
	//--------------------------------------------------------------------
	// GuiDialogBoxItemUseManager Function
	public void PushedDialogBoxItemUse(bool ok)
	{
		if(ok == true)
		{
			// The energy item is looked up again when the answer arrives rather than kept from
			// when the dialog opened.
			ItemData findData= this.GetEnegryItem();
			if(findData != null)
			{
				// Requests the use of one item by its ID; the item-use reply handler is empty, so
				// no replay starts from here.
				MonoSingleton<NetworkSession>.Instant.On_rq_item_use(1, findData.ID);
			}
		}
	}


	//--------------------------------------------------------------------
	// GuiDialogBoxExpandItemInvenManager Function
	public void PushedDialogBoxExpandItemInven(bool ok)
	{
		if(ok == true)
		{
			// OK opens a direct purchase of an inventory extension attached to this game object;
			// No sends the player to the item inventory scene through the manager.
			MonoSingleton<MessageDlg>.Instant.OpenDirectBuyItem(this.gameObject, string.Empty, ShopDirectBuy.Types.InventoryExtension);
		}
		else
		{
			this.BattleJoinChangeScene( BattleSword.Scene.ItemInventoryScene );
		}
	}

	//--------------------------------------------------------------------
	// GuiDialogBoxExpandSoulInvenManager Function
	public void PushedDialogBoxExpandSoulInven(bool ok)
	{
		if(ok == true)
		{
			MonoSingleton<MessageDlg>.Instant.OpenDirectBuyItem(this.gameObject, string.Empty, ShopDirectBuy.Types.SoulCardExtension);
		}
		else
		{
			this.BattleJoinChangeScene( BattleSword.Scene.SoulCardScene );
		}
	}

	//----GUI광고 삽입
	private void VideoShowRedayOK(bool ready)
	{
		// Invoked by AdvertiseManager once readiness is reported; the video is shown whatever
		// value ready carries.
		AdvertiseManager.VideoShow();
	}
	private void VideoShowEnd()
	{
		HelperPopup.IsShowAds = true;
		HelperPopup.OnShowClass();
	}

	
	//--------------------------------------------------------------------
	// Private Function
	//--------------------------------------------------------------------
	// 출전에 필요한 기력이 부족한지 체크한다 ( true : 기력 부족 , false : 기력 보유 )
	private bool IsEnegryLack()
	{
		// A spot that cannot be found counts as lacking energy; otherwise, for example, energy 4
		// against a spot cost of 5 gives 4 < 5, so true.
		SpotData spotData= this.GetSpotData();
		if(spotData != null)
		{
			return (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Energy < spotData.Energy);
		}
		return true;
	}
	// 미션
	private bool IsMission()
	{
		// A spot that cannot be found is treated as a mission, which leads to the helper-list
		// request.
		SpotData spotData= this.GetSpotData();
		if(spotData != null)
		{
			return spotData.IsMission;
		}
		return true;
	}

	// 기력 회복 가능한 아이템을 찾는다
	private ItemPotionData GetEnegryItem()
	{
		int[] itemIndexs = new int[]{80003, 80006};

		// Table indices are tried in array order and the first stack with a positive count wins;
		// the as cast gives null if that item is not an ItemPotionData.
		for(int i = 0 ; i < itemIndexs.Length ; ++i)
		{
			ItemData findData= MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByTableIndex(itemIndexs[i]);
			if(findData != null && findData.Count > 0)
			{
				return findData as ItemPotionData;
			}
		}
		return null;
	}
	
	// 스팟 데이타
	private SpotData GetSpotData()
	{
		LatestPoint latestPoint = MonoSingleton<NetworkSession>.Instant.Data.LatestPoint;
		// Walks world, then area, then spot from the latest point; a miss at any level returns
		// null.
		WorldData   findWorldData= MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.FindWorldData( latestPoint.worldIndex );
		if(findWorldData != null)
		{
			AreaData findAreaData= findWorldData.FindAreaData( latestPoint.AreaIndex );
			if(findAreaData != null)
			{
				return findAreaData.FindSpotData( latestPoint.spotIndex );
			}
		}
		return null;
	}

	private void StartReplay()
	{
		// The UI stays locked until a reply arrives: the helper-list handler unlocks it, while the
		// spot-join handler locks again and changes scene.
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

		bool isMission = this.IsMission();
		if(isMission == true)
		{
			// 미션
			MonoSingleton<NetworkSession>.Instant.On_rq_helper_list();
		}
		else
		{
			// 일반
			MonoSingleton<NetworkSession>.Instant.On_rq_spot_join(MonoSingleton<NetworkSession>.Instant.Data.LatestPoint, 0);
		}
	}



	//--------------------------------------------------------------------
	// Network Event
	//--------------------------------------------------------------------

	private void HandleSessionEventrs_helper_list_end_event(rs_helper_list_end Protocol)
	{
		// Unlocks the UI, passes the reply to the manager, then builds the helper popup under the
		// GUI anchor and registers this object as its manager so selections return here.
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

		if(manager != null)
		{
			manager.PushedHelperNetworkEvent(Protocol);
		}

		GameObject helperListPopupObject= AssetObject.CreateGameObject( "GUI/HelperListPopup.prefab" , MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
		if(helperListPopupObject)
		{
			// The popup is placed at z -25 under the anchor.
			helperListPopupObject.transform.localPosition = new Vector3(0, 0, -25.0f);


			HelperPopup = helperListPopupObject.GetComponent<GuiHelperPopup>();
			if(HelperPopup)
			{
				HelperPopup.SetManager(this);
			}
		}
	}

	private void HandleSessionEventrs_spot_join_event(rs_spot_join Protocol)
	{
		if(MonoSingleton<NetworkSession>.Instant.IsShowAd == true)
			MonoSingleton<NetworkSession>.Instant.IsShowAd = false;

		if(Protocol.helperUserSerial != 0)
		{			
			// The timer key joins the prefix and the serial, so serial 42 adjusts "HelperTimer_42"
			// with the remaining help time cast to int.
			MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer("HelperTimer_"+Protocol.helperUserSerial.ToString(), (int)Protocol.remainHelpTime);
		}

		// A negative serial stored by the advert path overrides the server's helper serial, so -3
		// gives friendSerial -3; otherwise the reply's helper serial is used.
		MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.friendSerial = (MonoSingleton<NetworkSession>.Instant.Data.GMPlayerSerial < 0) ? MonoSingleton<NetworkSession>.Instant.Data.GMPlayerSerial : Protocol.helperUserSerial;
		// Reset to 0 so a later join does not reuse the advert serial.
		MonoSingleton<NetworkSession>.Instant.Data.GMPlayerSerial = 0;

		// 인트로를 한되고 강제로 지정(리플레이는 인트로가 없다)
		MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType = CinemaData.StateTypes.Intro;

		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		BattleJoinChangeScene(BattleSword.Scene.DirectorScene);
	}

	private void HandleSessionEventrs_item_use_event(rs_item_use Protocol)
	{
	}

	private void HandleSessionEventrs_purchase_item(rs_purchase_item Protocol)
	{
		// Only these two shop indices are handled; any other purchase reply is ignored here.
		if(Protocol.shopIndex == 10005 || 
		   Protocol.shopIndex == 10004)
		{
			// While the stored purchase packet still verifies, the same request is resent and its
			// resend count is lowered. Otherwise the blind and spinner are cleared, a sound plays,
			// the packet is reset and a message dialog is shown.
			if(GlobalUtility.PurchasePacket.IsVerify() == true)
			{
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
				MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
				
				MonoSingleton<NetworkSession>.Instant.On_rq_purchase_item(
					GlobalUtility.PurchasePacket.index, 
					GlobalUtility.PurchasePacket.paymentOrder,
					GlobalUtility.PurchasePacket.choiceGacha,
					GlobalUtility.PurchasePacket.saleIndex,
					GlobalUtility.PurchasePacket.cost);
				GlobalUtility.PurchasePacket.DownReSendCount();
			}
			else
			{
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
				MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
				
				MonoSingleton<JukeBox>.Instant.Play("UI_18", false);
				GlobalUtility.PurchasePacket.Reset();
				MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(this.gameObject, string.Empty , Localization.instance.Get("10271") , Localization.instance.Get("50044") , MESSAGE_TYPE.TYPE_NO_BUTTON);
			}
		}
	}

	private void BattleJoinChangeScene(BattleSword.Scene scene)
	{
		// Scene changes go only through the manager and are dropped when none is registered.
		if(manager != null)
		{
			manager.BattleJoinChangeScene(scene);
		}
	}
}
