/*
 * Loads, caches and releases the lobby display model of an avatar, keyed by a fixed prefix plus
 * the avatar's job. Load gets a component through AssetObject. If that component's
 * NetworkCharacter has seen a reconnect, Load releases it and creates it again. On first use it
 * builds the model from the "_LOBBY" variant of the bone path, sets idle animations and caches it;
 * a cached model only has its motion reset to idle. Release clears the cache entry, or destroys
 * the object when clearing fails. OnEnable forces the costume on and the underwear off.
 */
using UnityEngine;
using System.IO;

public sealed class LobbyCharacter : PlayerCharacter
{
    private static string CharacterNamePrefix = "PlayerCharacter(Lobby)";
    /// <summary>
    /// Built from avatar slot 0, not from the current AvatarData used by Load and Release.
    /// </summary>
    public static string FirstCharacterName { get { return CharacterNamePrefix + MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarData( 0 ).Job.ToString(); } }

    public static void Release()
    {
        string characterName = CharacterNamePrefix + MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job.ToString();
        LobbyCharacter lobbyCharacter = AssetObject.FindComponent<LobbyCharacter>( characterName );
        if ( lobbyCharacter != null )
        {
            LobbyCharacter.Release( lobbyCharacter );
        }
    }
    /// <summary>
    /// When ClearCache returns false, the object is destroyed directly instead.
    /// </summary>
    public static void Release( LobbyCharacter character )
    {
        string characterName = CharacterNamePrefix + character.AvatarData.Job.ToString();
        if ( MonoSingleton<ResourceManager>.Instant.ClearCache( characterName ) == false )
        {
            GameObject.Destroy( character.gameObject );
        }
    }

    public static LobbyCharacter Load()
    {
        string characterName = CharacterNamePrefix + MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job.ToString();
        return LobbyCharacter.Load( MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData, characterName );
    }
    public static LobbyCharacter Load( AvatarData avatarData )
    {
        string characterName = CharacterNamePrefix + avatarData.Job.ToString();
        return LobbyCharacter.Load( avatarData, characterName );
    }
    private static LobbyCharacter Load( AvatarData avatarData, string name )
    {
        LobbyCharacter lobbyCharacter = AssetObject.CreateComponent<LobbyCharacter>( name );
        if ( lobbyCharacter != null )
        {
            // A model that has seen a network reconnect is thrown away and created again, so stale
            // state is not reused.
            if ( lobbyCharacter.Net != null )
            {
                if ( lobbyCharacter.Net.IsReconnected() == true )
                {
                    LobbyCharacter.Release( lobbyCharacter );
                    lobbyCharacter = null;
                }
            }

            if ( lobbyCharacter == null )
            {
                lobbyCharacter = AssetObject.CreateComponent<LobbyCharacter>( name );
            }

            if ( lobbyCharacter != null )
            {
                // No cache entry under this name means the model has not been built yet. If
                // LoadCharacter fails, nothing is cached, but the component is still returned.
                if ( MonoSingleton<ResourceManager>.Instant.CheckCache( name ) == false )
                {
                    if ( lobbyCharacter.LoadCharacter( avatarData ) == true )
                    {
                        lobbyCharacter.SetDefaultAnimation( MotionData.MotionTypes.Idle1 );
                        lobbyCharacter.AddDefaultAnimation( MotionData.MotionTypes.Idle2 );
                        MonoSingleton<ResourceManager>.Instant.InsertCache( name, lobbyCharacter.gameObject );
                    }
                }
                else
                {
                    lobbyCharacter.StopMotion();
                    lobbyCharacter.SetDefaultAnimation( MotionData.MotionTypes.Idle1 );
                }
            }
        }
        return lobbyCharacter;
    }

    public NetworkCharacter Net { get; private set; }

    public bool LoadCharacter( AvatarData avatarData )
    {
        // Loads only once, while AvatarData is still null. A null avatarData returns false.
        if ( this.AvatarData == null && avatarData != null )
        {
            // Turns "Models/Hero.fbx" into "Models/Hero_LOBBY.fbx".
            string character = Path.GetDirectoryName( avatarData.Spec.bonePath );
            string extension = Path.GetExtension( avatarData.Spec.bonePath );
            string fileName = Path.GetFileNameWithoutExtension( avatarData.Spec.bonePath );
            string path = character + "/" + fileName + "_LOBBY" + extension;

            if ( Create( path ) == true )
            {
                AssignCharacterData( avatarData, null, LogicCharacterType.Player, null );
                Net = AssetObject.InsertComponent<NetworkCharacter>( gameObject );
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Refreshes the character from the session's avatar data only when a display flag actually
    /// changed.
    /// </summary>
    void OnEnable()
    {
        bool bChanged = false;
        if ( IsShowUnderwear == true )
        {
            IsShowUnderwear = false;
            bChanged = true;
        }
        if ( IsShowCostume == false )
        {
            IsShowCostume = true;
            bChanged = true;
        }

        if ( bChanged == true )
        {
            UpdateCharacter( MonoSingleton<NetworkSession>.Instant.Data.Account.FindAvatarData( AvatarData ) );
        }
    }
}
