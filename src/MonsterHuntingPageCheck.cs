using UnityEngine;
using System.Collections;

/// <summary>
/// Follows the page centered by UICenterOnChild and refreshes the card-hunting panel whenever it
/// changes.
/// </summary>
public class MonsterHuntingPageCheck : MonoBehaviour {

	#region 멤버 변수
	private GameObject selectPiecePanelObject;
	private UICenterOnChild centerChild;
	public bool OnEnableSwitch {get;set;}

	#region Profile
	#endregion
	#endregion
	#region 멤버 함수
	#region MonoBehaviour method
	
	private void Awake()
	{
		centerChild = this.GetComponent<UICenterOnChild>();
		return;
	}

	private void Update()
	{
		if (selectPiecePanelObject != centerChild.centeredObject)
		{
			selectPiecePanelObject = centerChild.centeredObject;
			// Page panels must be named with a trailing "_" and number; the text after the last
			// underscore is parsed, and non-numeric text throws.
			string selectPageNumWord = selectPiecePanelObject.name.Remove(0, selectPiecePanelObject.name.LastIndexOf('_') + 1);
			int selectPageNum = System.Convert.ToInt32(selectPageNumWord);
			if (OnEnableSwitch)
			{
				// OnEnable 상태에서 Update가 호출 되는 것을 구분하는 것이 확실치 않아, Start, OnEnable, OnDisable 호출 이 후 작동
				// 사이에 있는 Update 호출에서만 저장.
				ScriptSingleton<PlayerSetting>.Instant.SetInt("CardHuntingPanleNumber", selectPageNum - 1);
			}
			GuiCardHunting guiCardHunting = NGUITools.FindInParents<GuiCardHunting>(gameObject);

			StartCoroutine(OnFirstClick());

			guiCardHunting.SetFocusPageChecker(selectPageNum);
			guiCardHunting.DeleteVSUser();

			// monsterHuntingInfoPanel 갱신.
			SoulPieceGroup group = selectPiecePanelObject.GetComponent<MonsterHuntingPieceRoot>().pieceGroup;
			if (group != null)
			{
				SoulCardData card = null;
				BS_PET_CARD bsData = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(group.MonsterIndex);
				// A local card at the table's maximum pet level is built only to show the card
				// preview.
				card = NetworkSession.Instant.Data.CreateLocalSoulCard(group.MonsterIndex, 0, bsData.petMaxLevel, 0);
				guiCardHunting.SetLabelCardName(group.Name);
				guiCardHunting.monsterCardUI.AssignMonsterCard(card, true);
			}
			// pvp 관련
			guiCardHunting.SendMessage("ShowLockComment", !NetworkSession.Instant.Data.WorldMapData.IsBossClear(selectPageNum - 1), SendMessageOptions.DontRequireReceiver);

			return;	
		}
		return;
	}
	#endregion

	/// <summary>
	/// 클릭 하기 전에 체크할 수 있게 딜레이를 0.35초 걸어줌.
	/// </summary>
	IEnumerator OnFirstClick()
	{
		// 이 딜레이 구문 없이 하고 싶으면 puchView Update를 보세요.
		yield return new WaitForSeconds(0.35f);
		// Each page must have a child named "CardPice1"; after the 0.35 s delay the current
		// centered page is used, not the one that started the coroutine.
		GameObject firstCheck	= selectPiecePanelObject.transform.FindChild("CardPice1").gameObject;
		// 빈번한 호출이 발생하여 딜레이 처리
		NGUITools.FindInParents<GuiCardHunting>(gameObject).SendMessage("OnClickCardPiece", firstCheck, SendMessageOptions.DontRequireReceiver);

		yield break;
	}
}
#region SubClass

#endregion
#endregion
