/*
 * Collects up to eight soul cards for a bulk sale, shows each in a slot with the summed sale
 * price, and sends the sale request. Cards enter through OpenMixSellPopup and PushMixSellData and
 * leave through PopMixSellData or a slot click. Every change calls RefreshSlotData, which redraws
 * the slots and recomputes the gold total and the button state. A sale containing a grade 4 card
 * asks for confirmation first, and the dialog's answer arrives in ReceiveSellMessage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuiSoulCardMixSellPopup : GuiPopupBehaviour
{
    /// <summary>
    /// Account gold as read right after the sell request is sent.
    /// </summary>
    public long             SavedTotalGoldAmount { get; set; }
    
    private UICollection    mixSellUI;
    
    private GuiSoulCardMixSellPopupManager  manager;
    
    /// <summary>
    /// Cards chosen for sale, in the order added; slot i+1 shows entry i.
    /// </summary>
    private List<SoulCardData> mixSellList = new List<SoulCardData>();
    
    private readonly int MAX_SLOT = 8;
    
    void Awake()
    {
        mixSellUI = GetComponent<UICollection>();
    }
    
    void OnDestroy()
    {
        mixSellList.Clear();
        
        mixSellList = null;
    }
    
    void OnEnable()
    {
        GuiPopupOpen();
    }
    
    void OnDisable()
    {
        GuiPopupClose();
    }
    
    /// <summary>
    /// Cancel is reported to the manager when one is set; returns true in either case.
    /// </summary>
    protected override bool GuiPopupCancel () 
    {
        if(manager != null)
        {
            manager.PushMixSellPopupClose();
        }
        
        return true;
    }
    
    public void SetManager(GuiSoulCardMixSellPopupManager manager)
    {
        this.manager = manager;
    }
    
    /// <summary>
    /// Activating the object runs OnEnable, which opens the popup, before the list is reset to just
    /// the given card.
    /// </summary>
    public void OpenMixSellPopup(SoulCardData firstData)
    {
        gameObject.SetActive(true);
        
        mixSellList.Clear();
        
        PushMixSellData(firstData);
    }
    
    /// <summary>
    /// Adds a card when it is non-null and fewer than MAX_SLOT are held; otherwise returns false,
    /// so a ninth card is refused.
    /// </summary>
    public bool PushMixSellData(SoulCardData data)
    {
        if(data != null && mixSellList.Count < MAX_SLOT)
        {
            mixSellList.Add(data);
            
            RefreshSlotData();
            
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Removes the held card with the same ID as data, so a different SoulCardData object for the
    /// same card also matches. Returns false for null, an empty list or an ID not held.
    /// </summary>
    public bool PopMixSellData(SoulCardData data)
    {
        if(data != null && mixSellList.Count > 0)
        {
            SoulCardData targetData = null;

            foreach(SoulCardData TempData in mixSellList)
            {
                if(TempData.ID == data.ID)
                {
                    targetData = TempData;
                    break;
                }
            }
            
            if(mixSellList.Remove(targetData))
            {
                RefreshSlotData();
                
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Matches by ID only, like PopMixSellData.
    /// </summary>
    public bool IsContainData(SoulCardData data)
    {
        bool result = false;
        
        foreach(SoulCardData TempData in mixSellList)
        {
            if(TempData.ID == data.ID)
            {
                result = true;
                break;
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// Slot objects are named Object_Slot_1 to Object_Slot_8. Slot i+1 shows list entry i, later
    /// slots are hidden, and missing slot objects are skipped.
    /// </summary>
    public void RefreshSlotData()
    {
        for(int i = 0; i < MAX_SLOT; ++i)
        {
            GameObject slotObj = mixSellUI.GetUIGameObject("Object_Slot_" + (i + 1).ToString());
            
            if(slotObj != null)
            {
                if(i < mixSellList.Count)
                {
                    slotObj.gameObject.SetActive(true);
                    
                    GuiItemSlotControl slotControl = slotObj.GetComponent<GuiCardDataSet>().AssignMonsterSlot(mixSellList[i]);
                    
                    slotControl.SetActiveEquipComment(false);
                    
                    slotControl.SetStateNothing(false);
                }
                else
                {
                    slotObj.gameObject.SetActive(false);
                }
            }
        }
        
        SetResultGoldPay();
    }
    
    /// <summary>
    /// Sums spec.price into a long before formatting; for example, prices 1200 and 800 pass 2000 to
    /// Add2Comma.
    /// </summary>
    private void SetResultGoldPay()
    {
        UILabel costText = mixSellUI.GetLabel("Label_ResultGoldPay");
        
        if(costText != null)
        {
            if(mixSellList.Count > 0)
            {
                long totalGold = 0;

                for(int i = 0; i < mixSellList.Count; ++i)
                {
					SoulCardSpec spec = mixSellList[i].Spec;
					
                    totalGold += (spec.price);
                }
                
                costText.text = GlobalUtility.Add2Comma(totalGold);

                // The bulk sell button is enabled only with more than three cards. Four cards pass
                // true, which DisableButton writes straight into isEnabled; an empty list disables
                // it.
                if(mixSellList.Count > 3)
                {
                    DisableBulkSellButton(true);
                }
                else
                {
                    DisableBulkSellButton(false);
                }
            }
            else
            {
                costText.text = "0";
                
                DisableBulkSellButton(false);
            }
        }
    }
    
    private void DisableBulkSellButton(bool sw)
    {
        DisableButton(mixSellUI.GetImageButton("Button_BulkSell"), sw);
    }
    
    /// <summary>
    /// sw is written to isEnabled unchanged, so true enables the button; the label color helper,
    /// when present, gets the same value.
    /// </summary>
    private void DisableButton(UIImageButton button, bool sw)
    {
        button.isEnabled = sw;
        
        UIButtonLabelColor color = button.GetComponent<UIButtonLabelColor>();
        
        if(color != null)
        {
            color.OnDisableColorAll(sw);
        }
    }
    
    /// <summary>
    /// Clicking a filled slot takes that card out of the sale and asks the parent soul card UI to
    /// regenerate its drag panel.
    /// </summary>
    private void OnClickSlots(GameObject target)
    {
        GuiCardDataSet data = target.GetComponent<GuiCardDataSet>();
        
        if(data != null && data.monsterData != null)
        {
            if(PopMixSellData(data.monsterData))
            {
                GuiSoulCardUI soulCardUI = NGUITools.FindInParents<GuiSoulCardUI>(gameObject);

                if(soulCardUI != null)
                {
                    soulCardUI.SendGernerateMessageForDragPanel();
                }
            }
        }
    }
       
    private void OnClickBulkSell()
    {
        if(IsContainPremium())
        {
            // ReceiveSellMessage is the callback named for this dialog; the sale is sent only on
            // OK.
            MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, "ReceiveSellMessage", Localization.instance.Get("10420"), Localization.instance.Get("10421"), MESSAGE_TYPE.TYPE_OK_CANCLE, Localization.instance.Get("10050"), Localization.instance.Get("10044") );
        }
        else
        {
            SendSellPacket();
        }
    }
    
    private bool IsContainPremium()
    {
        foreach(SoulCardData data in mixSellList)
        {
			SoulCardSpec spec = data.Spec;
			
            if(spec.grade == 4)//Premium
            {
                return true;
            }
        }
        
        return false;
    }
    
    private void ReceiveSellMessage(DLG_EVENT msg)
    {
        if(msg == DLG_EVENT.MESSAGE_OK)
        {
            SendSellPacket();
        }
    }
    
    /// <summary>
    /// Sends one entry per held card, each with condition value 1, after calling the UIBlind Lock.
    /// Nothing is sent for an empty list.
    /// </summary>
    private void SendSellPacket()
    {
        List<int> ids = new List<int>();
        
        List<uint> conditions = new List<uint>();
        
        foreach(SoulCardData data in mixSellList)
        {
            ids.Add(data.ID);
                        
            conditions.Add((uint)1);
        }
        
        if(ids.Count > 0 && conditions.Count > 0)
        {
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

            MonoSingleton<NetworkSession>.Instant.On_rq_item_list_sell(3, ids, conditions);

            SavedTotalGoldAmount = MonoSingleton<NetworkSession>.Instant.Data.Account.Gold;
        }
    }
}
