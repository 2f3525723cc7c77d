 /*
  * Shows a popup for selling one soul card. SetSellSlot fills the slot display and card name from
  * the card data, and SetSellLabel shows the result text after passing it through
  * GlobalUtility.Add2Comma. Enabling the object opens it through the popup base class, and
  * disabling it closes it.
  */
 using UnityEngine;

public class GuiMonsterSellPopup : GuiPopupBehaviour
{
	private UICollection cardSellPopupUI;

	private void Awake()
	{
		cardSellPopupUI = GetComponent<UICollection>();
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
	}

	private void OnEnable()
	{ 
		GuiPopupOpen();
	}

	private void OnDisable()
	{
		GuiPopupClose();
	}

	/// <summary>
	/// Cancel goes through OnButtonClose, so deactivating the object runs OnDisable, which in turn
	/// calls GuiPopupClose.
	/// </summary>
	protected override bool GuiPopupCancel()
	{
		OnButtonClose(null);
		return true;
	}
	//판매 슬롯 초기화.
	public void SetSellSlot(SoulCardData data)
	{
		//보유모드, shop모드 소울카드 판매 밑 합성 오브젝트를 통해 표시 셋팅.
		cardSellPopupUI.GetUIComponent<GuiCardDataSet>("Object_SellSlot").
			AssignMonsterSlot(data).
			SetStateNothing(false);
		
		//카드 이름 셋팅
		cardSellPopupUI.SetLabel("Label_CardName", data.Name);
	}

	public void OnButtonClose(GameObject obj)
	{
		gameObject.SetActive(false);
	}

	public void SetSellLabel(string result)
	{
		cardSellPopupUI.SetLabel("Label_Result", GlobalUtility.Add2Comma(result));
	}

	private void DisableButton(UIImageButton button, bool sw)
	{
		button.isEnabled = sw;
		UIButtonLabelColor tempButton = button.GetComponent<UIButtonLabelColor>();
		if(tempButton != null)
			tempButton.OnDisableColorAll(sw);
	}
}
