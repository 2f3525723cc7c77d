/*
 * Sets up the character-selection scene the same way as creation: base setup after successful
 * initialization, then selection mode, then a loading screen sized by the load counts.
 */
using UnityEngine;

public class AvatarSelectScene : AvatarCommonScene {

    public AvatarSelectScene()
    {
    }

    void Awake()
    {
		if(BattleSword.Initialize(BattleSword.Scene.AvatarSelectScene)){
            base.Awake();
            Scenemode = SceneMode.CharacterSelect;

            // If the session, its data or the account is missing, playerCount keeps whatever value
            // it already had.
            if (MonoSingleton<NetworkSession>.Verify() &&
            MonoSingleton<NetworkSession>.Instant.Data != null &&
            MonoSingleton<NetworkSession>.Instant.Data.Account != null)
            {
                playerCount = MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount();
            }

            MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin(GuiLoading.Types.Init, allLoadCount + playerCount );		
		}
    }



}
