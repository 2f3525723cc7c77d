/*
 * Shows a buy-confirmation popup for a shop item and sends the purchase request when the player
 * confirms. OpenBuyPopup stores the item and chooses the event price list while the item's sale
 * timer runs, or the normal list otherwise. It fills the GuiNormalBuyPopup with up to two priced
 * buttons and passes itself in as the callback. NormalBuyPopupOK later reads the stored item, so
 * OpenBuyPopup must run first. It maps the pressed button to a payment slot and routes the request
 * to the tutorial while one plays, or else to the network session.
 */
using UnityEngine;
/// <summary>
/// 상점 일반 구매 팝업창을 열기 위해 제작
/// </summary>
public class NewShopSceneNormalBuyPopup : MonoBehaviour, NormalBuyPopupInterface {
	/// <summary>
	/// Taken from the same GameObject in Awake, so the GuiNormalBuyPopup must sit on this object.
	/// </summary>
	GuiNormalBuyPopup normalBuyPopup;
	/// <summary>
	/// Holds the item from the latest OpenBuyPopup call, which NormalBuyPopupOK relies on.
	/// </summary>
	ShopItem itemData;

	void Awake()
	{
		// 일반 팝업창
		normalBuyPopup = GetComponent<GuiNormalBuyPopup>();
	}

	public void NormalBuyPopupOK( bool leftClick )
	{
		// An item index of zero or below sends no request.
		if( itemData.index > 0 )
		{
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock( 0.0f );
											
			// 판매 중인지 확인
			bool isSalePeriod = MonoSingleton<UIGlobalTimer>.Instant.IsPlaying( MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix + itemData.index );
			// 기간제 상품 판매 중인지 확인
			bool isItemPeriod = MonoSingleton<UIGlobalTimer>.Instant.IsPlaying( MonoSingleton<UIGlobalTimer>.Instant.PeriodItemPrefix + itemData.index );
			
			long price = 0;
			// Left click uses payment slot 1 and right click slot 0, matching OpenBuyPopup, which
			// fills the right button from index 0 and the left from index 1.
			int type = leftClick == true ? 1 : 0;
			// The event index is set when either timer runs, but only the sale timer changes the
			// price below. For example, item 42 with only a period timer sends eventIndex 42 with
			// the normal-list price.
			int eventIndex = ( isSalePeriod == true || isItemPeriod == true ) ? itemData.index : 0;
			
			if( isSalePeriod == true )
			{
				price = itemData.eventPaymentList[type].cost;
			}
			else
			{
				price = itemData.normalPaymentList[type].cost;
			}
			
			// The tutorial path takes a fixed 2 in place of the price and event data.
			if( MonoSingleton<Tutorial>.Instant.IsPlaying )
			{
				MonoSingleton<Tutorial>.Instant.On_rq_purchase_item_GrowthStone( itemData.index, type, 2 );
			}
			else
			{
				MonoSingleton<NetworkSession>.Instant.On_rq_purchase_item( itemData.index, type, 0, eventIndex, price );
			}			
		}	
	}
	public void NormalBuyPopupClose(){}
	
	public void PopupClose()
	{		
		gameObject.SetActive( false );
		
		// 버튼 보이스
		MonoSingleton<JukeBox>.Instant.Play( "UI_17", false );
	}
	
