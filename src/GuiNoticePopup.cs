/*
 * Shows a notice popup with a title and message and either one center button, Ok and Cancel
 * buttons, or no buttons, and reports presses through the eventButtonClick and eventButtonCancel
 * events. A static count of live instances, raised in Awake and lowered in OnDestroy, places each
 * newer popup slightly closer on z and higher in UI depth. OnEnable and OnDisable hook into
 * GuiPopupBehaviour's open and close, using its Ex variants after RegisterCustomGuiPopupClose.
 * CloseTimeDlg starts a 1.5-second timer that Update uses to confirm and close the MessageDlg
 * singleton.
 */
using UnityEngine;
using System;

public class GuiNoticePopup : GuiPopupBehaviour
{

    /// <summary>
    /// Handlers receive the current title label text and the button object that was pressed.
    /// </summary>
    public delegate void PopupButtonClick(string title, UnityEngine.GameObject target);
	
    public delegate void PopupButtonCancel();

    //====================================================================================================
    // 설정값.
    //====================================================================================================
    #region 설정값.

    public enum BtnCount
    {
        /// <summary>
        /// One shows only Button_Center; Two shows Button_Ok and Button_Cancel.
        /// </summary>
        One = 0, 
        Two = 1,
    }

    public enum BtnType
    {
        Ok = 0, 
        Cancel = 1, 
        Center = 2,
    }

    #endregion
	
    //====================================================================================================
    // 이벤트 관련 멤버 변수.
    //====================================================================================================
    #region 이벤트 관련 멤버 변수.

    private GameObject popupObject;
    private UICollection collectionData;
	/// <summary>
	/// A zero Ticks value means the auto-close timer is idle; CloseTimeDlg starts it.
	/// </summary>
	private DateTime messageDisplayTimerDate;
    /// <summary>
    /// Chooses which GuiPopupBehaviour close call OnDisable makes.
    /// </summary>
    private bool customFlagGuiPopupCloseOn = false;
    /// <summary>
    /// Seconds Update waits after CloseTimeDlg before it confirms and closes the MessageDlg.
    /// </summary>
    private readonly float MessageDisplayTime = 1.5f;

    #endregion

    //====================================================================================================
    // 이벤트 관련 멤버 함수.
    //====================================================================================================
    #region MonoBehaviour 멤버 함수.

    public static int PopupOpenCount 
    { 
        get; 
        private set; 
    }

    void Awake()
    {
        popupObject = this.gameObject;
        collectionData = popupObject.GetComponent<UICollection>();

			
        // Counts this instance too, so Start sees at least 1.
        PopupOpenCount++;
    }

    void Start()
    {
        // The first popup sits at z -634 with depth 600; the third open at Start sits at z -636
        // with depth 660, one unit closer and 30 depth higher for each popup.
        popupObject.transform.localPosition = new Vector3( 0.0f, 0.0f, -634.0f - (float)(PopupOpenCount - 1));
        UIAccumulatedDepth accumulatedDepth = AssetObject.FindComponent<UIAccumulatedDepth>(popupObject);

        if (accumulatedDepth != null)
        {
            accumulatedDepth.AdjustDepth(600 + (PopupOpenCount - 1) * 30);
        }
    }

    void OnDestroy()
    {
        PopupOpenCount--;
    }

    void OnEnable()
    {
        GuiPopupOpen();
    }

    /// <summary>
    /// Resetting the timer here means a popup disabled mid-countdown does not fire the MessageDlg
    /// callbacks when it is enabled again.
    /// </summary>
    void OnDisable()
    {
        if (customFlagGuiPopupCloseOn == true)
        {
            GuiPopupCloseEx();
        }
        else
        {
            GuiPopupClose();
        }

        messageDisplayTimerDate = new DateTime();
    }

    /// <summary>
    /// Switches to the Ex close path and opens through GuiPopupOpenEx immediately.
    /// </summary>
    public void RegisterCustomGuiPopupClose()
    {
        customFlagGuiPopupCloseOn = true;
        GuiPopupOpenEx();
    }

    /// <summary>
    /// A cancel from the base class goes through OnCancel, which raises eventButtonCancel and
    /// destroys the popup.
    /// </summary>
    protected override bool GuiPopupCancel()
    {
        OnCancel();
        return true;
    }

    #endregion


    //====================================================================================================
    // 일반 멤버 함수.
    //====================================================================================================
    #region 이벤트 관련 멤버 함수.

    public event PopupButtonClick eventButtonClick;
    public event PopupButtonCancel eventButtonCancel;

    public void CallNoticePopup(string title, string notice, BtnCount btnCount)
    {
        CallNoticePopup(title, notice, btnCount, null, null);
    }

