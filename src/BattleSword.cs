/*
 * Holds the game's one-time startup and the scene list. Initialize runs its work only on the first
 * call, guarded by a lock and a flag. It may switch to simulation mode, sets up asset bundles and
 * the resource manager on mobile, configures asset paths, and registers every Scene with
 * SceneGuide. If started from an ordinary scene, it redirects to the patch or load scene and
 * returns false, which tells the caller its own scene is being replaced. Later calls return true
 * without doing anything.
 */
using System;

using UnityEngine;

public static class BattleSword
{
    /// <summary>
    /// InitializeSceneGuide registers every member of this enum, so a new scene only has to be
    /// added here to be known to SceneGuide.
    /// </summary>
    public enum Scene
    {
        // 모드
        MobileScene,                    // 모바일
        
        // 응용 프로그램                 // ApplicationScene.cs
        ApplicationStartScene,          // 시작씬 ( No Used )
        ApplicationPatchScene,          // 패치씬 ( No Used )
        ApplicationLoadScene,           // 로드씬

        // 로그인                        // LoginScene.cs
        LoginBeginScene,                // 시작씬
        LoginEditorScene,               // EditorVersion 로그인씬
        LoginMobileScene,               // MobileVersion 로그인씬
        LoginUpdateScene,               // 업데이트씬

        // 아바타                        // AvatarScene.cs
        AvatarCreateScene,              // 캐릭터 생성씬
        AvatarSelectScene,              // 캐릭터 선택씬

        // 메뉴1                         // IngameScene.cs
        ArenaSelectScene,               // 시공의 탑 레벨 선택씬
        IllustratedCardBookScene,       // 도감씬
        ItemInventoryScene,             // 아이템 인벤토리씬
        WorldMapScene,                  // 월드맵씬
        MainLobbyScene,                 // 로비씬
        NewShopScene,                   // 상점씬
        SoulCardScene,                  // 소울카드씬
        SkillTreeScene,                 // 스킬트리씬
        SpatiotemporalTowerScene,       // 시공의 탑 ( No Used )
        BattleBossScene,                // 보스 사냥씬
        BattleTowerScene,               // 시공의 탑
        BattleMissionScene,             // 미션 사냥씬
        BattleHuntingScene,             // 일반 사냥씬
        BattleRankingScene,             // 랭킹 매칭 사냥씬
        BattleRevengeScene,             // 리벤지 매칭 사냥씬
        BattleResultScene,              // 결과씬

        // 메뉴2                         // BattleScene.cs
        BattleContinueScene,            // 컨티뉴씬

        // 메뉴3                         // DevelopScene.cs
        DirectorScene,                  // 메인 상자
        DirectionScene,                 // 시네마 카메라
        TutorialScene,                  // 튜토리얼씬

        // 메뉴4                         // RestScene.cs
        UnloadRestScene,                // 리소스 해제씬
        DevelopTestMissionScene,       // 앱스킬 테스트 씬
    }

    /// <summary>
    /// Lock object shared by Initialize and InitializeEx. C# locks are re-entrant on one thread, so
    /// the nested lock in InitializeEx does not block.
    /// </summary>
    static private readonly object key = new object();

    /// <summary>
    /// Cleared by InitializeEx, after which Initialize only returns true.
    /// </summary>
    static private bool once = true;

    static public bool IsSimulation { get; private set; }

    #region '프로로그 설정 정보 이펙트', '튜토리얼 설정 정보 이펙트', '시나리오 설정 정보 이펙트'만 사용해야 함
    static private readonly string prologueKey = "Show_Prologue";

    static public bool IsPrologue() {
        // The prologue counts as on until a false value has been stored under prologueKey.
        return ScriptSingleton<PlayerSetting>.Instant.GetBool(prologueKey, true);
    }

    static public void SetPrologue(bool enable) {
        ScriptSingleton<PlayerSetting>.Instant.SetBool(prologueKey, enable);
    }
    #endregion