	public void OpenBuyPopup( ShopItem itemData )
	{
		this.itemData = itemData;
			
		Localization localization = Localization.instance;
				
		// 타이틀 명
		string title = localization.Get( "10246" );				
		// 아이템 명 노출
		string itemName = null;
		
		// 우측 버튼에 출력될 상품의 코스트
		string rightCost = string.Empty;
		string leftCost = string.Empty;
		
		// 판매 중인 상품인지 체크
		string guiGlobalTimerKey = null;
		if( MonoSingleton<UIGlobalTimer>.Verify() == true )
		{
			guiGlobalTimerKey = MonoSingleton<UIGlobalTimer>.Instant.SaleItemPrefix + itemData.index;
		}
		// 보유 개수 및 금액 정보 추가
		string amountDescription = itemData.isDirectGacha == true || itemData.isBuffItem == true || itemData.isSexChange == true ?
			string.Empty : " " + itemData.amountDescription;
		// The colour tag from GetTextColor is closed by "[-]". For a Gold item "Pack" with amount
		// text "x10", this gives "[ffb400]Pack[-] x10". Direct gacha, buff and sex-change items
		// drop the amount text.
		itemName = GetTextColor( itemData.category ) + itemData.name + "[-]" + amountDescription;
					
		// 코스트 : 일반구입, 이벤트 구입시 코스트 분류 및 아이템 명 구분
		ShopPayment.Types rightCurrency = ShopPayment.Types.None;
		ShopPayment.Types leftCurrency = ShopPayment.Types.None;
		long rightCost_int = 0;
		long leftCost_int = 0;
		// 버튼타입
		GuiNormalBuyPopup.ButtonType buttonType = GuiNormalBuyPopup.ButtonType.USE_CANCEL;
		if( MonoSingleton<UIGlobalTimer>.Verify() == true && MonoSingleton<UIGlobalTimer>.Instant.IsPlaying( guiGlobalTimerKey ) )
		{
			// 이벤트구입
			if( itemData.eventPaymentList.Count > 0 )
			{
				rightCurrency = itemData.eventPaymentList[0].type;
					
				rightCost_int = itemData.eventPaymentList[0].cost;
				rightCost = GlobalUtility.Add2Comma( itemData.eventPaymentList[0].cost ) + " " + localization.Get( "10247" );
				
				// 2개 종류
				if( itemData.eventPaymentList.Count == 2 )
				{
					leftCurrency = itemData.eventPaymentList[1].type;
					
					leftCost_int = itemData.eventPaymentList[1].cost;
					leftCost = GlobalUtility.Add2Comma( itemData.eventPaymentList[1].cost ) + " " + localization.Get( "10247" );
							
					// Two prices fill both buttons and use NOT_USE_CANCEL. One price uses
					// USE_CANCEL. An empty list leaves currency None, empty cost text and
					// USE_CANCEL.
					buttonType = GuiNormalBuyPopup.ButtonType.NOT_USE_CANCEL;
				}
				else
				{
					buttonType = GuiNormalBuyPopup.ButtonType.USE_CANCEL;
				}				
			}			
			
		}
		else
		{
			if( itemData.normalPaymentList.Count > 0 )
			{
				rightCurrency = itemData.normalPaymentList[0].type;
				
				rightCost_int = itemData.normalPaymentList[0].cost;
				rightCost = GlobalUtility.Add2Comma( itemData.normalPaymentList[0].cost ) + " " + localization.Get( "10247" );
				
				// 2개 종류
				if( itemData.normalPaymentList.Count == 2 )
				{
					leftCurrency = itemData.normalPaymentList[1].type;
	
					leftCost_int = itemData.normalPaymentList[1].cost;
					leftCost = GlobalUtility.Add2Comma( itemData.normalPaymentList[1].cost ) + " " + localization.Get( "10247" );
					
					buttonType = GuiNormalBuyPopup.ButtonType.NOT_USE_CANCEL;
				}	
				else
				{
					buttonType = GuiNormalBuyPopup.ButtonType.USE_CANCEL;
				}
			}		
		}
					
		// 상품 이름 앞 이미지 path
		string icon_path = itemData.iconPath.Replace( "CARD", "ICON" );
		// 확인창 텍스트
		string discription = localization.Get( "10250" );
		
		// 확인창 팝업
		normalBuyPopup.OpenPopup( title, 
							icon_path,
							itemName, 
							discription, 
							rightCurrency, 
							rightCost, 
							leftCurrency, 
							leftCost, 
							GuiNormalBuyPopup.ContextType.WITH_ICON, 
							buttonType,
							this );
		
		// The raw costs go to the buttons separately from the formatted text, so each button can
		// be checked against its currency.
		normalBuyPopup.CheckCostRightButton( rightCurrency, rightCost_int );
		normalBuyPopup.CheckCostLeftButton( leftCurrency, leftCost_int );
		
		// 인스턴스 코멘트 영역
		normalBuyPopup.SetLabelInstantComment( itemData.useDescription );
	}
	
	/// <summary>
	/// Maps a shop category to an NGUI colour tag; any category other than Gold, Ruby or Diamond
	/// gets white.
	/// </summary>
	public static string GetTextColor( ShopCategory cotegory )
	{
		string result = string.Empty;
			
		switch( cotegory )
		{
		case ShopCategory.Gold:
			result = "[ffb400]";		// 골드의 폰트 색상
			break;
		case ShopCategory.Ruby:
			result = "[ff7676]";		// 루비의 폰트 색상
			break;
		case ShopCategory.Diamond:
			result = "[cd93ff]";		// 다이아의 폰트 색상
			break;
		default:
			result = "[ffffff]";		// 알 수 없는 재화의 폰트 색상
			break;
		}
		
		return result;
	}
	
}
