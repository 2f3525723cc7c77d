/*
 * Shows one card piece slot. SetPieceData stores the data, and ApplyData draws the icon and then
 * either the amount or, when locked, a count of 0 with the lock sprite. SetLabelNoticeCount
 * decides the covers: a count above 0 shows the badge and the have cover, and 0 or less shows the
 * not-have cover. Focus starts off in Start.
 */
using UnityEngine;

public class MonsterHuntingPieceItem : MonoBehaviour
{
	#region 멤버 변수
	private UICollection cardPieceItemUI;
	public SoulPieceData	pieceData	{get; private set;}
	#endregion
	#region 멤버 함수
	#region MonoBehaviour method

	private void Awake()
	{
		cardPieceItemUI = this.GetComponent<UICollection>();
		return;
	}

	private void Start()
	{
		SetActiveFocus(false);
		return;
	}

	private void OnDestroy()
	{
		return;
	}
	#endregion
	/// <summary>
	/// 카드 조각 데이타를 할당.
	/// </summary>
	public void SetPieceData(SoulPieceData pieceData)
	{
		this.pieceData = pieceData;
		return;
	}
	
	/// <summary>
	/// 카드 조각 데이타로 표현.
	/// </summary>
	public void ApplyData(bool isLock)
	{
		SetPieceIcon(pieceData.Resource.iconPath);
		// lock이 열려있으면 갯수 표시. lock이 잠겨 있으면 0으로 초기화.
		if (!isLock)
		{
			SetLabelNoticeCount(pieceData.Amount);
			SetActiveLock(false);
		}
		else
		{
			SetLabelNoticeCount(0);
			SetActiveLock(true);
		}

		return;
	}
	
	/// <summary>
	/// 해당 조각 아이콘을 로드.
	/// </summary>
	/// <param name="IconPath">Icon path.</param>
	public void SetPieceIcon(string IconPath)
	{
		Texture2D texture = null;
		////로드가 안되어 있는 파일이 있으면, 로드.
		texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(IconPath) as Texture2D;
		if (texture == null)
			texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset("ICON/CARDPIECE/CARDPIECE_WRBOSS_01_1.png") as Texture2D;
		cardPieceItemUI.GetUIComponent<UITexture>("Texture_Icon").mainTexture = texture;
		return;
	}

	public void SetActiveNotHave(bool sw)
	{
		cardPieceItemUI.GetSprite("Sprite_NotHave").enabled = sw;
		// The have cover next to it is always set to the opposite of the not-have sprite.
		cardPieceItemUI.GetSprite("Sprite_NotHave").transform.parent.FindChild("2.PieceCover_have ( Sprite )").GetComponent<UISprite>().enabled = !sw;
		return;
	}
	
	public void SetActiveFocus(bool sw)
	{
		cardPieceItemUI.GetSprite("Sprite_Focus").enabled = sw;
		return;
	}
	
	public void SetActiveLock(bool sw)
	{
		cardPieceItemUI.GetSprite("Sprite_Lock").enabled = sw;
		return;
	}
	
	public void SetActiveNotice(bool sw)
	{
		cardPieceItemUI.GetLabel("Label_NoticeCount").enabled = sw;
		cardPieceItemUI.GetLabel("Label_NoticeCount").transform.parent.FindChild("NoticeNumberBg ( Sprite )").GetComponent<UISprite>().enabled = sw;
		return;
	}

	public void SetLabelNoticeCount(int count)
	{
		if (count > 0)
		{
			SetActiveNotice(true);
			SetActiveNotHave(false);
		}
		else
		{
			SetActiveNotice(false);
			SetActiveNotHave(true);
		}
		// The text is written even when the badge is hidden.
		cardPieceItemUI.GetLabel("Label_NoticeCount").text = count.ToString();
		return;
	}
	#endregion

	#region SubClass
	#endregion
}
