/*
 * Lets the player pick growth stones from the inventory to feed a target soul card, showing the
 * experience gained and the gold needed for a chosen count. SetTargetSlot must supply the target,
 * and CreateDragItem must build the stone list before any stone click, since OnItemSlotClick reads
 * both the target and the ID-to-slot map. A click fixes per-stone experience and gold and sets the
 * slider to the largest useful count. OnSliderEvent then turns the slider value into totals and
 * the OK button state. Enabling the popup resets it, and the back button or cancel clears it and
 * destroys the generated slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiChoicePopup : GuiPopupBehaviour
{
	private UICollection choicePopupUI;
	//원본
	private SoulCardData targetData = null;
	/// <summary>
	/// Experience per stone after any element bonus, written only by SetLabelConsumeItem.
	/// </summary>
	private double setExpPay = 0;
	/// <summary>
	/// Gold per stone for the current target level; OnSliderEvent multiplies it by the count.
	/// </summary>
	private double setGoldPay = 0;
	/// <summary>
	/// Maps item ID to the slot built for it, so a click can highlight the new stone and reset the
	/// previous one.
	/// </summary>
	private Dictionary<int, GuiItemSlotControl> stoneDict = new Dictionary<int, GuiItemSlotControl>();

	public double SelectItemNeedGold {get;private set;}
	public int SelectItemCount {get;private set;}
	/// <summary>
	/// Zero means no stone is chosen; OnSliderEvent keeps OK disabled while it is zero.
	/// </summary>
	public int SelectItemID {get;private set;}
	public GameObject DragItemObject {get;private set;}

	// Use this for initialization
	void Awake () {
		choicePopupUI = GetComponent <UICollection>();	
	}
	void Start () {
		AttachSliderEvent();
		// Start runs after the first OnEnable, so DefaultState's first call sees this template
		// still null and skips hiding it.
		DragItemObject = choicePopupUI.GetUIGameObject ("Object_SlotUISample");
	}

	private void OnEnable () {
		DefaultState();
		GuiPopupOpen();
	}

	private void OnDisable () {
		GuiPopupClose();
	}

	void OnDestroy ()
	{
		this.stoneDict.Clear();
		DettachSliderEvent();
	}

	protected override bool GuiPopupCancel ()
	{
			OnButtonClick ();
		return(true);
	}

	private void DefaultState ()
	{
		if (null != DragItemObject)
			DragItemObject.SetActive (false);


		// SetLabelConsumeItem with 0 also zeroes setExpPay; the collider and OK button stay off
		// until a stone is clicked.
		if (null != choicePopupUI && true == choicePopupUI.Varify) {
			this.setGoldPay = 0;
			SetSlider (0, 1);
			SetLabelConsumeItem (0, string.Empty, false);
			DisableSlider (false);
			DisableOkButton (false);
			choicePopupUI.SetActive ("MaterialSlotObject", false);
		}
	}	
	/* Drag에 추가했던 아이템을 클릭했을 때 실행되는 함수*/
	private void OnItemSlotClick (GameObject target)
	{
		ItemData itemData = target.GetComponent <GuiCardDataSet>().itemData;
		if (null != itemData) {
			switch (itemData.ItemType) {
			case ItemData.ItemTypes.GrowthStone:
				ItemGrowthStoneData itemGrowthData = (ItemGrowthStoneData)itemData;
				choicePopupUI.SetActive ("MaterialSlotObject", true);
				choicePopupUI.GetUIComponent <GuiCardDataSet>("MaterialSlotObject").AssignItemSlot (itemGrowthData);
				// The indexer throws when the ID was not added by CreateDragItem, so the list must
				// be built first.
				this.stoneDict [itemGrowthData.ID].SetStatePossible ();
				// Only a different earlier selection is reset; clicking the same stone again keeps
				// it highlighted.
				if (0 < this.SelectItemID && this.SelectItemID != itemGrowthData.ID) {
					this.stoneDict [this.SelectItemID].SetStateNothing (false);
				}
				this.SelectItemID = itemGrowthData.ID;
				double needGold = 0;
				double gainEXP = itemGrowthData.Spec.enchantExpValue;
                BS_PET_CARD table = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(this.targetData.TableIndex);
                if (null != table)
                {
                    BS_LEVELUP levelupData = MonoSingleton<Document>.Instant.Table.FindData<BS_LEVELUP>(this.targetData.Data.Spec.level);
                    // The pet table's gold type is 1-based, so type 1 reads element 0 of the level
                    // row; without a pet table the cost stays 0.
                    needGold = levelupData.petLVupNeedGold[table.petLevelupTypeGold - 1];
                    this.SelectItemNeedGold = needGold;
                }
				this.setGoldPay = needGold;
				// Must run before the count below, because it sets setExpPay, including the 1.2
				// bonus when the stone's element matches the card.
				if (itemGrowthData.ElementType == this.targetData.Data.ElementType) {
					SetLabelConsumeItem (gainEXP, itemGrowthData.Name, true);
				} else {
					SetLabelConsumeItem (gainEXP, itemGrowthData.Name, false);
				}
				// Stones needed to fill the remaining experience, rounded up. Example: capacity
				// 1000, current 400, a 100-exp stone with a matching element: 600 / 120 gives 5;
				// with only 3 owned it becomes 3. A result below 1 that does not exceed the owned
				// count becomes 1.
				int maxCount = Mathf.CeilToInt ((targetData.Spec.expCapacity - targetData.Spec.expPoint) / (float)this.setExpPay);
				if (maxCount > itemGrowthData.Count) {
					maxCount = itemGrowthData.Count;
				} else if (1 > maxCount) {
					maxCount = 1;
				}
				// The slider starts full, and the direct call with 1 fills in the totals and OK
				// state at once.
				SetSlider (maxCount, maxCount);
				OnSliderEvent ((float)maxCount / maxCount);
				DisableSlider (true);
				break;
			}
		}
	}
	/* 하단에 있는 뒤로가기 버튼을 클릭했을 때 실행되는 함수*/
	private void OnButtonClick ()
	{
		MonoSingleton<JukeBox>.Instant.Play ("UI_17", false);

		// Clears the target and per-stone costs; SetLabelConsumeItem with 0 also zeroes setExpPay.
		choicePopupUI.SetActive ("MaterialSlotObject", false);
		this.targetData = null;
		this.setGoldPay = 0;
		SetLabelConsumeItem (0, string.Empty, false);
		
		DisableSlider (false);
		DisableOkButton (false);
		GameObject gridObject = choicePopupUI.GetUIGameObject ("Object_DragPanel").GetComponentInChildren <UIGrid>().gameObject;
		// Destroy is deferred to the end of the frame, so childCount and indices stay stable while
		// this loop runs; only slots named by CreateDragItem are removed.
		for (int i = 0; i < gridObject.transform.childCount; i++) {
			if (gridObject.transform.GetChild (i).name.StartsWith ("GrowthStone_")) {
				Destroy (gridObject.transform.GetChild (i).gameObject);
			}
		}

		// Deactivating triggers OnDisable, which closes the popup.
		base.gameObject.SetActive (false);
	}
	/* 드래그 형식에 보여질 아이템 목록을 만드는 함수*/
	public void CreateDragItem ()
	{
		// Clearing the map and selection first means clicks refer only to slots built now; slots
		// from an earlier call are destroyed by OnButtonClick, not here.
		this.stoneDict.Clear ();
		this.SelectItemID = 0;
		GameObject gridObject = choicePopupUI.GetUIGameObject ("Object_DragPanel").GetComponentInChildren <UIGrid>().gameObject;
		/* Slot 위치 초기화 */
		SpringPanel.Begin (choicePopupUI.GetUIGameObject ("Object_DragPanel"), Vector3.zero, 100f);
		/* ItemGrowthStone 아이템 목록을 새로 만들기 전에 기존 로드 했던 정보를 지우고 다시 로드한다.*/ 
		List<ItemData> itemList = new List<ItemData>();
		// Only growth stones from the account inventory are collected, and null entries are
		// skipped.
		for (int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.DataCount; i++) {
			ItemData item = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.GetData (i);
			
			if (null != item) {
				switch (item.ItemType) {
				case ItemData.ItemTypes.GrowthStone:
					itemList.Add (item);
					break;
				}
			}
		}
		// Sorted highest enchant experience first, with ties broken by element.
		itemList.Sort(new CompareGrowthStone());
		int index = 0;
		for (int i = 0; i < itemList.Count; ++i) {
			ItemData item = itemList[i];
			if (null != item) {
				switch (item.ItemType) {
				case ItemData.ItemTypes.GrowthStone:
					GameObject go = (GameObject)AssetObject.CreateGameObject (DragItemObject);
					// The pre-increment numbers slots from 1, and this prefix is what
					// OnButtonClick matches when deleting.
					go.name = "GrowthStone_" + ++index;
					go.transform.parent = gridObject.transform;
					go.transform.localPosition = Vector3.zero;
					go.transform.localScale = Vector3.one;
					go.SetActive (true);
					go.GetComponent <UIDragPanelContents>().draggablePanel = choicePopupUI.GetUIGameObject ("Object_DragPanel").GetComponent<UIDraggablePanel>();
					// Add throws if two inventory entries share an ID.
					this.stoneDict.Add (item.ID, go.GetComponent <GuiCardDataSet>().AssignItemSlot (item));
					// Called after each slot, so the grid is laid out again once per stone.
					gridObject.GetComponent <UIGrid>().Reposition ();
					break;
				}
			}
		}
	}
		/* 슬라이더 바 제어 및 출력 */
	public void SetSlider (float current, float max)
	{
		choicePopupUI.GetSliderSingle ("Slider_Count").InitSlider (current, max);
		choicePopupUI.GetLabel ("Label_CountValue").text = " : " + current.ToString ();
		// Truncates the float value to the count used by the totals.
		SelectItemCount = (int)current;
	}
	/* Passive Slot 에 출력 : 육성할 대상 */
	public void SetTargetSlot (SoulCardData data)
	{
		this.targetData = data;
		choicePopupUI.SetActive ("Object_TargetSlot", true);
		choicePopupUI.GetUIComponent <GuiCardDataSet>("Object_TargetSlot").AssignMonsterSlot (data).SetStateNothing (false);
	}
	/* "능력치를 상승시킬 아이템을 선택하세요"의 Text 변경 */
	public void SetLabelSubject (string text)
	{
		choicePopupUI.GetLabel ("Label_Subject").text = text;
	}
	/* "<치유의 반지>의 Exp 상승 가치는" 의 Text 변경 */
	public void SetLabelItemName (string text)
	{
		choicePopupUI.GetLabel ("Label_ItemName").text = text;
	}
	/* 아이템의 정보 출력 */
	public void SetLabelConsumeItem (double expPay, string itemName, bool isSame)
	{
		var labels = choicePopupUI.GetUIGameObject ("Object_ChoiceLabels").GetComponentsInChildren <UILabel>();
		foreach (UILabel label in labels) {
			if (label.name.Equals ("txt_ExpPay")) {
				if (isSame) {
					label.text = GlobalUtility.Add2Comma (expPay) + "  [ff5b02](X1.2)[-]";
					// 1.2f is a float, so 100 becomes about 120.0000048 rather than exactly 120;
					// OnSliderEvent rounds the product.
					this.setExpPay = expPay * 1.2f;
				} else {
					label.text = GlobalUtility.Add2Comma (expPay);
					this.setExpPay = expPay;
				}
			} else if (label.name.Equals ("txt_ItemName")) {
				label.text = itemName;
			}
		}
	}
	private void SetLabelResultPay (double expPay, double goldPay, bool goldOver)
	{
		var labels = choicePopupUI.GetUIGameObject ("Object_ChoiceLabels").GetComponentsInChildren <UILabel>();
		foreach (UILabel label in labels) {
			if (label.name.Equals ("txt_ResultExpPay")) {
				label.text = "Exp " + GlobalUtility.Add2Comma (expPay);
			} else if (label.name.Equals ("txt_ResultGoldPay")) {
				// goldOver selects the other color tag for the gold total; experience has no color
				// tag.
				label.text = (true == goldOver ? "[ff0000]" : "[ffb400]") + GlobalUtility.Add2Comma (goldPay) + "[-]";
			}
		}
	}
	/* 아이템 개수를 증감하는 슬라이더 Collider 제어 */
	private void DisableSlider (bool sw)
	{
		// sw is the enabled state, so true makes the slider draggable.
		choicePopupUI.GetSliderSingle ("Slider_Count").GetComponent <BoxCollider>().enabled = sw;
	}
	/* 확인 버튼 제어 */
	private void DisableOkButton (bool sw)
	{
		var okButton = choicePopupUI.GetImageButton ("Button_Ok");
		// true enables the button; the label keeps the same localized text and only its color tag
		// changes.
		okButton.isEnabled = sw;
		if (sw) {
			okButton.GetComponentInChildren <UILabel>().text = "[fff1bf]" + Localization.instance.Get("10049") + "[-]";
		} else {
			okButton.GetComponentInChildren <UILabel>().text = "[6f6f6f]" + Localization.instance.Get("10049") + "[-]";
		}
	}

	private void AttachSliderEvent ()
	{
		choicePopupUI.GetSliderSingle ("Slider_Count").eventOnValueChange += OnSliderEvent;
	}

	private void DettachSliderEvent ()
	{
		choicePopupUI.GetSliderSingle ("Slider_Count").eventOnValueChange -= OnSliderEvent;
	}

	private void OnSliderEvent (float value)
	{
		// value is the slider fraction; for example, Max 5 and value 0.6 give 3 stones.
		int current = Mathf.RoundToInt (choicePopupUI.GetSliderSingle ("Slider_Count").Max * value);
		choicePopupUI.GetLabel ("Label_CountValue").text = " : " + current.ToString ();
		SelectItemCount = current;
		// These locals hide the fields of the same name; gold is count × per-stone gold, and
		// experience is rounded to a whole number.
		var setGoldPay = this.SelectItemCount * this.setGoldPay;
		var setExpPay = Mathf.RoundToInt ((float)(SelectItemCount * this.setExpPay));
		// With no count or no selected stone, the totals still show and OK stays off.
		if (0 == SelectItemCount || 0 == SelectItemID) {
			SetLabelResultPay (setExpPay, setGoldPay, false);
			DisableOkButton (false);
		} else {
			// Both branches enable OK; when the account holds less gold than the total, only the
			// gold label's flag changes.
			if (MonoSingleton<NetworkSession>.Instant.Data.Account.Gold >= setGoldPay) {
				// 통화량 충족 하루, OK 버튼 활성
				SetLabelResultPay (setExpPay, setGoldPay, false);
				DisableOkButton (true);
			} else {
				// 통화량 미비, 텍스트컬러 변경
				SetLabelResultPay (setExpPay, setGoldPay, true);
				DisableOkButton (true);
			}
		}
	}
		
	class CompareGrowthStone : System.Collections.Generic.IComparer<ItemData>
	{
		/// <summary>
		/// Non-growth-stone items count as 0 experience and element 1. Higher experience sorts
		/// first, and equal experience puts the lower element value first. Equal experience and
		/// element still returns 1, never 0.
		/// </summary>
		public int Compare(ItemData A, ItemData B){
			int ret = 0;
			int AExp=0, BExp=0;
			int AElement=1, BElement=1;
			if (A.ItemType == ItemData.ItemTypes.GrowthStone && B.ItemType == ItemData.ItemTypes.GrowthStone){
				ItemGrowthStoneData AItem = (ItemGrowthStoneData)A;
				ItemGrowthStoneData BItem = (ItemGrowthStoneData)B;
				AExp = AItem.Spec.enchantExpValue;
				BExp = BItem.Spec.enchantExpValue;
				AElement = (int)AItem.ElementType;
				BElement = (int)BItem.ElementType;
			}
			if (AExp == BExp)
				ret = (AElement < BElement)? -1: 1;
			else
				ret = (AExp > BExp)? -1: 1;
			
			return ret;
		}
	}

}