    static public bool Initialize(BattleSword.Scene scene) {
        lock (BattleSword.key) {
            if (BattleSword.once) {
                // Starting from any scene other than MobileScene, ApplicationStartScene or the
                // developer login marks the run as a simulation and uses local develop data.
                if (scene != BattleSword.Scene.MobileScene) {
                    // Example: starting in MainLobbyScene sets IsSimulation and MobileLocal
                    // develop data; MobileScene, ApplicationStartScene and LoginEditorScene leave
                    // both unchanged.
                    if (scene != BattleSword.Scene.ApplicationStartScene && scene != BattleSword.Scene.LoginEditorScene) {
                        BattleSword.IsSimulation = true;
                        ScriptSingleton<DevelopData>.Instant.Type = DevelopData.Types.MobileLocal;
                    }
                }

                return BattleSword.InitializeEx(scene);
            }
        }

        // Reached on every call after the first.
        return true;
    }

    /// <summary>
    /// Checks once again under the same lock, and clears it before any setup, so the setup runs at
    /// most once per process.
    /// </summary>
    static private bool InitializeEx(BattleSword.Scene scene) {
        lock (BattleSword.key) {
            if (BattleSword.once) {
                BattleSword.once = false;
                if ( ScriptSingleton<DevelopData>.Instant.IsMobile() ) {
                    if (ScriptSingleton<DevelopData>.Instant.IsDownload()) {
                        // Asset bundles are enabled, and the patch address is read from
                        // PlayerSetting, before the resource manager is set up.
                        BattleSword.InitializeAssetBundle();
                    }
                    BattleSword.InitializeResourceManager();
                }
                Application.runInBackground = true;
                BattleSword.InitializeAssetFiles();
                BattleSword.InitializeSceneGuide(scene);

                // Example: starting in MainLobbyScene with asset bundles in use changes to
                // ApplicationPatchScene and returns false. Without bundles it changes to
                // ApplicationLoadScene and returns false. Starting in ApplicationPatchScene
                // without bundles loads ApplicationLoadScene and returns true.
                if ((scene != BattleSword.Scene.ApplicationStartScene) && (scene != BattleSword.Scene.MobileScene)) {
                    if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle) {
                        if (scene != BattleSword.Scene.ApplicationPatchScene) {
                            ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.ApplicationPatchScene);
                            return false;
                        }
                    } else {
                        if (scene != BattleSword.Scene.ApplicationPatchScene) {
                            ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.ApplicationLoadScene);
                            return false;
                        } else {
                             ScriptSingleton<SceneGuide>.Instant.LoadScene(BattleSword.Scene.ApplicationLoadScene);
                        }
                    }
                }
            }
        }

        return true;
    }

    #region Other Functions
    static public void InitializeAssetFiles() {
        ScriptSingleton<AssetFiles>.Instant.SetProjectName("BattleSword");
        ScriptSingleton<AssetFiles>.Instant.SetAssetFilesPath("Assets/BattleSword/Resource/AssetFiles");
        ScriptSingleton<AssetFiles>.Instant.SetAssetBundlePath("Assets/BattleSword/Resource/AssetBundle");
    }

    /// <summary>
    /// Only called when DevelopData reports a mobile download build.
    /// </summary>
    static public void InitializeAssetBundle() {
        ScriptSingleton<AssetFiles>.Instant.SetUseAssetBundle(true);
        ScriptSingleton<AssetFiles>.Instant.SetAddress(ScriptSingleton<PlayerSetting>.Instant.GetPatchAddress());
    }

    static private void InitializeResourceManager() {
        MonoSingleton<ResourceManager>.Instant.SetUseCache(true);
        AssetObject.SetAssetManager(MonoSingleton<ResourceManager>.Instant);
    }

    static private void InitializeSceneGuide(BattleSword.Scene scene) {
        // Skipped when scenes are already registered, so SceneGuide keeps the scenes and start
        // scene from the first setup.
        if ( ScriptSingleton<SceneGuide>.Instant.IsEmpty() ) {
            foreach ( BattleSword.Scene value in Enum.GetValues(typeof(BattleSword.Scene)) ) {
                ScriptSingleton<SceneGuide>.Instant.InsertScene(value);
            }

            ScriptSingleton<SceneGuide>.Instant.Initialize(scene);
        }
    }

    public static void ReStart()
    {
        // Restarting only quits the application here.
        Application.Quit();
    }
    #endregion
}
