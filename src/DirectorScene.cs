/*
 * Decides, whenever this scene loads, whether an unwatched cutscene belongs to the current spot
 * and cinema state. It then routes to DirectionScene, a battle scene, or the next menu scene. The
 * spot comes from tutorial data, the tower, or the session's latest world point. A cutscene path
 * counts only while CinemaData has not marked it complete, which DirectionScene does when one ends
 * or is skipped, so coming back here after a cutscene routes onward. The static members let other
 * code ask the same question through IsCinemaScene(), and let the outro find the spot recorded at
 * the intro.
 */
using UnityEngine;

public sealed class DirectorScene : NormalSceneBehaviour
{
	/// <summary>
	/// One-shot latch. It lets a positive answer from IsCinemaScene() be reported a second time
	/// without repeating the lookup.
	/// </summary>
	private static bool		isBeforeCenemaScene	= false;
	/// <summary>
	/// Spot index stored on a tutorial Intro, so the matching Outro looks up the same spot.
	/// </summary>
	private static int		tutorialSpotIndex	= 0;

	/// <summary>
	/// For example, if call 1 finds an unwatched cutscene, it sets the latch and returns true. Call
	/// 2 clears the latch and returns true. Call 3 runs the full lookup again. A negative lookup
	/// returns false and leaves the latch clear.
	/// </summary>
	public static bool IsCinemaScene()
	{
		if( true == isBeforeCenemaScene )
		{
			isBeforeCenemaScene = false;
			return true;
		}

		if( true == IsCinemaSceneEx() )
		{
			isBeforeCenemaScene = true;
		}

		return isBeforeCenemaScene;
	}

