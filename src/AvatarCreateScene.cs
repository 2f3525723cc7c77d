/*
 * Sets up the character-creation scene. Once scene initialization succeeds, it runs the shared
 * base setup, switches to creation mode and starts the loading screen.
 */
using UnityEngine;

public class AvatarCreateScene : AvatarCommonScene
{
    public AvatarCreateScene()
    {
    }


	void Awake () {
		if(BattleSword.Initialize(BattleSword.Scene.AvatarCreateScene)){
            base.Awake();

            Scenemode = SceneMode.CharacterCreate;

            if (MonoSingleton<NetworkSession>.Verify() &&
                MonoSingleton<NetworkSession>.Instant.Data != null &&
                MonoSingleton<NetworkSession>.Instant.Data.Account != null)
            {
                playerCount = MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount();
            }
            // The loading total also includes dummyCount, which the select scene leaves out.
            MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Init, allLoadCount + playerCount + dummyCount);		
		}
	}
}
