/*
 * Runs the illustrated card book scene. It asks the server for collection list view type 1, then
 * view type 3, and only after the second list ends does it load the GUI prefabs and build the book
 * UI. A loading bar started in Start moves forward once per finished step. The isRefreshDashboard
 * flag decides whether a network reconnect restarts the requests. Handlers are attached in Awake
 * and removed in OnDestroy, and screen clicks lead either to a scene change or to the card info
 * view.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using Network;

public class IllustratedCardBookScene : NetworkSceneBehaviour
{
	/// <summary>
	/// Set only at the end of StartSceen. The click handler uses it to show card details.
	/// </summary>
	GuiIllustratedCardbookUI					cardBookUI;

	/// <summary>
	/// True from Start until the last collection list ends. NetworkReconnected reads it to decide
	/// whether to request again.
	/// </summary>
	bool										isRefreshDashboard;

	//======================================
	//	Event MonoBehaviour
	//======================================
	void Awake()
	{
		// Event listeners are attached only when scene initialization reports success.
		if ( true == BattleSword.Initialize( BattleSword.Scene.IllustratedCardBookScene ) )
		{
			AttachEvent();
		}
	}

	void Start()
	{
		//	초기화
		isRefreshDashboard = true;
		
		MonoSingleton<NetworkSession>.Instant.On_rq_collection_list( 1 );
		// The eight loading steps match the Next calls in StartSceen: one after bulk loading, one
		// for each of the six assets, and one after the book object is created.
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Begin( GuiLoading.Types.Init, 8 );
	}

	//	도감 카드 수집 리스트 받아오기 끝
	void On_rs_collection_end( rs_collection_list_end Protocol )
	{
		// Stays set after the view type 1 end event, so a reconnect before the second list ends
		// re-requests from the start.
		isRefreshDashboard = ( Protocol.viewType == 1 );

		// View type 1 is the first of two lists. Any other view type is treated as the last one
		// and starts building the scene.
		if ( Protocol.viewType == 1 )
		{
			//	무기 정보 받아오기
			MonoSingleton<NetworkSession>.Instant.On_rq_collection_list( 3 );

			return;
		}

		StartCoroutine( StartSceen() );
	}

	protected override void NetworkReconnected()
	{
		// Re-requests from the start only while the lists have not finished arriving.
		if ( true == isRefreshDashboard ) {

			MonoSingleton<NetworkSession>.Instant.On_rq_collection_list( 1 );
			
		}
	}

	IEnumerator StartSceen()
	{
		List<string>	loadListPath = new List<string>();

		//	- 카드 북
		loadListPath.Add( "GUI/IllustratedCardBook/IllustratedCardBook.prefab" );
		loadListPath.Add( "GUI/IllustratedCardBook/IllustratedCardListItem.prefab" );
		loadListPath.Add( "GUI/IllustratedCardBook/IllustratedTitleBar_First.prefab" );
		loadListPath.Add( "GUI/IllustratedCardBook/IllustratedTitleBar_Item.prefab" );
		
		loadListPath.Add( "GUI/ItemSlotUI(New).prefab" );
		loadListPath.Add( "GUI/ItemCardUI(New).prefab" );
		
		
		


		foreach( string path in loadListPath )
		{
			MonoSingleton<AssetLoader>.Instant.AddLoadList( path );
		}
		MonoSingleton<AssetLoader>.Instant.StartLoading();


		// Waits one frame at a time until the asset loader has finished every queued path.
		while ( MonoSingleton<AssetLoader>.Instant.IsLoading() )
		{
			yield return null;
		}

		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

		for ( int i = 0; i < loadListPath.Count; ++i )
		{
			yield return ScriptSingleton<AssetFiles>.Instant.LoadAsset( loadListPath[i] );

			yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		}

		// Created under the GUI frame anchor only after all six assets have been loaded one by
		// one.
		GameObject loadedobject = AssetObject.CreateGameObject( "GUI/IllustratedCardBook/IllustratedCardBook.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one );
		yield return loadedobject;

		loadedobject.transform.localPosition = Vector3.zero;

		cardBookUI = loadedobject.GetComponent<GuiIllustratedCardbookUI>();

		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();

		//	BGM 틀기
		MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_03", true );

		//	 화살표 보이게..
		MonoSingleton<GuiFrame>.Instant.ShowBackButton( true );
		//	 메뉴버튼 보이게.
		MonoSingleton<GuiFrame>.Instant.ShowNavigationButton( true );

		// Input is unlocked and the loading bar cleared only once the book UI, music and
		// navigation buttons are in place.
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();

		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();
	}
	
	void OnDestroy()
	{
		//	이벤트리스너 해제.
		DettachEvent();

		//	리소스 삭제
		DestoryResource();
	}

	//	이벤트리스너 등록.
	void AttachEvent()
	{
		if( MonoSingleton<GuiFrame>.Verify() )
		{
			// Each subscription is guarded by Verify. The matching removal in DettachEvent uses
			// the same guard.
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick += OnScreenClickObject;
		}

		if( MonoSingleton<NetworkSession>.Verify() )
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_collection_list_end_event	+= On_rs_collection_end;
		}

		RegisterNetworkEvent();
	}

	//	이벤트리스너 해제
	void DettachEvent()
	{
		if( MonoSingleton<GuiFrame>.Verify() )
		{
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick		-= OnScreenClickObject;
		}

		if( MonoSingleton<NetworkSession>.Verify() )
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_collection_list_end_event	-= On_rs_collection_end;
		}

		UnregisterNetworkEvent();
	}

	void DestoryResource()
	{
		if( MonoSingleton<GuiFrame>.Verify() )
		{
			MonoSingleton<GuiFrame>.Instant.Clear();
		}
	}

	void OnScreenClickObject( GameObject obj )
	{
		// Clicks are matched by object name. Back and home both return to the main lobby.
		if ( obj.name.Equals("ibtn_Dashboard_Back") || obj.name.Equals("ibtn_Dashboard_Home") )
		{
			MonoSingleton<GuiFrame>.Instant.SceneChange(  BattleSword.Scene.MainLobbyScene );
		}
		else if ( obj.name.Equals("ItemSlotUI(New)") )
		{			
			//	카드 정보 보여주기
			if( obj.GetComponent<GuiCardDataSet>().itemData != null )
			{
				// Item data takes precedence. Monster data is shown only when the slot holds no
				// item.
				cardBookUI.ShowCardInfo( obj.GetComponent<GuiCardDataSet>().itemData );
			}
			else
			{
				cardBookUI.ShowCardInfo( obj.GetComponent<GuiCardDataSet>().monsterData );
			}
		}
	}
}
