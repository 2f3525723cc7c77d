/*
 * Plays a scripted cutscene built from merged direction groups. Awake creates the direction and
 * game-event managers and a main camera that leaves out the GUI layer. Start passes the session's
 * cinema path to OnPlay. OnPlay preloads everything: it builds the world, spawns every scripted
 * character as an inactive object mapped in _CharacterTable, and registers sound and dubbing
 * files. It then starts group 0. The public handlers turn character, sound and speech events into
 * game events, motions and audio. OnCompleteDirectionGroup chains the groups in index order. After
 * the last group, or on a click, the cinema is marked complete and the scene returns to
 * DirectorScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Registered with the direction manager as its process callback in OnPlay, so the manager's events
/// arrive in the public handlers below.
/// </summary>
public class DirectionScene : NormalSceneBehaviour, AndroidKeyReceiver
{
	private DirectionManager				_DirectionManager				= null;
	private DirectionWorld					_DirectionWorld					= null;
	/// <summary>
	/// Index into the manager's merged groups of the group now playing. OnPlay resets it to 0 and
	/// OnCompleteDirectionGroup increments it.
	/// </summary>
	private int								_DirectionGroupIndex			= 0;
	/// <summary>
	/// Avatar for the scripted character flagged as the player, built from account avatar data. It
	/// is handled apart from the table-based dummy players.
	/// </summary>
	private PlayerCharacter					_PlayerCharacter				= null;
	private DirectionSoundObjectManager		_DirectionSoundObjectManager	= new DirectionSoundObjectManager();
	private EmptyLogic						_EmptyLogic						= null;
	/// <summary>
	/// Running suffix for monster object names, so successive monsters are named
	/// MonsterCharacter_0, MonsterCharacter_1, and so on.
	/// </summary>
	private int								_MonsterIndex					= 0;
	private GameEventManager				_GameEventManager				= null;
	/// <summary>
	/// Maps each scripted character to the character spawned for it. Dictionary.Add throws on a
	/// repeated key, so a DirectionCharacter may be registered only once.
	/// </summary>
	private Dictionary<DirectionCharacter,BaseCharacter> _CharacterTable	= new Dictionary<DirectionCharacter, BaseCharacter>();
	/// <summary>
	/// Set on the first click so the skip path runs once even if clicks keep coming before the
	/// scene change takes effect.
	/// </summary>
	private bool							_IsSkip							= false;
	/// <summary>
	/// Suffix used in the object names built by CreatePlayerCharacter.
	/// </summary>
	private int								_PlayerIndex					= 100;
	private GameObject						_Dubbing_Label					= null;
	private UILabel							_Dubbing_UI_Label				= null;
	/// <summary>
	/// Counts down how long the current subtitle stays visible. It is ticked in Update and calls
	/// OnDone_Dubbing when its event ends.
	/// </summary>
	private Transformer_Scalar				_Timer_Dubbing					= new Transformer_Scalar(0.0f);

	/// <summary>
	/// Only the subtitle label needs explicit cleanup, since it is loaded through GuiFrame rather
	/// than parented to this scene object.
	/// </summary>
	void OnDestroy()
	{
		if( null != _Dubbing_Label )
		{
			Destroy( _Dubbing_Label );
			_Dubbing_Label = null;
		}
	}

	/// <summary>
	/// The managers must exist before Start, because OnPlay calls into _DirectionManager at once.
	/// </summary>
	void Awake()
	{
		GameObject		DirectionObject		= AssetObject.NewGameObject( "DirectionObject" );
						_DirectionManager	= DirectionObject.AddComponent< DirectionManager >();

		GameObject		GameEventObject		= AssetObject.NewGameObject( "GameEventObject" );
						_GameEventManager	= GameEventObject.AddComponent< GameEventManager >();

		_DirectionSoundObjectManager		= new DirectionSoundObjectManager();

		// >> Camera
		GameObject main			= AssetObject.NewGameObject( "main camera" );
		Camera	  maincamera	= main.AddComponent<Camera>();
				  maincamera.tag = "MainCamera";

		maincamera.backgroundColor = Color.black;

		// NGUI Layer 제외하고 렌더링
		int		ngui_layer		= ~( 1 << LayerMask.NameToLayer( "Gui" ) );

				// The mask keeps every layer bit except the Gui one. For example, if Gui were
				// layer 5, the mask would clear only bit 32, so NGUI widgets are drawn by their
				// own camera and not twice.
				maincamera.cullingMask		= maincamera.cullingMask & ngui_layer;

		// 컬링 조절
		maincamera.nearClipPlane	= 0.1f;

		// 화면비율 고정
		GlobalUtility.ScreenRateFor4to3( maincamera );

		// Attaches an EmptyLogic to this scene's own object, at most once.
		if( null == _EmptyLogic )
		{
			_EmptyLogic = AssetObject.InsertComponent< EmptyLogic >( base.gameObject );
		}
	}

	/// <summary>
	/// Loading and the first group's start happen synchronously on the first frame. The screen
	/// fades in and the loading indicator clears only after the 0.5 second wait.
	/// </summary>
	IEnumerator Start()
	{
		OnPlay( MonoSingleton<NetworkSession>.Instant.Data.CinemaData.GetPath() );

		MonoSingleton<JukeBox>.Instant.StopBgm();

		yield return new WaitForSeconds( 0.5f );

		// 페이드 인
		MonoSingleton<GuiFrame>.Instant.Component< UIBlind >().FadeIn();

		// 로딩 클리어
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();
	}

	void Update()
	{
		// Ticked every frame so queued and playing cutscene sounds advance even while the skip
		// path runs.
		_DirectionSoundObjectManager.Update();

		// A click skips only when the Android back button was not pushed this frame.
		if( false == base.IsPushedAndroidBackButton() )
		{
			if( Input.GetMouseButtonDown( 0 ) )
			{
				if( false == _IsSkip )
				{
					_IsSkip = true;

					// 해당 영상을 보았다.
					MonoSingleton<NetworkSession>.Instant.Data.CinemaData.Complete();

					if( null != _Dubbing_UI_Label )
					{
						// The label is destroyed immediately so it cannot remain visible over the
						// next scene.
						DestroyImmediate( _Dubbing_UI_Label.gameObject, true );
					}

					// 화면을 이동한다.
					MonoSingleton<GuiFrame>.Instant.SceneChange( BattleSword.Scene.DirectorScene );
				}
			}
		}

		// Advances the subtitle timer by real frame time. When its event ends, OnDone_Dubbing
		// blanks the text.
		_Timer_Dubbing.Update( Time.deltaTime );
	}

	/// <summary>
	/// In simulation, uses the dummy account's male knight. With no dummy account, or outside
	/// simulation, it falls back to the logged-in account's avatar.
	/// </summary>
	protected AvatarData GetPlayerAvatarData()
	{
		if( true == BattleSword.IsSimulation )
		{
			Account dummyAccount = ScriptSingleton<DummyData>.Instant.GetDummyAccount();
			if( null != dummyAccount )
			{
				return dummyAccount.FindAvatarDataBySexJob( AvatarData.SexType.Man, AvatarData.JobType.Knight );
			}
		}

		return MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData;
	}

	/// <summary>
	/// Everything is created up front and left inactive, so playback only toggles visibility and
	/// position. With zero merged groups nothing is built, and OnPlay then finds no group to start.
	/// </summary>
	private void PreLoading( string FileName )
	 {
		if( _DirectionManager != null )
		{
			_DirectionManager.LoadFile_Merge( FileName);

			int DGMergeCount = _DirectionManager.GetDirectionGroupMergeCount();
			if( DGMergeCount > 0 )
			{
				DirectionGroup	CurrentGroup = null;
				CurrentGroup = _DirectionManager.GetDirectionMergeGroup_byIndex( 0 );

				// >> 메인그룹
				DirectionCharacterGroup DCGroup	= CurrentGroup.GetDirectionCharacterGroup();
				int	DCGroupCount = DCGroup.GetDirectionCharacterCount();

				// Only group 0 is searched for the player-flagged character, and the loop stops at
				// the first one. A later flagged character in the same group gets no avatar.
				for( int j = 0; j < DCGroupCount; j++ )
				{
					DirectionCharacter	DCharacter = DCGroup.GetDirectionCharacter_byIndex( j );

					if( DCharacter.IsPlayerCharacter() )
					{
						_PlayerCharacter = AssetObject.CreateComponent< PlayerCharacter >();
						if( null != _PlayerCharacter )
						{
							// The player is mapped before its avatar is built. If avatar data is
							// missing or creation fails, the table still holds an unbuilt
							// PlayerCharacter.
							_CharacterTable.Add( DCharacter, _PlayerCharacter );

							// 플레이어 캐릭터의 현재 장비된 옷차림새 정보를 불러오자
							AvatarData			avatardata	= GetPlayerAvatarData();
							if( null != avatardata )
							{
								if( true == _PlayerCharacter.CreateCharacter( avatardata, LogicCharacterType.Player ) )
								{
									_PlayerCharacter.ShowShadow( true );
									_PlayerCharacter.gameObject.SetActive( false );
								}
							}
							else
							{
							}
						}
						else
						{
						}

						break;
					}
				}

				int WorldID = CurrentGroup.GetWorldID();
				string DirectionWorldObject = "DirectionWorldObject";

				GameObject DWorldGameObject = AssetObject.NewGameObject( DirectionWorldObject );
				if( null != DWorldGameObject )
				{
					// If the object already carries a DirectionWorld it is reused and not cached
					// again. Otherwise one is added and cached in ResourceManager under the object
					// name.
					_DirectionWorld	= DWorldGameObject.GetComponent< DirectionWorld >();
					if( null == _DirectionWorld )
					{
						_DirectionWorld = DWorldGameObject.AddComponent< DirectionWorld >();

						if( null != _DirectionWorld )
						{
							// ResourceManager에 캐싱시켜둔다.
							MonoSingleton<ResourceManager>.Instant.InsertCache( DirectionWorldObject, DWorldGameObject );
						}
					}

					_DirectionWorld.Load( WorldID );
				}

				// 해당 월드 Rotation 세팅
				float world_rotaion = CurrentGroup.GetWorldRotation();
				_DirectionWorld.SetRotation( world_rotaion );

				int fov = CurrentGroup.GetFOV();
				// Group 0's integer field of view becomes the opening camera FOV. Later groups set
				// their own in OnCompleteDirectionGroup.
				Camera.main.fov = (float)fov;

				// Spawns table-driven characters from every merged group, group 0 included. The
				// monster ID is tested first, so a character carrying both IDs becomes a monster.
				for( int i = 0; i < DGMergeCount; i++ )
				{
					DirectionGroup	DGroup	= _DirectionManager.GetDirectionMergeGroup_byIndex( i );
					if( null != DGroup )
					{
						DirectionCharacterGroup DCGroupPlus = DGroup.GetDirectionCharacterGroup();
						int DCGroupPlusCount = DCGroupPlus.GetDirectionCharacterCount();

						for( int j = 0; j < DCGroupPlusCount; j++ )
						{
							DirectionCharacter	DCharacter = DCGroupPlus.GetDirectionCharacter_byIndex( j );
							if( null != DCharacter &&
								0 != DCharacter.GetMonsterTableID() )
							{
								string		MonsterObject = "MonsterCharacter_";
											MonsterObject += _MonsterIndex.ToString();
											_MonsterIndex++;

								// 몬스터 생성
								MonsterCharacter	MCharacter		= AssetObject.CreateComponent< MonsterCharacter >( MonsterObject );

								MonsterData MData = new MonsterData( DCharacter.GetMonsterTableID(), (int)DCharacter.GetElementType(), 1 );
								if( null != MData )
								{
									// The CreateMonster result is not checked, so the monster is
									// registered and hidden whether or not creation succeeded.
									if( MCharacter.CreateMonster( ScaleTypes.Cinema, MData ) )
									{
									}
								}
								
								if( null != MCharacter )
								{
									MCharacter.gameObject.SetActive( false );
									_CharacterTable.Add( DCharacter, MCharacter );
								}
							}
							else
							if( null != DCharacter &&
								0 != DCharacter.GetPlayerTableID() )
							{
								// The dummy row is passed along, but the avatar is chosen inside
								// CreatePlayerCharacter from tutorial, simulation or account
								// state.
								BS_CHARACTER_CREATE_DUMMY	DummyData = MonoSingleton<Document>.Instant.Table.FindData< BS_CHARACTER_CREATE_DUMMY >( DCharacter.GetPlayerTableID() );

								// 플레이어 생성
								PlayerCharacter		PCharacter		= CreatePlayerCharacter( DCharacter, DummyData );
								if( null != PCharacter )
								{
									PCharacter.gameObject.SetActive( false );
									_CharacterTable.Add( DCharacter, PCharacter );
								}
							}
						}//for J
					}
				}//For I

				// A second pass, run after every character exists, hands each group's sound events
				// and dubbing waves to the sound manager before anything plays.
				for( int i = 0; i < DGMergeCount; i++ )
				{
					DirectionGroup	DGroup	= _DirectionManager.GetDirectionMergeGroup_byIndex( i );
					if( null != DGroup )
					{
						// 사운드 Effect Play
						int SoundEventCount = DGroup.GetDirectionSound().GetEventCount();
						for( int j = 0; j < SoundEventCount; j++ )
						{
							DirectionSound_Event	SoundEvent	= DGroup.GetDirectionSound().GetEvent_byIndex( j );
							_DirectionSoundObjectManager.AddSound( SoundEvent );
						}

						// 대사 Wave Play
						if( null != DGroup )
						{
							// Dubbing 테이블이 FrameIndex 순으로 정렬되어 있어야 체크가 제대로 된다.
							DGroup.GetDirectionSpeech().Sort();

							int SpeechEventCount = DGroup.GetDirectionSpeech().GetEventCount();
							for( int j = 0; j < SpeechEventCount; j++ )
							{
								DirectionSpeech_Event	SpeechEvent = DGroup.GetDirectionSpeech().GetEvent_byIndex( j );

								BS_CINE_DUBBING		Dubbing	= MonoSingleton<Document>.Instant.Table.FindData< BS_CINE_DUBBING >( SpeechEvent._TableID );
								if( null != Dubbing )
								{
									// Builds the wave file path from the dubbing row.
									// OnDirectionSpeech combines the same path with the same file
									// type, so the file registered here is the one played later.
									string DubbingFileName = Dubbing.CombinePath( Dubbing.dubbingPath, Dubbing.soundManDubbing, BS_DATA.FileTypes.Wave );
									_DirectionSoundObjectManager.AddSound( DubbingFileName );
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Tutorial and normal play both take the enemy dummy avatar matching the account's sex and
	/// job, while simulation always takes the male knight. The CreateCharacter result is not
	/// checked, so the caller always receives the component.
	/// </summary>
	public PlayerCharacter CreatePlayerCharacter( DirectionCharacter directionCharacter, BS_CHARACTER_CREATE_DUMMY dummyData )
	{
		PlayerCharacter PCharacter = null;

		string PlayerObject = "Direction_PlayerCharacter_";
		PlayerObject += _PlayerIndex.ToString();

		GameObject	gameobject		= AssetObject.NewGameObject( PlayerObject );
		PCharacter	= gameobject.AddComponent< PlayerCharacter >();

		AvatarData	avatardata		= null;

		if( true == MonoSingleton<Tutorial>.Instant.IsPlaying )
		{
			avatardata = ScriptSingleton<DummyData>.Instant.GetEnemyAvatarData( MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Sex, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job );
		}
		else
		if( true == BattleSword.IsSimulation )
		{
			avatardata = ScriptSingleton<DummyData>.Instant.GetEnemyAvatarData( AvatarData.SexType.Man, AvatarData.JobType.Knight );
		}
		else
		{
			avatardata = ScriptSingleton<DummyData>.Instant.GetEnemyAvatarData( MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Sex, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job );
		}

		PCharacter.CreateCharacter( avatardata );

		return PCharacter;
	}

	/// <summary>
	/// Maps a job and sex pair to a name. For example, Wizard with Woman gives "WizardWoman", and
	/// any pair not listed falls through to "Unknown".
	/// </summary>
	private string GetDummyName( AvatarData.SexType sex, AvatarData.JobType job )
	{
		if( job == AvatarData.JobType.Knight )
		{
			if( sex == AvatarData.SexType.Man )
				return "KnightMan";
			else
			if( sex == AvatarData.SexType.Woman )
				return "KnightWoman";
		}
		else
		if( job == AvatarData.JobType.Assassin )
		{
			if( sex == AvatarData.SexType.Man )
				return "AssassinMan";
			else
			if( sex == AvatarData.SexType.Woman )
				return "AssassinWoman";
		}
		else
		if( job == AvatarData.JobType.Wizard )
		{
			if( sex == AvatarData.SexType.Man )
				return "WizardMan";
			else
			if( sex == AvatarData.SexType.Woman )
				return "WizardWoman";
		}

		return "Unknown";
	}

	public void OnPlay( string FolderName )
	{
		// The callback target must be set before PreLoading and group start, so events raised from
		// then on reach this scene.
		_DirectionManager.SetCallbackClass_DirectionProcess( this );

		PreLoading( FolderName );

		_DirectionGroupIndex			= 0;

		DirectionGroup CurrentGroup = _DirectionManager.GetDirectionMergeGroup_byIndex( _DirectionGroupIndex );

		if( CurrentGroup != null )
		{
			_DirectionManager.SetCurrentGroup( CurrentGroup );

			// Stopping first puts the group back at its start before positions and targets are
			// reloaded and play begins.
			CurrentGroup.OnStop();

			CurrentGroup._DirectionPosition.ReLoad();
			CurrentGroup._DirectionTarget.ReLoad();
			// The completion callback is bound by method name, so renaming
			// OnCompleteDirectionGroup silently breaks the group chain.
			CurrentGroup.SetCallback( this, string.Empty, "OnCompleteDirectionGroup" );
			CurrentGroup.OnPlay();

			// The manager is marked active only when group 0 exists. An empty cinema file leaves
			// it inactive, and the scene then waits for a click to leave.
			_DirectionManager._IsActive = true;
		}
	}

	/// <summary>
	/// Called when a group finishes. For example, with 3 groups the end of group 0 makes the index
	/// 1 and group 1 plays. When group 2 ends the index becomes 3, which is not below 3, so the
	/// cinema is marked complete.
	/// </summary>
	public void OnCompleteDirectionGroup()
	{
		_DirectionGroupIndex++;

		_DirectionSoundObjectManager.StopSoundAll();

		foreach( KeyValuePair< DirectionCharacter, BaseCharacter > Kvp in _CharacterTable )
		{
			// Every spawned character is hidden between groups. Each group shows its own cast
			// again through OnVisibleCharacter.
			Kvp.Value.gameObject.SetActive( false );
		}

		// 세팅된 그룹 인덱스가 유효하다면
		int DGMergeCount = _DirectionManager.GetDirectionGroupMergeCount();
		if( _DirectionGroupIndex < DGMergeCount )
		{
			// 직전 디렉션 그룹
			DirectionGroup	LastGroup = _DirectionManager.GetDirectionMergeGroup_byIndex( ( _DirectionGroupIndex - 1 ) );

			// 다음 디렉션 그룹 가져오기
			DirectionGroup	NextGroup = _DirectionManager.GetDirectionMergeGroup_byIndex( ( _DirectionGroupIndex ) );

			if( null != NextGroup )
			{
				// Queued move and hide events from the finished group are dropped so they cannot
				// act on characters of the next group.
				_GameEventManager.RemoveGameEventAll();

				if( null != _PlayerCharacter )
				{
					_PlayerCharacter.StopMotion();
					_PlayerCharacter.gameObject.SetActive( false );
				}

				LastGroup.OnStop();

				// 다음 그룹을 세팅
				_DirectionManager.SetCurrentGroup( NextGroup );

				// 다음 그룹을 실행
				NextGroup.OnStop();

				NextGroup._DirectionPosition.ReLoad();
				NextGroup._DirectionTarget.ReLoad();

				NextGroup.SetCallback( this, string.Empty, "OnCompleteDirectionGroup" );
				NextGroup.OnPlay();

				// 결과에 맞추어서 카메라 강제 세팅
				NextGroup.Update( 0.0f );

				// 이 그룹에 설정되어 있는 누적 Zoom Level을 에디터에서 설정된 값으로 만들어준다.
				int fov = NextGroup.GetFOV();
				Camera.main.fov = (float)fov;

				// 이 그룹에 설정되어 있는 월드의 Rotation을 에디터에서 설정된 값으로 만들어준다.
				float worldrotation = NextGroup.GetWorldRotation();
				_DirectionWorld.SetRotation( worldrotation );
			}
		}
		else
		{
			// 해당 영상을 보았다.
			MonoSingleton<NetworkSession>.Instant.Data.CinemaData.Complete();

			if( null != _Dubbing_UI_Label )
			{
				DestroyImmediate( _Dubbing_UI_Label.gameObject, true );
			}

			MonoSingleton<GuiFrame>.Instant.SceneChange( BattleSword.Scene.DirectorScene );
		}
	}

	/// <summary>
	/// Shows a scripted character at its spawn position, facing its yaw in degrees about the world
	/// Y axis. It then queues a hide event for it. The player-flagged character uses
	/// _PlayerCharacter, while others must be in _CharacterTable.
	/// </summary>
	public void OnVisibleCharacter( DirectionCharacter	directionCharacter )
	{
		if( true == directionCharacter.IsPlayerCharacter() )
		{
			if( null != _PlayerCharacter )
			{
				_PlayerCharacter.gameObject.SetActive( true );

				_PlayerCharacter.transform.position = directionCharacter.GetCreatePosition();

				Quaternion Rotation = Quaternion.AngleAxis( directionCharacter.GetCharacterRotation(), new Vector3( 0.0f, 1.0f, 0.0f ) );
				_PlayerCharacter.transform.rotation = Rotation;

				_GameEventManager.AddGameEvent( new GameEvent_Direction_CharacterHide( _PlayerCharacter, directionCharacter ) );
			}   
		}
		else
		if( true == _CharacterTable.ContainsKey( directionCharacter ) )
		{
			// Monster ID is tested before player ID, matching the order used when spawning, so the
			// as cast meets the type actually stored.
			if( 0 != directionCharacter.GetMonsterTableID() )
			{
				MonsterCharacter	MCharacter = _CharacterTable[ directionCharacter ] as MonsterCharacter;
				if( null != MCharacter )
				{
					MCharacter.gameObject.SetActive( true );

					MCharacter.transform.position = directionCharacter.GetCreatePosition();

					Quaternion Rotation = Quaternion.AngleAxis( directionCharacter.GetCharacterRotation() , new Vector3( 0.0f, 1.0f, 0.0f ) );
					MCharacter.transform.rotation = Rotation;

					_GameEventManager.AddGameEvent( new GameEvent_Direction_CharacterHide( MCharacter, directionCharacter ) );
				}
			}
			else
			if( 0 != directionCharacter.GetPlayerTableID() )
			{
				PlayerCharacter	PCharacter = _CharacterTable[ directionCharacter ] as PlayerCharacter;
				if( null != PCharacter )
				{  
					PCharacter.gameObject.SetActive( true );  

					PCharacter.transform.position = directionCharacter.GetCreatePosition();

					Quaternion Rotation = Quaternion.AngleAxis( directionCharacter.GetCharacterRotation(), new Vector3( 0.0f, 1.0f, 0.0f ) );
					PCharacter.transform.rotation = Rotation;

					_GameEventManager.AddGameEvent( new GameEvent_Direction_CharacterHide( PCharacter, directionCharacter ) );
				}
			}
		}
	}

	/// <summary>
	/// Resolves the scripted character to its spawned character the same way as OnVisibleCharacter.
	/// Events for unknown characters, and event types not listed in the switch, are ignored.
	/// </summary>
	public void OnDirectionCharacter( Deliverer_CharacterEvent Deliverer )
	{
		DirectionCharacter					directionCharacter						= Deliverer._DirectionCharacter;
		DirectionCharacter_Event			characterEvent							= Deliverer._CharacterEvent;
		BaseCharacter						logicCharacter							= null;

		if( true == directionCharacter.IsPlayerCharacter() && null != _PlayerCharacter )
		{
			logicCharacter = _PlayerCharacter;
		}
		else
		if( false == directionCharacter.IsPlayerCharacter() && true == _CharacterTable.ContainsKey( directionCharacter ) )
		{
			if( 0 != directionCharacter.GetMonsterTableID() )
			{
				MonsterCharacter	MCharacter = _CharacterTable[ directionCharacter ] as MonsterCharacter;
				logicCharacter = MCharacter;
			}
			else
			if( 0 != directionCharacter.GetPlayerTableID() )
			{
				PlayerCharacter	PCharacter = _CharacterTable[ directionCharacter ] as PlayerCharacter;
				logicCharacter = PCharacter;
			}
		}

		if( null != logicCharacter )
		{
			switch( characterEvent._EventType )
			{
			case eDirectionCharacterEventType.eDirectionCharacterEvent_Move:
				{
					// 이동 이벤트
					GameEvent_Direction_CharacterMove	CharacterMoveEvent = new GameEvent_Direction_CharacterMove( logicCharacter, characterEvent );				
					_GameEventManager.AddGameEvent( CharacterMoveEvent );
				}
				break;

			case eDirectionCharacterEventType.eDirectionCharacterEvent_Anim:
				{
					if( characterEvent._AssetName != string.Empty )
					{
						// On a character's first animation event, its current motion is stopped
						// and crossfade is turned on. Later animation events then play straight
						// on.
						if( false == directionCharacter.IsCrossFadeAnim() )
						{
							logicCharacter.StopMotion();
							directionCharacter.EnableCrossFadeAnim( true );
						}

						Direction_AnimationClip		AniClip = new Direction_AnimationClip( characterEvent._AssetName );
						logicCharacter.PlayMotion( AniClip );
					}
				}
				break;

			case eDirectionCharacterEventType.eDirectionCharacterEvent_Rotation:
				{
					Quaternion Rotation = Quaternion.AngleAxis( characterEvent._CharacterRotation, new Vector3( 0.0f, 1.0f, 0.0f ) );
					logicCharacter.transform.rotation = Rotation;
				}
				break;

			case eDirectionCharacterEventType.eDirectionCharacterEvent_Effect:
				{
					if( characterEvent._AssetName != string.Empty )
					{
						// Effects play only when both an asset name and an attach point are given.
						if( characterEvent._AttachTarget != string.Empty )
						{
							logicCharacter.ShowDirectionEffect( characterEvent._AssetName, characterEvent._AttachTarget, 5.0f );
						}
					}
				}
				break;		
			}
		}
	}

	public void OnDirectionSound( DirectionSound_Event SoundEvent )
	{
		_DirectionSoundObjectManager.OnPlay( SoundEvent );
	}

	/// <summary>
	/// Shows the localized subtitle for a dubbing row and plays its wave file. Rows not found in
	/// the table are ignored entirely.
	/// </summary>
	public void OnDirectionSpeech( DirectionSpeech_Event SpeechEvent )
	{
		BS_CINE_DUBBING	Dubbing = MonoSingleton<Document>.Instant.Table.FindData< BS_CINE_DUBBING >( SpeechEvent._TableID );
		if( null != Dubbing )
		{
			// The label prefab is loaded once, on the first speech, then reused. OnDone_Dubbing
			// only blanks its text.
			if( null == _Dubbing_UI_Label )
			{
				_Dubbing_Label			= MonoSingleton<GuiFrame>.Instant.LoadGameObject( "GUI/Dubbng_Label.prefab", false );
				_Dubbing_Label.transform.localPosition = new Vector3( 0, -300, 0 );
				_Dubbing_UI_Label = AssetObject.FindComponent< UILabel >( _Dubbing_Label );

				if( null != _Dubbing_UI_Label )
				{
					_Dubbing_UI_Label.effectStyle = UILabel.Effect.Shadow;
					_Dubbing_UI_Label.effectDistance = new Vector2( 2.0f, 2.0f );
					_Dubbing_UI_Label.text = string.Empty;
				}
			}

			if( null != _Dubbing_UI_Label )
			{
				string SubTitle = Localization.instance.Get( Dubbing.subtitleLoc.ToString() );
				_Dubbing_UI_Label.text = SubTitle;

				// Clearing the old event and callback first means only the latest line's timer can
				// blank the label, even when a new speech arrives before the previous one expires.
				_Timer_Dubbing.OnResetEvent();
				_Timer_Dubbing.OnResetCallback();
				_Timer_Dubbing.OnStop();

				TransformerEvent_Scalar	Event	= null;
				// One event built from the speech's _KeepTime sets how long this subtitle stays
				// up.
				Event = new TransformerEvent_Scalar( SpeechEvent._KeepTime, 0.0f );
				_Timer_Dubbing.AddEvent( Event );

				_Timer_Dubbing.SetCallback( this, string.Empty, "OnDone_Dubbing" );
				_Timer_Dubbing.OnPlay();
			}

			string DubbingFileName = Dubbing.CombinePath( Dubbing.dubbingPath, Dubbing.soundManDubbing, BS_DATA.FileTypes.Wave );
			// The audio plays even if the label could not be found in the prefab.
			_DirectionSoundObjectManager.OnPlay( DubbingFileName );
		}
	}

	public void OnDone_Dubbing()
	{
		if( null != _Dubbing_UI_Label )
		{
			_Dubbing_UI_Label.text = string.Empty;
		}
	}

	/// <summary>
	/// Notifies the mapped character that its group has been entered. The player from group 0 is
	/// also in the table, so it is notified too.
	/// </summary>
	public void OnEnterDirectionGroup( DirectionCharacter	directionCharacter )
	{
		if( _CharacterTable.ContainsKey( directionCharacter ) )
		{
			BaseCharacter	BaseChar = _CharacterTable[ directionCharacter ];
			BaseChar.OnDirectionSceneEnter();
		}
	}
}
