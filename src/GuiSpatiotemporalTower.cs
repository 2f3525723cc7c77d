/*
 * Drives a tower floor selection screen. Start reads the floor count and the account's current
 * floor, then builds one grid row per floor plus a top piece and a bottom piece. It then scrolls
 * to the current floor and fills in the detail popup and the entry count display. Rows are named
 * Middle_i with child index i, where row 0 is the highest floor, so most methods convert between
 * the row index, the zero-based floor table index (maxTowerFloor - 1 - i) and the floor's Index.
 * After a mouse release, Update keeps checking which row the grid has centered until one matches,
 * then refocuses the rows and reloads the popup for that floor. Friend rows request a player
 * profile, and the network reply opens a popup; a global "Tower" timer drives the recharge
 * countdown.
 */
using UnityEngine;

public class GuiSpatiotemporalTower : MonoBehaviour
{
    private GameObject skyPlane;
    private GameObject detailInfoPopup;
    private GameObject playInfo;
    private GameObject towerView;
    private GameObject towerGrid;
    private GameObject arrow;

    private GameObject friendView;
    private GameObject friendGrid;

    private GameObject loopFloorObj;

    /// <summary>
    /// Accumulated horizontal UV offset of the sky texture. It grows by streamSpeed per second, so
    /// at 0.1 the texture scrolls one full width every 10 seconds.
    /// </summary>
    private float skytimer = 0.0f;
    /// <summary>
    /// Reused every frame to set the sky UV rect; only x changes, and width and height stay at 1.
    /// </summary>
    private Rect tempRect = new Rect(0, 0, 1.0f, 1.0f);
    private float streamSpeed = 0.1f;

    private int maxTowerFloor = 0;
    /// <summary>
    /// Floor number the account is currently on. Floors above it are shown locked, and the gold
    /// room entry always sends this floor.
    /// </summary>
    private int currentProceedFloor = 1;
    private int currentEnterFloorCount = 0;
    /// <summary>
    /// Floor number of the centered row, taken from the floor table's Index. Base floor entry
    /// requires it to equal currentProceedFloor.
    /// </summary>
    private int userSelectEnterFloor = 0;
		 
    private float checkFloorOffset = 3.0f;

    /// <summary>
    /// Set on mouse release and cleared only when a centered row is matched, so the scan repeats
    /// every frame until the grid settles on a row.
    /// </summary>
    private bool isCheck = false;

    /// <summary>
    /// Stays false until Start finishes, which tells OnEnable to play the loading rotation that
    /// setCurrentPlayInfo later stops.
    /// </summary>
    private bool isStarted = false;

    /// <summary>
    /// Entry cap used for the n/5 count label and for deciding when the recharge timer is switched
    /// off.
    /// </summary>
    private int maxEnterFloorCount = 5;

    /// <summary>
    /// Centering component on the tower grid. Its centeredObject tells FindCurrentUserSelectFloor
    /// which row the user scrolled to.
    /// </summary>
    private UICenterOnChild centerChild;

    public void Awake()
    {
        // References are cached by child name, so the prefab must contain these exact children
        // before any other method runs.
        skyPlane = gameObject.transform.FindChild("BG").gameObject;
        detailInfoPopup = gameObject.transform.FindChild("InfoPopup").gameObject;
        playInfo = gameObject.transform.FindChild("PlayInfo").gameObject;
        towerView = gameObject.transform.FindChild("TowerView").gameObject;
        towerGrid = towerView.transform.FindChild("Grid").gameObject;
        arrow = detailInfoPopup.transform.FindChild("InfoPopupOffest").transform.FindChild("TowerInfoPopupArrow ( Sprite )").gameObject;

        loopFloorObj = gameObject.transform.FindChild("BtnGoldRoom").gameObject;

        centerChild = towerGrid.GetComponent<UICenterOnChild>();

        // Profile replies are subscribed here and unsubscribed in OnDestroy, so a destroyed screen
        // no longer receives them.
        if (MonoSingleton<NetworkSession>.Verify() && MonoSingleton<NetworkSession>.Instant.Event != null)
        {
            MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_userinfo_event += On_Rs_PVP_UserInfo;
        }
    }

