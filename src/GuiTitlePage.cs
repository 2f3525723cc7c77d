/*
 * Title screen view that shows and hides its labels and buttons through a UICollection on the same
 * object, and passes the CRC button click to a manager set through SetManager.
 */
using UnityEngine;

public class GuiTitlePage : MonoBehaviour
{
    private UICollection titlePageUI = null;
    private GuiTitlePageManager manager = null;


    private void Awake()
    {
        // Must run before the show and hide methods, which all use this collection.
        titlePageUI = GetComponent<UICollection>();
    }

    private void OnDestroy()
    {
    
    }

    public void SetManager(GuiTitlePageManager manager)
    {
        this.manager = manager;
    }

    public void ShowEnterMode()
    {
        titlePageUI.SetActive("Object_BottomObject", false);
        titlePageUI.SetActive("Label_EnterComment", true);
        titlePageUI.SetLabel("Label_EnterComment", MonoSingleton<PrologueData>.Instant.EnterComment);
    }

    public void HideTouchMeLabel()
    {
        titlePageUI.SetActive("Label_EnterComment", false);
    }

    public void SetActiveCRCBtn(bool sw)
    {
        if ( (null != transform.FindChild("ibtn_ButtonOk")) )
        {
            transform.FindChild("ibtn_ButtonOk").gameObject.SetActive(sw);

            // The button label is set only when showing it and when PrologueData exists.
            if ( (MonoSingleton<PrologueData>.Verify()) && (true == sw) )
            {
                transform.FindChild("ibtn_ButtonOk").GetComponentInChildren<UILabel>().text = MonoSingleton<PrologueData>.Instant.GetData("008"); // 단말기 정보 초기화
            }
        }
    }


    private void OnCheckCRC()
    {
        // Clicks that arrive before SetManager is called are ignored.
        if ( null != manager )
        {
            manager.OnClickCheckCRC();
        }       
    }
}