	/// <summary>
	/// Mirrors the spot resolution in Awake without changing scenes. A null tutorial entry, a
	/// tutorial Meet or Break state, or an unknown spot all give false.
	/// </summary>
	private static bool IsCinemaSceneEx()
	{
		WorldData			currentWorld		= null;
		AreaData			currentArea			= null;
		SpotData			currentSpotData		= null;
                            
		if( true == MonoSingleton<Tutorial>.Instant.IsPlaying )
		{
			TutorialData	currentTutorial		= MonoSingleton<Tutorial>.Instant.GetCurrentData();

			if( null != currentTutorial )
			{
				// BattleDungeon					// BattleBoss
				if( true == currentTutorial.SceneName.Equals( "BattleHuntingScene" ) )
				{
					// In these tutorial scenes the spot index is used as a BS_CINE_INFO row key,
					// not as a world-map spot.
					return IsPlayTutorialStory( currentTutorial.SpotIndex );
				}
				// MainLobby
				else if( true == currentTutorial.SceneName.Equals( "MainLobbyScene" ) )
				{
					return IsPlayTutorialStory( currentTutorial.SpotIndex );
				}
				// Tutorial수행)
				else
				{
					currentWorld			= MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetTutorialWorldData();
					// Tutorial spots are always looked up in area 0 of the tutorial world.
					currentArea				= currentWorld.GetAreaData( 0 );
					
					// Story 시작
					if( CinemaData.StateTypes.Intro == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
					{
						currentSpotData		= currentArea.FindSpotData( currentTutorial.SpotIndex );
						tutorialSpotIndex	= currentTutorial.SpotIndex;
					}
					// Story 끝
					else if( CinemaData.StateTypes.Outro == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
					{
						currentSpotData		= currentArea.FindSpotData( tutorialSpotIndex );
					}
				}
			}
		}
		else
		{
			if( true == MonoSingleton<NetworkSession>.Instant.Data.BattleData.IsTowerJoin )
			{
				currentWorld				= MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetSpatiotemporalTowerData();
                currentArea					= currentWorld.FindAreaData( MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex );
				currentSpotData				= currentArea.FindSpotData( MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex );
			}
			else
			{
				currentWorld				= MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.FindWorldData( MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex );
				currentArea					= currentWorld.FindAreaData( MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex );
				currentSpotData				= currentArea.FindSpotData( MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex );
			}
		}

		if( null != currentSpotData )
		{
			if( CinemaData.StateTypes.Intro == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
			{
				return IsCinemaScene( currentSpotData.IntroCinemaPath );
			}
			else if( CinemaData.StateTypes.Meet == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
			{
				return IsCinemaScene( currentSpotData.MeetCinemaPath );
			}
			else if( CinemaData.StateTypes.Outro == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
			{
				return IsCinemaScene( currentSpotData.OutroCinemaPath );
			}
		}

		return false;
	}

	/// <summary>
	/// Resolves the spot exactly as IsCinemaSceneEx does, then chooses the next scene from the
	/// cinema state. The two must stay in step, or a caller's answer will disagree with where this
	/// scene goes.
	/// </summary>
	void Awake()
	{
		WorldData			currentWorld		= null;
		AreaData			currentArea			= null;
		SpotData			currentSpotData		= null;

		if( true == MonoSingleton<Tutorial>.Instant.IsPlaying )
		{
			TutorialData	currentTutorial		= MonoSingleton<Tutorial>.Instant.GetCurrentData();

			if( null != currentTutorial )
			{
				// BattleDungeon					// BattleBoss
				if( true == currentTutorial.SceneName.Equals( "BattleHuntingScene" ) )
				{
					// These early returns leave Awake before the back button is hidden at the end.
					if( true == IsPlayTutorialStory( currentTutorial.SpotIndex ) )
					{
						ChangeDirectionScene();
						return;
					}
					else
					{
						ChangeNextScene();
						return;
					}
				}
				// MainLobby
				else if( true == currentTutorial.SceneName.Equals( "MainLobbyScene" ) )
				{
					if( true == IsPlayTutorialStory( currentTutorial.SpotIndex ) )
					{
						ChangeDirectionScene();
						return;
					}
					else
					{
						ChangeNextScene();
						return;
					}
				}
				// Tutorial수행)
				else
				{
					currentWorld			= MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetTutorialWorldData();
					currentArea				= currentWorld.GetAreaData( 0 );

					// Story 시작
					if( CinemaData.StateTypes.Intro == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
					{
						currentSpotData		= currentArea.FindSpotData( currentTutorial.SpotIndex );
						tutorialSpotIndex	= currentTutorial.SpotIndex;
					}
					// Story 끝
					else if( CinemaData.StateTypes.Outro == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
					{
						currentSpotData		= currentArea.FindSpotData( tutorialSpotIndex );
					}
				}
			}
		}
		else
		{
			if( true == MonoSingleton<NetworkSession>.Instant.Data.BattleData.IsTowerJoin )
			{
				currentWorld				= MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetSpatiotemporalTowerData();
                currentArea					= currentWorld.FindAreaData( MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex );
				currentSpotData				= currentArea.FindSpotData( MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex );
			}
			else
			{
				currentWorld				= MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.FindWorldData( MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex );
				currentArea					= currentWorld.FindAreaData( MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex );
				currentSpotData				= currentArea.FindSpotData( MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex );
			}
		}

		// As in IsCinemaSceneEx, a null currentSpotData means no cutscene. Break skips straight
		// to the next scene.
		if( CinemaData.StateTypes.Intro == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
		{
			if( null != currentSpotData && true == IsCinemaScene( currentSpotData.IntroCinemaPath ) )
			{
				ChangeDirectionScene();
			}
			else
			{
				// With no unwatched intro or meet cutscene, play goes straight into the battle for
				// the current area.
				ChangeBattleScene( currentArea );
			}
		}
		else if( CinemaData.StateTypes.Meet == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
		{
			if( null != currentSpotData && true ==  IsCinemaScene( currentSpotData.MeetCinemaPath ) )
			{
				ChangeDirectionScene();
			}
			else
			{
				ChangeBattleScene( currentArea );
			}
		}
		else if( CinemaData.StateTypes.Outro == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
		{
			if( null != currentSpotData && true ==  IsCinemaScene( currentSpotData.OutroCinemaPath ) )
			{
				ChangeDirectionScene();
			}
			else
			{
				// With no unwatched outro, the player is routed onward, as in the Break state
				// below.
				ChangeNextScene();
			}
		}
		else if( CinemaData.StateTypes.Break == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType )
		{
			ChangeNextScene();
		}

		// 시네마 신으로 오는 씬에서는 무조건 뒤로가기 버튼을 비활성화 시킴
		MonoSingleton<GuiFrame>.Instant.ShowBackButton( false );
	}

	/// <summary>
	/// Dungeon areas go to the mission battle and Tower areas to the tower battle. Every other area
	/// type falls through to the boss battle. The mini chat is shown again on entering battle.
	/// </summary>
	private void ChangeBattleScene( AreaData area )
	{
		if( AreaData.AreaTypes.Dungeon == area.AreaType )
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene( BattleSword.Scene.BattleMissionScene );
		}
		else if( AreaData.AreaTypes.Tower == area.AreaType )
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene( BattleSword.Scene.BattleTowerScene );
		}
		else
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene( BattleSword.Scene.BattleBossScene );
		}

		MonoSingleton<GuiFrame>.Instant.Component<GuiChattingMini>().Show( true );
	}

	private void ChangeDirectionScene()
	{
		// The mini chat is hidden during cutscenes. Both other routes turn it back on.
		MonoSingleton<GuiFrame>.Instant.Component<GuiChattingMini>().Show( false );
		ScriptSingleton<SceneGuide>.Instant.ChangeScene( BattleSword.Scene.DirectionScene );
	}

	/// <summary>
	/// Checks in priority order. For example, a tower run with uncollected clear items still goes
	/// to the result scene first, and only with no items left does it reach the tower scene.
	/// </summary>
	private void ChangeNextScene()
	{
		// 획득 아이템이 남아있으면 결과창을 다시 보여준다.
		bool isItemExisted = ( 0 < MonoSingleton<NetworkSession>.Instant.Data.BattleData.GetClearItemCount() );

		if( true == isItemExisted )
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene( BattleSword.Scene.BattleResultScene );
		}
		else if( true == MonoSingleton<Tutorial>.Instant.IsPlaying )
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene( BattleSword.Scene.TutorialScene );
		}
		else if( true == MonoSingleton<NetworkSession>.Instant.Data.BattleData.IsTowerJoin )
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene( BattleSword.Scene.SpatiotemporalTowerScene );
		}
		else
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene( BattleSword.Scene.WorldMapScene );
		}

		MonoSingleton<GuiFrame>.Instant.Component<GuiChattingMini>().Show( true );
	}

	/// <summary>
	/// A null path means the spot has no cutscene for that state, so it counts as nothing to play.
	/// </summary>
	private static bool IsCinemaScene( string path )
	{
		if( null != path )
		{
			return ( false == MonoSingleton<NetworkSession>.Instant.Data.CinemaData.IsComplete( path ) );
		}

		return false;
	}

	/// <summary>
	/// Builds the cinema path from the BS_CINE_INFO row for this index with the Bytes file type,
	/// then asks whether it is still unwatched. A missing row gives false.
	/// </summary>
	private static bool IsPlayTutorialStory( int index )
	{
		BS_CINE_INFO cinema = MonoSingleton<Document>.Instant.Table.FindData< BS_CINE_INFO >( index );
		if( null != cinema )
		{
			string	storyFolder = cinema.CombinePath( cinema.cinemaPath, cinema.cinemaFile, BS_DATA.FileTypes.Bytes );
			return IsCinemaScene( storyFolder );
		}

		return false;
	}
}