	 public void Start ()
     {
		 // The table's floor count fixes the number of rows and the row-to-table index mapping
		 // used everywhere after this.
		 maxTowerFloor = FloorInfoManager.Instance.floorInfos.Count;

         // A stored floor past the last one comes back one lower: with 10 floors, a stored 11
         // becomes 10. Stored values up to 10 are used as they are.
         if(MonoSingleton<NetworkSession>.Instant.Data.Account.CurrentTowerEnterFloor > maxTowerFloor)
         {
             currentProceedFloor = MonoSingleton<NetworkSession>.Instant.Data.Account.CurrentTowerEnterFloor - 1;
             userSelectEnterFloor = currentProceedFloor;
         }
         else
         {
             currentProceedFloor = MonoSingleton<NetworkSession>.Instant.Data.Account.CurrentTowerEnterFloor;
             userSelectEnterFloor = currentProceedFloor;
         }
         
		 // Rows must exist before moveUserCurrentTowerFloor, which picks a grid child by index.
		 setTowerPrefabs();
		 moveUserCurrentTowerFloor(currentProceedFloor);

         // Runs last; it stops the loading rotation started in OnEnable, and isStarted then marks
         // setup as done.
         setCurrentPlayInfo();
         isStarted = true;
	 }

	 // Update is called once per frame
	 public void Update () 
     {
         backgroundStream();

         // A release ends a drag, but the grid may still be sliding toward a row, hence the
         // repeated check below.
         if(Input.GetMouseButtonUp(0))
         {
             isCheck = true;
         }

         if(isCheck)
         {
             FindCurrentUserSelectFloor();
         }
	 }

     public void OnDestroy()
     {
         if (MonoSingleton<NetworkSession>.Verify() && MonoSingleton<NetworkSession>.Instant.Event != null)
         {
             MonoSingleton<NetworkSession>.Instant.Event.rs_pvp_userinfo_event -= On_Rs_PVP_UserInfo;
         }
     }

     public void OnEnable()
     {
         if (!isStarted)
         {
             // Only on the first enable, before Start has built the rows; setCurrentPlayInfo stops
             // this rotation.
             MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(this);
         }

         // Runs on every enable, putting the gold room button back to its idle, clickable state.
         setLoopBtnSprite();
     }

     public void OnClickFriendBtn(GameObject friendObj)
     {
         // Blocks input until On_Rs_PVP_UserInfo unlocks it when the reply arrives.
         MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

         string[] seps = { "Friend" };
         // Friend rows are named Friend plus the character serial, so Friend12345 splits into an
         // empty part and 12345, which becomes the requested id.
         string[] value = friendObj.gameObject.name.Split(seps, System.StringSplitOptions.None);

         MonoSingleton<NetworkSession>.Instant.On_rq_pvp_userinfo(long.Parse(value[1]));
     }

     public void SetFriendData()
     {
         // maxTowerFloor is 0 until Start runs, so an earlier call does nothing. Each row index is
         // passed to setFriendDataInfo.
         for(int count = 0; count < maxTowerFloor; ++count)
         {
             setFriendDataInfo(count);
         }
     }

     public void UpdatePlayInfo(long currentRemainTime)
     {
         // Takes the remaining time in seconds and shows it on the countdown label.
         UpdateTowerEnterTimer(currentRemainTime);
     }