    /// <summary>
    /// Null or empty labels fall back to localized defaults. With one button only labelOk is used,
    /// on the center button.
    /// </summary>
    public void CallNoticePopup(string title, string notice, BtnCount btnCount, string labelOk, string labelCancel)
    {
        this.SwitchPopup(true);

        MonoSingleton<JukeBox>.Instant.Play("UI_16", false);

        // The button layout lives under Label_Notice's grandparent and the no-button layout under
        // Label_No_Notice's parent; exactly one of them is shown.
        collectionData.GetLabel("Label_Notice").gameObject.transform.parent.parent.gameObject.SetActive(true);
        collectionData.GetLabel("Label_No_Notice").gameObject.transform.parent.gameObject.SetActive(false);

        if (string.IsNullOrEmpty(labelOk)) labelOk = Localization.instance.Get("10049");
        if (string.IsNullOrEmpty(labelCancel)) labelCancel = Localization.instance.Get("10050");
        collectionData.GetLabel("Label_Title").text = title;
        collectionData.GetLabel("Label_Notice").text = notice;
        SetButtonCount(btnCount);
        if (btnCount == BtnCount.One)
        {
            ChangeButtonLabel(BtnType.Center, labelOk);
        }
        else
        {
            ChangeButtonLabel(BtnType.Ok, labelOk);
            ChangeButtonLabel(BtnType.Cancel, labelCancel);
        }
    }

    public void CallNoticePopupNoButton(string title, string notice)
    {
        this.SwitchPopup(true);

        collectionData.GetLabel("Label_Notice").gameObject.transform.parent.parent.gameObject.SetActive(false);
        collectionData.GetLabel("Label_No_Notice").gameObject.transform.parent.gameObject.SetActive(true);
        collectionData.GetLabel("Label_No_Title").text = title;
        collectionData.GetLabel("Label_No_Notice").text = notice;
    }

    public void ChangeButtonLabel(BtnType type, string btnName)
    {
        switch (type)
        {
            case BtnType.Ok:     collectionData.GetImageButton("Button_Ok").GetComponentInChildren<UILabel>().text = btnName; break;		
            case BtnType.Cancel: collectionData.GetImageButton("Button_Cancel").GetComponentInChildren<UILabel>().text = btnName; break;		
            case BtnType.Center: collectionData.GetImageButton("Button_Center").GetComponentInChildren<UILabel>().text = btnName; break;			
        }
    }
		
    /// <summary>
    /// Hides the popup rather than destroying it, unlike OnConfirm and OnCancel, so the same
    /// instance can be shown again by another CallNoticePopup.
    /// </summary>
    public void OnClickButton(GameObject target)
    {
        SwitchPopup(false);

        if (eventButtonClick != null)
            eventButtonClick( collectionData.GetLabel("Label_Title").text, target );

        MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
    }

    public void OnCancel()
    {
        // Handlers run before Destroy, while the popup still exists.
        if (eventButtonCancel != null)
        {
            eventButtonCancel();
        }

        MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
        GameObject.Destroy(this.gameObject);
    }

    public void OnConfirm(GameObject target)
    {
        if ( eventButtonClick != null )
            eventButtonClick(collectionData.GetLabel("Label_Title").text, target);

        MonoSingleton<JukeBox>.Instant.Play("UI_17", false);

        GameObject.Destroy(this.gameObject);
    }

    #endregion
		
    //====================================================================================================
    // 일반 멤버 함수.
    //====================================================================================================
    #region 일반 멤버 함수.
	
    private void SwitchPopup(bool sw)
    {
        // Turning the popup off triggers OnDisable and its GuiPopupBehaviour close; the
        // Sprite_Disable dimming sprite follows the same switch.
        popupObject.SetActive(sw);
        collectionData.GetSprite("Sprite_Disable").gameObject.SetActive(sw);
    }
		
    private void SetButtonCount(BtnCount type)
    {
        if (type == BtnCount.One)
        {
            collectionData.GetImageButton("Button_Ok").gameObject.SetActive(false);
            collectionData.GetImageButton("Button_Cancel").gameObject.SetActive(false);
            collectionData.GetImageButton("Button_Center").gameObject.SetActive(true);
        }
        else
        {
            collectionData.GetImageButton("Button_Ok").gameObject.SetActive(true);
            collectionData.GetImageButton("Button_Cancel").gameObject.SetActive(true);
            collectionData.GetImageButton("Button_Center").gameObject.SetActive(false);
        }
    }
	
    /// <summary>
    /// Sets the transparency of the Sprite_Disable dimming sprite.
    /// </summary>
    public void SetBliendAlpha(float alpha)
    {
        collectionData.GetSprite("Sprite_Disable").alpha = alpha;
    }
		
    public void SetItemIcon(Texture2D texture)
    {
        collectionData.GetUIComponent<UITexture>("Texture_Icon").mainTexture = texture;
    }
	
    /// <summary>
    /// Forwards the pressed button to the MessageDlg singleton's Ok callback.
    /// </summary>
    public void OnOkClickDlg(GameObject target)
    {
        MonoSingleton<MessageDlg>.Instant.OkCallBackDlg( target );
    }
	
    public void OnCancelClickDlg(GameObject target)
    {
        MonoSingleton<MessageDlg>.Instant.CancelCallBackDlg( target );
    }
	
    public void CloseTimeDlg()
    {
        this.messageDisplayTimerDate = System.DateTime.Now;
    }

    void Update()
    {
        // The timer is reset before the callbacks, so it fires only once per CloseTimeDlg.
        // OkCallBackDlg gets a null target because no button was pressed.
        if (messageDisplayTimerDate.Ticks > 0L) {
            if ((System.DateTime.Now - messageDisplayTimerDate).TotalSeconds >= MessageDisplayTime) {
                this.messageDisplayTimerDate = new DateTime();
                MonoSingleton<MessageDlg>.Instant.OkCallBackDlg(null);
                MonoSingleton<MessageDlg>.Instant.CloseDlg();
            }
        }
    }

    #endregion
}
