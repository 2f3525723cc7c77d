/*
 * Queues asset paths for background loading by handing them in turn to four AssetBundleAsyncLoader
 * components that live under one persistent GameObject. BeginAsyncLoad creates the loaders once,
 * fills listData with the table documents, hands those out, then asks AssetBundleCache to load the
 * font bundle. AddSchedule and AddSkillData skip listData and assign single paths directly, while
 * SetLoadActive and DisposeAssetBundle forward to every loader. CrcStart empties and pauses the
 * loaders and clears the cache and the dependency list; StartCrcAfterLoad then repeats the begin
 * sequence and resumes loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AsyncLoadSystem : MonoSingleton<AsyncLoadSystem>
{
    /// <summary>
    /// Paths waiting to be handed out; AssignmentLoader() empties it after sending each one.
    /// </summary>
    private List<string> listData = new List<string>();
    /// <summary>
    /// Next loader to receive a path; it persists across calls and is never reset, so each batch
    /// resumes where the previous one stopped.
    /// </summary>
    private int loader_index = 0;

    /// <summary>
    /// Number of loaders CreateLoader builds, and the point where loader_index wraps back to 0.
    /// </summary>
    private int loaderCount = 4;
    private List<AssetBundleAsyncLoader> asyncLoader = new List<AssetBundleAsyncLoader>();

    void Start()
    { }

    void Update()
    { }

    /// <summary>
    /// Appends 56 table documents; handed out from index 0 across four loaders, each loader gets 14
    /// and loader_index ends back at 0.
    /// </summary>
    void LoadTableData()
    {
        listData.Add("Document/AreaInfo.bytes");
        listData.Add("Document/AttendenceRewardEven.bytes");
        listData.Add("Document/AttendenceRewardOdd.bytes");
        listData.Add("Document/BatchMob.bytes");
        listData.Add("Document/CharCreate.bytes");
        listData.Add("Document/CharCreateDummy.bytes");
        listData.Add("Document/CharStat.bytes");
        listData.Add("Document/ChoiceGachaCase.bytes");
        listData.Add("Document/CineDub.bytes");
        listData.Add("Document/CineInfo.bytes");
        listData.Add("Document/DirectBuy.bytes");
        listData.Add("Document/ElementConnect.bytes");
        listData.Add("Document/ElementResistStep.bytes");

        listData.Add("Document/Formal.bytes");
        listData.Add("Document/GachaDrop.bytes");
        listData.Add("Document/HyperattackDmg.bytes");
        listData.Add("Document/HyperattackPatrtern.bytes");

        listData.Add("Document/ItemCollection.bytes");
        listData.Add("Document/ItemInfo.bytes");
        listData.Add("Document/ItemLevelup.bytes");
        listData.Add("Document/Level.bytes");
        listData.Add("Document/LoadingTooltip.bytes");
        listData.Add("Document/MobDropItem.bytes");
        listData.Add("Document/MobInfo.bytes");
        listData.Add("Document/PetCard.bytes");
        listData.Add("Document/PetCardCollection.bytes");
        listData.Add("Document/PetCardCombine.bytes");
        listData.Add("Document/PetCardPiece.bytes");
        listData.Add("Document/PetCardPieceGroup.bytes");
        listData.Add("Document/PhaseInfo.bytes");
        listData.Add("Document/PostInfo.bytes");
        listData.Add("Document/Purchase.bytes");
        listData.Add("Document/ResCharCostume.bytes");
        listData.Add("Document/ResElement.bytes");
        listData.Add("Document/ResItem.bytes");
        listData.Add("Document/ResMob.bytes");

        listData.Add("Document/ResPetcard.bytes");
        listData.Add("Document/ResPetCardPiece.bytes");
        listData.Add("Document/ResSkill.bytes");
        listData.Add("Document/ResSpot.bytes");
        listData.Add("Document/ShopItem.bytes");
        listData.Add("Document/SkillActive.bytes");
        listData.Add("Document/SkillAiInfo.bytes");
        listData.Add("Document/SkillPassive.bytes");
        listData.Add("Document/SkillTree.bytes");

        listData.Add("Document/SoulCardCombine.bytes");
        listData.Add("Document/SpotInfo.bytes");
        listData.Add("Document/Status.bytes");
        listData.Add("Document/TutorialData.bytes");
        listData.Add("Document/TutorialItem.bytes");
        listData.Add("Document/TutorialStep.bytes");

        listData.Add("Document/WorldInfo.bytes");
        listData.Add("Document/Goldpot.bytes");
        listData.Add("Document/RankBattleMsg.bytes");
        listData.Add("Document/RankBattleReward.bytes");
        listData.Add("Document/TowerSet.bytes");
    }

    /// <summary>
    /// Appends GUI prefabs, including the dashboard, chat, friend, mail and inventory windows.
    /// </summary>
    void LoadGlobalGuiData()
    {
        listData.Add("GUI/Chatting.prefab");
        listData.Add("GUI/Chatting(Mini).prefab");
        listData.Add("GUI/Dashboard_Back(UI).prefab");
        listData.Add("GUI/Popup/NavigationPopup.prefab");
        listData.Add("GUI/ShopUI(Instant).prefab");
        listData.Add("GUI/Dashboard.prefab");
        listData.Add("GUI/FriendPopup.prefab");
        listData.Add("GUI/MailPopup.prefab");

        // 인벤토리파일을 미리 로딩을 안하면 로딩이 느리다
        listData.Add("GUI/Inventory(New).prefab");
        listData.Add("GUI/InventoryEnchantWindow(New).prefab");
    }

    /// <summary>
    /// Appends the camera, lobby mesh and map, skybox and character creation UI.
    /// </summary>
    void LoadLogInData()
    {
        listData.Add("Camera/camera_AvatarCreate_Select_Lobby.prefab");
        listData.Add("WORLD/Lobby/LobbyMesh.prefab");
        listData.Add("WORLD/Lobby/LobbyMap.exr");
        listData.Add("WORLD/SKYBOX/intro_sky.prefab");
        listData.Add("GUI/CharCreate_SelectUI.prefab");
        listData.Add("GUI/Popup/NoticeNicknamePopup.prefab");
        listData.Add("GUI/EventPage.prefab");
    }

    /// <summary>
    /// Appends the lobby UI prefabs and lobby light.
    /// </summary>
    void LoadMainLobbyData()
    {
        listData.Add("GUI/EventButton.prefab");
        listData.Add("GUI/EventNoticePopup.prefab");
        listData.Add("GUI/LobbyBottomInfo.prefab");
        listData.Add("GUI/LobbyMain.prefab");
        listData.Add("GUI/LobbyBottomInfo.prefab");
        listData.Add("WORLD/Lobby/Lobby_Light.prefab");
    }

    /// <summary>
    /// Appends the inventory camera, windows, light and sub BGM, plus ten item background icons in
    /// A and B variants.
    /// </summary>
    void LoadInventoryData()
    {
        listData.Add("Camera/camera_inventory.prefab");

        listData.Add("GUI/Inventory(New).prefab");
        listData.Add("GUI/InventoryBg(New).prefab");
        listData.Add("GUI/CardInfoPopupUI.prefab");
        listData.Add("GUI/InventoryItemSellPopup.prefab");
        listData.Add("GUI/InventoryEnchantWindow(New).prefab");
        listData.Add("GUI/ItemSlotUI(New).prefab");
        listData.Add("WORLD/Lobby/Inventory_Light.prefab");

        listData.Add("Sound/BGM/BGM_Sub.ogg");
        listData.Add("ICON/COMMON/UI_ITEM_BG_A_WA_ICON.png");
        listData.Add("ICON/COMMON/UI_ITEM_BG_A_WI_ICON.png");
        listData.Add("ICON/COMMON/UI_ITEM_BG_A_EA_ICON.png");
        listData.Add("ICON/COMMON/UI_ITEM_BG_A_FI_ICON.png");
        listData.Add("ICON/COMMON/UI_ITEM_BG_A_NO_ICON.png");

        listData.Add("ICON/COMMON/UI_ITEM_BG_B_WA_ICON.png");
        listData.Add("ICON/COMMON/UI_ITEM_BG_B_WI_ICON.png");
        listData.Add("ICON/COMMON/UI_ITEM_BG_B_EA_ICON.png");
        listData.Add("ICON/COMMON/UI_ITEM_BG_B_FI_ICON.png");
        listData.Add("ICON/COMMON/UI_ITEM_BG_B_NO_ICON.png");
    }

    /// <summary>
    /// Appends shop popups, the gacha prefab, shop BGM and card icons.
    /// </summary>
    void LoadShopData()
    {
        listData.Add("GUI/Popup/NormalBuyPopup.prefab");
        listData.Add("GUI/ShopUI(New).prefab");
        listData.Add("GUI/Gacha/GachaExtract.prefab");
        listData.Add("GUI/Popup/NormalBuyPopup.prefab");
        listData.Add("Sound/BGM/BGM_Shop.ogg");

        listData.Add("ICON/PET/UI_MOB_ATUKAL_01_GA_CARD.png");
        listData.Add("ICON/ITEM/EQUIP/KNIGHT/UI_CHR_KNI_ARM_M_BODY_D04_CARD.png");
        listData.Add("ICON/ITEM/ETC/UI_GROWTHSTONE_D04_CARD.png");
        listData.Add("ICON/PET/UI_MOB_ATUKAL_01_GA_CARD.png");
        listData.Add("ICON/ITEM/EQUIP/KNIGHT/UI_CHR_KNI_ARM_M_BODY_D04_CARD.png");
        listData.Add("ICON/ITEM/ETC/UI_GROWTHSTONE_D04_CARD.png");
        listData.Add("ICON/ITEM/ETC/UI_GROWTHSTONE_B04_CARD.png");
    }

    /// <summary>
    /// Appends the card info, choice, sell and book UI prefabs.
    /// </summary>
    void LoadSoulCardData()
    {
        listData.Add("GUI/CardInfoPopupUI.prefab");
        listData.Add("GUI/CardChoicePopupUI.prefab");
        listData.Add("GUI/MonsterCardSellPopupUI.prefab");
        listData.Add("GUI/MonsterCardBookUI(New).prefab");
    }

    void LoadWorldMapGuiData()
    {
        listData.Add("GUI/WorldMapPiece.prefab");
        listData.Add("GUI/WorldMapQuickMenu.prefab");
        listData.Add("GUI/Popup/NoticePopup.prefab");
    }

    void LoadSkillTreeGuiData()
    {
        listData.Add("GUI/SkillTreeUI.prefab");
    }

    /// <summary>
    /// Appends the battle HUD, damage number and message prefabs.
    /// </summary>
    void LoadBattleGuiData()
    {
        listData.Add("GUI/Battle/BattleCritical.prefab");
        listData.Add("GUI/Battle/BattleMessage.prefab");
        listData.Add("GUI/Battle/BattleMiss.prefab");
        listData.Add("GUI/Battle/BattleNumbers.prefab");
        listData.Add("GUI/Battle/BattleSkillNoticeUI.prefab");
        listData.Add("GUI/Battle/ClearReward.prefab");
        listData.Add("GUI/Battle/EnemyHPBar.prefab");
        listData.Add("GUI/Battle/ExpBar.prefab");
        listData.Add("GUI/Battle/HUDBottom.prefab");
        listData.Add("GUI/Battle/HUDGauge.prefab");
        listData.Add("GUI/Battle/HUDMain.prefab");
        listData.Add("GUI/Battle/LevelUpUI.prefab");
        listData.Add("GUI/Battle/MonsterSkillButton.prefab");
        listData.Add("GUI/Battle/OpenNextWorld.prefab");
        listData.Add("GUI/Battle/PlayerSkillButton.prefab");
        listData.Add("GUI/Battle/WarringMessageAppear.prefab");
    }
    
    void LoadHuntingGuiData()
    {
        // Adds 9 bosses × 6 pieces = 54 icon paths; {0:D2} pads the boss number, so boss 3, piece
        // 5 gives CARDPIECE_WRBOSS_03_5.png.
        for (int bossIndex = 1; bossIndex <= 9; bossIndex++)
            for (int cardIndex = 1; cardIndex <= 6; cardIndex++)
            {
                var dataPath = string.Format("ICON/CARDPIECE/CARDPIECE_WRBOSS_{0:D2}_{1}.png", bossIndex, cardIndex);
                listData.Add(dataPath);
            }

        listData.Add("GUI/ArenaSelectModeBack.prefab");
        listData.Add("GUI/ArenaSelectModeUI.prefab");
        listData.Add("GUI/ArenaCardHuntingUI.prefab");
    }

    /// <summary>
    /// Only LoadTableData is called here, so each begin sequence queues just the table documents.
    /// </summary>
    void CreateLoadData()
    {
        LoadTableData();
    }

    void CreateLoader()
    {
        // Built only once; later calls, such as the one from StartCrcAfterLoad, reuse the existing
        // loaders.
        if (0 == asyncLoader.Count)
        {
            GameObject obj = new GameObject("(Object - AsyncLoader)");
            // The loaders are children of this object, so keeping it alive across scene loads
            // keeps them alive too.
            MonoBehaviour.DontDestroyOnLoad(obj);

            for (int i = 0; i < loaderCount; i++)
            {
                GameObject goNew = new GameObject("AssetBundleAsyncLoader");
                goNew.transform.parent = obj.transform;
                AssetBundleAsyncLoader ab = goNew.AddComponent<AssetBundleAsyncLoader>();
                // A loader joins the list only if AddComponent returned one.
                if (null != ab)
                {
                    MonoBehaviour.DontDestroyOnLoad(goNew);
                    asyncLoader.Add(ab);
                }
            }
        }
    }

    /// <summary>
    /// CreateLoader must have run first, because asyncLoader[loader_index] indexes the loader list.
    /// Starting at index 0, the first five paths go to loaders 0, 1, 2, 3, 0.
    /// </summary>
    void AssignmentLoader()
    {
        foreach (var item in listData)
        {
            asyncLoader[loader_index].Add(item);

            loader_index++;
            if (loader_index >= loaderCount)
                loader_index = 0;
        }

        // Clearing lets the next begin sequence refill the list without sending the old paths
        // again.
        listData.Clear();
    }

    /// <summary>
    /// Same step for a single path; it shares loader_index with the batch version, so both follow
    /// one rotation.
    /// </summary>
    void AssignmentLoader(string path)
    {
        asyncLoader[loader_index].Add(path);

        loader_index++;
        if (loader_index >= loaderCount)
            loader_index = 0;
    }

    /// <summary>
    /// Order matters: the loaders must exist before paths are assigned, and listData must be filled
    /// before AssignmentLoader empties it.
    /// </summary>
    public void BeginAsyncLoad()
    {
        CreateLoader();
        CreateLoadData();
        AssignmentLoader();

        ScriptSingleton<AssetBundleCache>.Instant.LoadFontAssetBundle();
    }

    /// <summary>
    /// Sends one path straight to the next loader in rotation, so CreateLoader must have run first.
    /// </summary>
    public void AddSchedule(string path)
    {
        AssignmentLoader(path);
    }

    public void AddSkillData()
    {
        // Picks the icon set from the account's job: Knight gets knight icons, and every other job
        // gets assassin icons.
        if(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Knight)
        {
            for(int i = 1; i <= 30; ++i)
            {
                // {0:D2} gives UI_SKILL_PLAYER_KNI_01_ICON.png through
                // UI_SKILL_PLAYER_KNI_30_ICON.png; the 30 paths rotate through the loaders from
                // the current loader_index.
                var dataPath = string.Format("ICON/SKILL/PLAYER/KNIGHT/UI_SKILL_PLAYER_KNI_{0:D2}_ICON.png", i);
                AssignmentLoader(dataPath);
            }
        }
        else
        {
            for (int i = 1; i <= 30; ++i)
            {
                var dataPath = string.Format("ICON/SKILL/PLAYER/ASSASSIN/UI_SKILL_PLAYER_ASS_{0:D2}_ICON.png", i);
                AssignmentLoader(dataPath);
            }
        }
    }

    public void SetLoadActive(bool active)
    {
        foreach (AssetBundleAsyncLoader ab in asyncLoader)
        {
            ab.SetLoadActive(active);
        }
    }

    /// <summary>
    /// Forwards the path to every loader, since the rotation keeps no record of which loader
    /// received it.
    /// </summary>
    public void DisposeAssetBundle(string aseetBundlePath)
    {
        foreach (AssetBundleAsyncLoader ab in asyncLoader)
        {
            ab.DisposeAssetBundle(aseetBundlePath);
        }
    }

    /// <summary>
    /// Empties every loader and pauses them all, then clears the cache's loading lock, all cached
    /// bundles and the dependency patch list.
    /// </summary>
    public void CrcStart()
    {
        foreach (AssetBundleAsyncLoader ab in asyncLoader)
        {
            ab.Clean();
        }

        SetLoadActive(false);

        ScriptSingleton<AssetBundleCache>.Instant.ClearLoadingLock();
        ScriptSingleton<AssetBundleCache>.Instant.CleanCacheAll();
        DependencyPatchList.Instance.Clear();
    }

    /// <summary>
    /// Follows BeginAsyncLoad's order but also reactivates the loaders that CrcStart paused.
    /// CreateLoader does nothing here once loaders exist, and loader_index continues from its last
    /// value.
    /// </summary>
    public void StartCrcAfterLoad()
    {
        CreateLoader();
        CreateLoadData();
        AssignmentLoader();

        SetLoadActive(true);

        ScriptSingleton<AssetBundleCache>.Instant.LoadFontAssetBundle();
    }
}
