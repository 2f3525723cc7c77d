/// <summary>
/// Values follow declaration order from 0. Inserting a member shifts every later category.
/// </summary>
public enum ShopCategory
{
	DirectBuy = 0,	// 다이렉트 구매 아이템
	Gacha,			// 개비노아 가챠
	Item,			// 골드, 루비로 사는 초, 중급 회복약
	Gold,			// 실제돈주고 골드 구입
	Diamond,		// 실제돈주고 다이아 구입
	Ruby			// 실제돈주고 루비 구입
}