     void sendTowerEnterPacket(int floorIdx, bool isLoopFloor)
     {
         // At least one remaining entry is required. Otherwise a one-button notice popup opens,
         // and OnClickedPopupButton destroys it when the button is clicked.
         if (MonoSingleton<NetworkSession>.Instant.Data.Account.CurrentTowerEnterCount >= 1)
         {
             MonoSingleton<JukeBox>.Instant.Play("UI_07");

             MonoSingleton<NetworkSession>.Instant.On_rq_tower_join( floorIdx, isLoopFloor );
         }
         else
         {
             GameObject Popup = AssetObject.CreateGameObject("GUI/Popup/NoticePopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true);
             GuiNoticePopup noticePopup = Popup.GetComponent<GuiNoticePopup>();
             noticePopup.eventButtonClick += OnClickedPopupButton;

             noticePopup.CallNoticePopup(Localization.instance.Get("10438"), Localization.instance.Get("10439"), GuiNoticePopup.BtnCount.One, Localization.instance.Get("10049"), null);
         }
     }

     #region Network Event

     void On_Rs_PVP_UserInfo(rs_pvp_userinfo Protocol)
     {
         // Releases the input lock taken in OnClickFriendBtn before opening the profile popup.
         MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

         ShowInfoPopup(Protocol);
     }

     #endregion

     #region Button Event

     void OnClickedPopupButton(string title, GameObject target)
     {
         // The clicked button sits inside the popup, so its nearest GuiNoticePopup parent is the
         // popup to remove.
         Destroy(NGUITools.FindInParents<GuiNoticePopup>(target).gameObject);
     }

     void OnClickLoopFloorEnter()
     {
         // Always enters the account's current floor, whichever row is centered.
         sendTowerEnterPacket( currentProceedFloor, true );
     }

     void OnClickBaseFloorEnter()
     {
         // Entry is allowed only when the centered floor is the current one and the table entry at
         // userSelectEnterFloor - 1 carries that same floor number; otherwise the click does
         // nothing.
         if (currentProceedFloor == userSelectEnterFloor)
         {
             FloorInfo info = FloorInfoManager.Instance.FindFloor(userSelectEnterFloor - 1);
             if(info.Index == userSelectEnterFloor)
             {
                 sendTowerEnterPacket(currentProceedFloor, false);
             }
         }
     }
     
     #endregion

     #region Set Tower Position Scene

     void setTowerPrefabs()
     {
         if(null == towerGrid)
         {
             return;
         }

         if(null == towerView)
         {
             return;
         }

         // Middle rows go into the grid first. The top and bottom pieces are parented to the view
         // itself, and the bottom's position depends on the grid's cell height.
         setMiddleTower();
         setTopTower();
         setBottomTower();

         // Makes the NGUI grid lay out the new rows on its next update.
         towerGrid.GetComponent<UIGrid>().repositionNow = true;
     }

     void setTopTower()
     {
         GameObject template = towerView.transform.FindChild("towerContent").transform.FindChild("TowerTop").gameObject;
         if(null == template)
         {
             return;
         }

         GameObject topTower = AssetObject.CreateGameObject(template);

         topTower.transform.parent = towerView.transform;
         topTower.transform.localScale = Vector3.one;
         // Placed at a fixed offset above row 0, the highest floor.
         topTower.transform.localPosition = new Vector3(-22.0f, 310.0f, 0);
     }

     void setMiddleTower()
     {
         GameObject template = towerView.transform.FindChild("towerContent").transform.FindChild("TowerMiddle").gameObject;
         if(null == template)
         {
             return;
         }

         GameObject floorTower = null;

         // Counting down from maxTowerFloor - 1 makes the name suffix equal the child index. With
         // 10 floors, count 9 creates Middle_0 as child 0 and count 0 creates Middle_9 as child 9.
         // Row i stands for floor maxTowerFloor - i.
         for (int count = ( maxTowerFloor - 1 ); count >= 0; --count)
         {
             floorTower = AssetObject.CreateGameObject(template);
             floorTower.name = "Middle_" + Mathf.Abs(count - (maxTowerFloor -1));

             floorTower.transform.parent = towerGrid.transform;
             floorTower.transform.localScale = Vector3.one;
             floorTower.transform.localPosition = Vector3.zero;

             // Every row starts unfocused; moveUserCurrentTowerFloor focuses the current floor
             // afterwards.
             setFocus(floorTower, false, Mathf.Abs(count - (maxTowerFloor -1 )));
             setLock(floorTower, Mathf.Abs(count - (maxTowerFloor - 1)));
         }
     }

     void setBottomTower()
     {
         GameObject template = towerView.transform.FindChild("towerContent").transform.FindChild("TowerBottom").gameObject;
         if(null == template)
         {
             return;
         }
         
         GameObject bottomTower = AssetObject.CreateGameObject(template);

         bottomTower.transform.parent = towerView.transform;
         bottomTower.transform.localScale = Vector3.one;
         
         // The bottom piece sits below the last row. With 10 floors and a cell height of 200,
         // addPosY is 200 * 9 + 165 = 1965, placing it at y = -1965 and giving a drag limit value
         // of 1818 when the limit component exists.
         float addPosY = towerGrid.GetComponent<UIGrid>().cellHeight * (maxTowerFloor - 1) + 165;

         bottomTower.transform.localPosition = new Vector3(0, -addPosY, 0);

         UIDraggablePanelLimit limitScroll = towerView.GetComponent<UIDraggablePanelLimit>();
         if(null != limitScroll)
         {
             limitScroll.topLimit = true;
             limitScroll.topCheckValue = 1000;
             limitScroll.topCheckValue = addPosY - 147;
             limitScroll.strength = 1000;
         }
     }

     #endregion

     #region Set Info

     void moveUserCurrentTowerFloor(int currentFloorIdx)
     {
         // Row index of the floor: with 10 floors and floor 3, moveIdx is 7, which is the row
         // named Middle_7. The view moves up by 7 cell heights while the clip range moves down by
         // the same amount, so the visible window lands on that row.
         int moveIdx = Mathf.Abs(currentFloorIdx - maxTowerFloor);
         // arrayIdx is passed on as the table index for the detail popup.
         int arrayIdx = FloorInfoManager.Instance.FindFloorKeyIndex(currentFloorIdx);

         float moveValue = (towerGrid.GetComponent<UIGrid>().cellHeight * moveIdx);

         UIPanel uiPanel = towerView.GetComponent<UIPanel>();
         uiPanel.clipRange = new Vector4(-135, -moveValue, 1000, 720);
         towerView.transform.localPosition = new Vector3(0, moveValue, 0);
         setFloorDetailInfo(arrayIdx);
         setFocus( towerGrid.transform.GetChild( moveIdx ).gameObject, true, moveIdx);
     }

     void setFocus(GameObject floor, bool bFlag, int idx)
     {
         GameObject focus = floor.transform.FindChild("TowerFocus").gameObject;
         if(null != focus)
         {
             focus.SetActive(bFlag);
         }

         // Also rewrites the floor label, which is drawn in yellow when focused.
         setFloorIndex(floor, idx, bFlag);
     }

     void setLock(GameObject floor, int idx)
     {
         GameObject lockObj = floor.transform.FindChild("TowerLock").gameObject;
         if(null != lockObj)
         {
             // Row idx stands for floor maxTowerFloor - idx, and rows above the current floor get
             // the lock overlay. With 10 floors and current floor 3, rows 0 to 6 (floors 10 to 4)
             // are locked.
             if(currentProceedFloor < Mathf.Abs(idx - maxTowerFloor))
             {
                 lockObj.SetActive(true);
             }
             else
             {
                 lockObj.SetActive(false);
             }
         }
     }

     void setFloorIndex(GameObject floor, int idx, bool bFlag)
     {
         UILabel floorLabel = floor.transform.FindChild("txt_Floor").GetComponent<UILabel>();
         if(null != floorLabel)
         {
             // Converts the row index back to a table index (maxTowerFloor - 1 - idx) and shows
             // that entry's floor number in the localized label.
             int index = FloorInfoManager.Instance.FindFloor( Mathf.Abs(idx - (maxTowerFloor - 1)) ).Index;
             if(bFlag)
             {
                 floorLabel.text = string.Format("[ffcc00]" + Localization.instance.Get("10432") + "[-]", index);
             }
             else
             {
                floorLabel.text = string.Format( Localization.instance.Get("10432"), index);
             }
         }
     }

     void setCurrentSelectFloor(GameObject floorObj, int floorIdx)
     {
         // floorIdx is a table index here. The row index given to setFocus is its mirror,
         // maxTowerFloor - 1 - floorIdx.
         setFloorDetailInfo(floorIdx);

         setFocus(floorObj, true, Mathf.Abs(floorIdx - (maxTowerFloor - 1)));

         userSelectEnterFloor = FloorInfoManager.Instance.FindFloor(floorIdx).Index;

         // Clearing the flag stops the per-frame scan in Update until the next mouse release.
         isCheck = false;
     }

     void FindCurrentUserSelectFloor()
     {
         // Does nothing while no row is centered, and isCheck stays set, so the next frame tries
         // again.
         if(null != centerChild.centeredObject)
         {
             string[] seps = { "Middle_" };
             string[] value = centerChild.centeredObject.name.Split(seps, System.StringSplitOptions.None);
             int idx = int.Parse(value[1]);

             // 역순이기 때문에.
             for(int count = (maxTowerFloor - 1); count >= 0; --count)
             {
                 GameObject floorObj = towerGrid.transform.GetChild(count).gameObject;
                 // Rows are matched by name against the centered object. The matching row is
                 // selected, and every other row is relocked and unfocused using its own row
                 // index.
                 if(floorObj.gameObject.name.Equals(centerChild.centeredObject.name))
                 {
                     int arrayIdx = Mathf.Abs(count - (maxTowerFloor - 1));

                     setCurrentSelectFloor(floorObj, arrayIdx);
                 }
                 else
                 {
                     setLock(floorObj, count);
                     setFocus(floorObj, false, count);
                 }
             }
         }
     }

     void setFloorDetailInfo(int selectTowerIndex)
     {
         // Turns a table index into a floor number. The popup setters below take that floor number
         // and look the entry up again with idx - 1.
         int index = FloorInfoManager.Instance.FindFloor(selectTowerIndex).Index;

         setDetailInfoPopup( index );
     }

     void setDetailInfoPopup(int floorIdx)
     {
         setTowerDetailTitle( floorIdx );
         setTowerEnterDungeonSetEnabled( floorIdx );
         setTowerDetailEnterBtn( floorIdx );
         setTowerDetailRewardInfo( floorIdx );
         setTowerDetailMonsterName( floorIdx );
     }

     void setTowerDetailTitle(int idx)
     {
         GameObject floorDetailNameObj = detailInfoPopup.transform.FindChild("InfoPopupOffest").transform.FindChild("txt_Title").gameObject;
         if (null != floorDetailNameObj)
         {
             UILabel title = floorDetailNameObj.GetComponent<UILabel>();
             // The title is the localized name of the floor's base spot; if the spot is not found,
             // the label keeps its previous text.
             FloorInfo floorInfo = FloorInfoManager.Instance.FindFloor( idx -1 );

             BS_SPOT_INFO floor = MonoSingleton<Document>.Instant.Table.FindData<BS_SPOT_INFO>( floorInfo.SpotIdx_base );

             if (floor == null )
             {
                 return;
             }

             System.String text = Localization.instance.Get( floor.spotNameLoc.ToString() );
             title.text = text;
         }
     }

     void setTowerDetailEnterBtn(int idx)
     {
         GameObject btn = detailInfoPopup.transform.FindChild("InfoPopupOffest").transform.FindChild("ibtn_GameStart").gameObject;
         if(null != btn)
         {
             UILabel label = btn.transform.FindChild("Label_FloorEntrance").GetComponent<UILabel>();
             // The localized enter label gets the floor number as its format argument.
             label.text = string.Format( Localization.instance.Get( "10437" ), idx );
         }
     }

     void hideReward(int index)
     {
         // UI slot names are 1-based, so callers pass the slot index + 1.
         string uiName = string.Format("ShopIcon_Texture{0}", index);
         GameObject rewardObj = detailInfoPopup.transform.FindChild("InfoPopupOffest").transform.FindChild( uiName ).gameObject;
         if(rewardObj)
         {
             rewardObj.SetActive(false);
         }

         uiName = string.Format("txt_RewardInfo{0}", index);
         rewardObj = detailInfoPopup.transform.FindChild("InfoPopupOffest").transform.FindChild( uiName ).gameObject;
         if(rewardObj)
         {
             rewardObj.SetActive(false);
         }
     }

     void setTowerDetailRewardInfo(int idx)
     {
         FloorInfo floorInfo = FloorInfoManager.Instance.FindFloor(idx - 1);

         string[] rewardNames = new string[ BS_DATA.MAX_TOWERSET_BASE_POST_COUNT ];
         string rewardTotalName = string.Empty;
         
         // Each base reward slot shows the attached item's icon and amount. A slot whose post
         // entry is not found is hidden, and one whose item is not found is left as it was.
         for (int index = 0; index < BS_DATA.MAX_TOWERSET_BASE_POST_COUNT; ++index )
         {
             BS_POST_INFO baseRewardPostPackageInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(floorInfo.RewardItem_normalFloor[index].Index); 
             if (null == baseRewardPostPackageInfo)
             {
                 hideReward(index + 1);
                 continue;
             }
             BS_ITEM_INFO rewardBaseItemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>( baseRewardPostPackageInfo.attachmentItemIndex );
             string name = string.Empty;

             if (null != rewardBaseItemInfo )
             {
                rewardNames[index] = Localization.instance.Get( rewardBaseItemInfo.itemNameLoc.ToString() );

                setRewardItemTexture(rewardBaseItemInfo, index, floorInfo.RewardItem_normalFloor[index].Amount);
             }
         }

         // The bonus button is disabled for floor 1 and below, and enabled again when a higher
         // floor is selected.
         GameObject endlessBtn = detailInfoPopup.transform.FindChild("InfoPopupOffest").transform.FindChild("ibtn_GameStart2").gameObject;
         if (endlessBtn)
         {
             UIImageButton imgBtn = endlessBtn.GetComponent<UIImageButton>();
             imgBtn.isEnabled = idx > 1;
         }

         // Loop rewards are shown only for gold, diamond or ruby items, and all of them go to slot
         // index 10 (UI suffix 11). If several match, the last one processed stays shown.
         for (int index = 0; index < BS_DATA.MAX_TOWERSET_LOOP_POST_COUNT; ++index )
         {
             BS_POST_INFO loopRewardPostPackageInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(floorInfo.RewardItem_loopFloor[index].Index); 
             if (null == loopRewardPostPackageInfo)
             {
                 continue;
             }
             BS_ITEM_INFO rewardLoopItemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>( loopRewardPostPackageInfo.attachmentItemIndex );

             if(null != rewardLoopItemInfo)
             {
                if(rewardLoopItemInfo.CheckAttribute( BS_ITEM_INFO.AttributeValues.GoldItem ) ||
                    rewardLoopItemInfo.CheckAttribute( BS_ITEM_INFO.AttributeValues.DiamondItem ) ||
                    rewardLoopItemInfo.CheckAttribute( BS_ITEM_INFO.AttributeValues.RubyItem ))
                {
                    setRewardItemTexture(rewardLoopItemInfo, 10, floorInfo.RewardItem_loopFloor[index].Amount);
                }
             }
         }
     }

     void setRewardItemTexture(BS_ITEM_INFO rewardBaseItemInfo, int index, int amount)
     {
         if(null == rewardBaseItemInfo)
         {
             return;
         }

          // Needs the item's resource entry; without it, the slot is left as it was.
          BS_RES_ITEM rewardResItemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_RES_ITEM>(rewardBaseItemInfo.resItemIndex);
         if (null == rewardResItemInfo)
         {
             return;
         }

         // index is 0-based and the UI names add one, so index 0 fills ShopIcon_Texture1 and
         // txt_RewardInfo1.
         string uiName = string.Format("ShopIcon_Texture{0}", index + 1);
         GameObject rewardTextureObj = detailInfoPopup.transform.FindChild("InfoPopupOffest").transform.FindChild( uiName ).gameObject;
         UITexture textureObj = rewardTextureObj.GetComponent<UITexture>();

         Texture2D icon = null;

         string path = string.Empty;

         // For each of the three job types, the icon variant follows the account's KnightEquipSex.
         // Other job types set no path.
         switch(AvatarData.GetJobType(rewardBaseItemInfo.charClassType))
         {
             case AvatarData.JobType.Knight:
                 if (MonoSingleton<NetworkSession>.Instant.Data.Account.KnightEquipSex == AvatarData.SexType.Man)
                 {
                     path = rewardResItemInfo.CombinePath(rewardResItemInfo.iconManPath, rewardResItemInfo.iconMan, BS_DATA.FileTypes.Image);
                 }
                 else
                 {
                     path = rewardResItemInfo.CombinePath(rewardResItemInfo.iconWomanPath, rewardResItemInfo.iconWoman, BS_DATA.FileTypes.Image);
                 }
                 break;

             case AvatarData.JobType.Assassin:
                if (MonoSingleton<NetworkSession>.Instant.Data.Account.KnightEquipSex == AvatarData.SexType.Man)
                {
                    path = rewardResItemInfo.CombinePath(rewardResItemInfo.iconManPath, rewardResItemInfo.iconMan, BS_DATA.FileTypes.Image);
                }
                else
                {
                    path = rewardResItemInfo.CombinePath(rewardResItemInfo.iconWomanPath, rewardResItemInfo.iconWoman, BS_DATA.FileTypes.Image);
                }
                break;

             case AvatarData.JobType.Wizard:
                if (MonoSingleton<NetworkSession>.Instant.Data.Account.KnightEquipSex == AvatarData.SexType.Man)
                {
                    path = rewardResItemInfo.CombinePath(rewardResItemInfo.iconManPath, rewardResItemInfo.iconMan, BS_DATA.FileTypes.Image);
                }
                else
                {
                    path = rewardResItemInfo.CombinePath(rewardResItemInfo.iconWomanPath, rewardResItemInfo.iconWoman, BS_DATA.FileTypes.Image);
                    
                }
                break;
         }

         rewardTextureObj.SetActive(true);

         icon = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;
         // A failed load falls back to a common icon.
         if (icon == null)
         {
             icon = ScriptSingleton<AssetFiles>.Instant.LoadAsset("ICON/COMMON/AndroLogo.png") as Texture2D;
         }

         textureObj.mainTexture = icon;

         uiName = string.Format("txt_RewardInfo{0}", index + 1);
         GameObject countObj = detailInfoPopup.transform.FindChild("InfoPopupOffest").transform.FindChild(uiName).gameObject; 
         if (countObj)
         {
             // An amount of 5 shows as x5.
             countObj.GetComponent<UILabel>().text = string.Format("x{0}", amount);
             countObj.SetActive(true);
         }
     }

     void setTowerEnterDungeonSetEnabled(int idx)
     {
         GameObject btn = detailInfoPopup.transform.FindChild("InfoPopupOffest").transform.FindChild("ibtn_GameStart").gameObject;
         if(null == btn)
         {
             return;
         }

         GameObject btnState = btn.transform.FindChild("ibtn_GameStart ( Button States )").gameObject;
         BoxCollider btnCollider = btn.GetComponent<BoxCollider>();
         UISprite uiSprite = btnState.GetComponent<UISprite>();

         string airPathName = string.Empty;

        if(null != btnState)
        {
            // The enter button is clickable only for the account's current floor. Other floors get
            // the hover sprite and a disabled collider.
            if( MonoSingleton<NetworkSession>.Instant.Data.Account.CurrentTowerEnterFloor == idx)
            {
                uiSprite.spriteName = "ibtn_ButtonCancelidle";
                btnCollider.enabled = true;
            }
            else
            {
                uiSprite.spriteName = "ibtn_ButtonCancel_hover";
                btnCollider.enabled = false;
            }
        }
     }

     void setTowerDetailMonsterName(int idx)
     {
         GameObject floorMobObj = detailInfoPopup.transform.FindChild("InfoPopupOffest").transform.FindChild("txt_Subject").gameObject;
         if(null != floorMobObj)
         {
             FloorInfo floorInfo = FloorInfoManager.Instance.FindFloor( idx-1 );
             BS_SPOT_INFO floor = MonoSingleton<Document>.Instant.Table.FindData<BS_SPOT_INFO>(floorInfo.SpotIdx_base);

             if(null == floor)
             {
                 return;
             }
             
             // The subtitle names the spot's batchClearMob. A missing spot or mob leaves the old
             // text.
             BS_MOB_INFO mob = MonoSingleton<Document>.Instant.Table.FindData<BS_MOB_INFO>(floor.batchClearMob);

             if (mob == null)
             {
                 return;
             }

             UILabel title = floorMobObj.GetComponent<UILabel>();
             title.text = Localization.instance.Get(mob.mobNameLoc.ToString());
         }
     }

     void setLoopBtnSprite()
     {
         GameObject loopFloor  = loopFloorObj.transform.FindChild("BtnGoldRoomOffset").transform.FindChild("ibtn_GoldRoom").gameObject;
         if(null == loopFloor)
         {
             return;
         }

         UISprite sprite = loopFloor.transform.FindChild("ibtn_GoldRoom ( Button States )").GetComponent<UISprite>();
         // The collider and idle sprite are reset only when the button state sprite is found.
         if(sprite)
         {
             loopFloor.GetComponent<BoxCollider>().enabled = true;
             sprite.spriteName = "Btn_GoldRoom_idle";
         }
     }

     void setCurrentPlayInfo()
     {
         if (MonoSingleton<UIGlobalTimer>.Verify())
         {
             UIGlobalTimer.TimerStruct timer = MonoSingleton<UIGlobalTimer>.Instant.GetTimerStruct("Tower");
             // When a Tower timer exists, its current value is shown at once. This object is then
             // registered under the method name setCurrentPlayInfoTimer, which must match the
             // public method below.
             if (timer != null)
             {
                 setCurrentPlayInfoTimer(MonoSingleton<UIGlobalTimer>.Instant.GetCurrentTimer("Tower"));
                 MonoSingleton<UIGlobalTimer>.Instant.AddObject("Tower", this.gameObject, "setCurrentPlayInfoTimer");
             }
         }

         // Ends the loading rotation played from OnEnable, whether or not a timer was found.
         MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Stop(this);
     }

     public void setCurrentPlayInfoTimer(System.TimeSpan time)
     {
         // Without a session, the entry count is treated as 0.
         int currentTryCount = 0;

         if (MonoSingleton<NetworkSession>.Verify() && MonoSingleton<NetworkSession>.Instant.Data != null)
         {
             currentTryCount =  MonoSingleton<NetworkSession>.Instant.Data.Account.CurrentTowerEnterCount;
         }

         // Below the cap with time left, the countdown is shown. At or above the cap, the timer is
         // stopped and the label cleared. Below the cap with no time left, the label is not
         // touched here.
         if(currentTryCount < maxEnterFloorCount && time.TotalSeconds > 0)
         {
             UpdateTowerEnterTimer((long)time.TotalSeconds);
         }
         else if( currentTryCount >= maxEnterFloorCount )
         {
             MonoSingleton<UIGlobalTimer>.Instant.DisableTimer("Tower");

             UILabel timer = playInfo.transform.FindChild("PlayInfoOffest").transform.FindChild("txt_Charging time").GetComponent<UILabel>();
             timer.text = System.String.Empty;
         }

         // The count label is refreshed in every case.
         setUserTowerTryCount(currentTryCount);
     }

     void UpdateTowerEnterTimer(long currentRemainTime)
     {
         UILabel timer = playInfo.transform.FindChild("PlayInfoOffest").transform.FindChild("txt_Charging time").GetComponent<UILabel>();

         // Seconds become mm:ss, so 125 gives 02:05. Minutes are not wrapped, so 3725 gives 62:05;
         // zero or less shows a dash.
         if(currentRemainTime > 0)
         {
             timer.text = string.Format("{0:00}:{1:00}", (int)currentRemainTime / 60, (int)currentRemainTime % 60);
         }
         else
         {
             timer.text = "-";
         }
     }

     void setUserTowerTryCount(int count)
     {
         GameObject playeInfoObj = playInfo.transform.FindChild("PlayInfoOffest").gameObject;
         if(null != playeInfoObj)
         {
             UILabel countTxt = playeInfoObj.transform.FindChild("txt_ChallengeNumber").GetComponent<UILabel>();
             // With 3 entries this reads 3/5.
             countTxt.text = string.Format("{0}/{1}", count, maxEnterFloorCount);
         }
     }

     #endregion

     #region set Friend Data

     void setFriendDataInfo(int idx)
     {
         // idx is the row index, and maxTowerFloor - idx - 1 gives the table index; with 10
         // floors, row 0 reads table entry 9.
         int arrayIdx = Mathf.Abs(idx - maxTowerFloor) - 1;
         FloorInfo floorInfo = FloorInfoManager.Instance.FindFloor(arrayIdx);
         if(null == floorInfo)
         {
             return;
         }

         GameObject userList = towerGrid.transform.FindChild(string.Format("Middle_{0}", idx)).transform.FindChild("UserList").gameObject;
         if(null != userList)
         {
             // friendView and friendGrid are overwritten for each floor and end up pointing at the
             // last floor processed.
             friendView = userList.transform.FindChild("FriendView").gameObject;
             if(null != friendView)
             {
                 friendGrid = friendView.transform.FindChild("Grid").gameObject;
                 friendGrid.transform.localPosition = new Vector3(-65, 50, 0);
             }
         }

         // A floor with no friends hides its user list, and the loop below then adds no rows.
         if(floorInfo.FriendList.Count <= 0)
         {
             userList.SetActive(false);
         }

         GameObject infoSetTemplate = null;
         if (null != userList)
         {
             infoSetTemplate = userList.transform.FindChild("UserInfoSet").gameObject;  
         }

         // Each friend gets a copy of the UserInfoSet template named Friend plus the character
         // serial, which OnClickFriendBtn parses back into the id.
         foreach (FriendData data in floorInfo.FriendList.Values)
         {
             GameObject friendUIObj = AssetObject.CreateGameObject(infoSetTemplate);
             friendUIObj.name = "Friend" + data.CharacterSerial;
             friendUIObj.transform.parent = friendGrid.transform;
             friendUIObj.transform.localScale = Vector3.one;
             friendUIObj.transform.localPosition = Vector3.zero;

             setFriendDetailData(friendUIObj, data);
             friendUIObj.SetActive(true);
         }

         friendGrid.GetComponent<UIGrid>().repositionNow = true;
     }

     void setFriendDetailData(GameObject friendObj, FriendData friend)
     {
         GameObject nickName = friendObj.transform.FindChild("txt_UserName").gameObject;
         GameObject level = friendObj.transform.FindChild("txt_UserLevel").gameObject;
         GameObject jobIcon = friendObj.transform.FindChild("JobIcon( Sprite )").gameObject;

         UILabel name = nickName.GetComponent<UILabel>();
         if(null != name)
         {
             name.text = friend.NickName;
         }

         UILabel detailLevel = level.GetComponent<UILabel>();
         if(null != detailLevel)
         {
             detailLevel.text = string.Format("Lv.{0}", friend.CharacterLevel);
         }

         UISprite uiSprite = jobIcon.GetComponent<UISprite>();
         string spriteName = string.Empty;
         if(null != uiSprite)
         {
             // Job types without a known icon get an empty sprite name.
             switch(AvatarData.GetJobType(friend.ClassType))
             {
                 case AvatarData.JobType.Knight:
                     spriteName = "Jobicon_Warrior";
                     break;

                 case AvatarData.JobType.Assassin:
                     spriteName = "Jobicon_Thief";
                     break;

                 case AvatarData.JobType.Wizard:
                     spriteName = "Jobicon_Wizard";
                     break;

                default:
                     spriteName = System.String.Empty;
                     break;
             }

             uiSprite.spriteName = spriteName;
         }
     }
     #endregion

     void ShowInfoPopup(rs_pvp_userinfo Protocol)
     {
         // The ranking profile popup is created under the GUI anchor, moved to z -305 and given
         // 100 extra depth so it draws above this screen.
         GameObject Popup = AssetObject.CreateGameObject("GUI/Ranking/RankingUserInfoPopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true);

         if(Popup != null)
         {
             Popup.transform.localPosition = new Vector3(0, 0, -305);
             Popup.AddComponent<UIAccumulatedDepth>().AdjustDepth(100);
             Popup.GetComponent<GuiRankingUserInfoPopup>().SetUserData(Protocol);
             MonoSingleton<JukeBox>.Instant.Play("UI_16");
         }
     }

     void backgroundStream()
     {
         if(null == skyPlane)
         {
             return;
         }

         skytimer += Time.deltaTime * streamSpeed;

         UITexture skyUiGroud = skyPlane.GetComponent<UITexture>();

         // Only the horizontal UV offset moves, so the sky slides sideways.
         tempRect.x = skytimer;
         skyUiGroud.uvRect = tempRect;
     }
}
