/*
 * Presents one pooled helper entry in the list: the nickname, last login age, leader monster card
 * and bookmark mark. It also shows either a hunt label or a remaining helper countdown.
 * GuiHelperList reassigns the same slot to different friends, so every setter overwrites the state
 * a previous friend left behind. SetGMSetting and RestoreSetting switch the sibling labels, button
 * text and background tint between the special entry and a normal friend. Pressing the play button
 * reports the stored UserSerial to the manager.
 */
using System;
using NORDEVEX.Module;
using UnityEngine;

public class GuiHelperSlot : MonoBehaviour {
    /// <summary>
    /// Set by SetUserInfo; the list reads it to detach the slot from its previous friend's timer
    /// before rebinding.
    /// </summary>
    public Int64 UserSerial { get; private set; }

    //외부 매니저.
    private GuiHelperSlotManager manager;

    //--------------------------------------------------

    private UICollection Collection;
    private UILabel Label_LastLoginInfo;
    private UILabel Label_Nickname;
    private UILabel Label_Hunt;
    private UILabel Label_RemainHelperTime1;
    private UILabel Label_RemainHelperTime2;
    private GameObject BookMark;
    private BoxCollider Collider_WithPlay;

    private GuiItemSlotControl LeaderMonsterSlot;
    private GuiHelperPopup HelperPopup;
    private TimeSpan LastLoginSpan = new TimeSpan();

    //외부 매니저를 지정한다.
    public void SetManager(GuiHelperSlotManager manager) {
        this.manager = manager;
    }

    //------------------------------------------

    //UI오브젝트 초기화
    private void Awake() {
        Collection = GetComponent<UICollection>();
        if (Collection) {
            // Looks up a GuiHelperPopup inside the slot's own collection; OnClose uses it without
            // a null check.
            HelperPopup = Collection.GetUIComponent<GuiHelperPopup>("HelperPopup");

            LeaderMonsterSlot = Collection.GetUIComponent<GuiItemSlotControl>("ItemSlotUI(New)");

            Label_LastLoginInfo = Collection.GetUIComponent<UILabel>("txt_LastLoginInfo");
            Label_Nickname = Collection.GetUIComponent<UILabel>("txt_NickName");
            Label_RemainHelperTime1 = Collection.GetUIComponent<UILabel>("txt_RemainHelperTime1");
            Label_RemainHelperTime2 = Collection.GetUIComponent<UILabel>("txt_RemainHelperTime2");
            Label_Hunt = Collection.GetUIComponent<UILabel>("txt_Hunt");
            BookMark = Collection.GetUIGameObject("BookMark");
            Collider_WithPlay = Collection.GetUIComponent<BoxCollider>("Btn_WithPlay");
        }
    }

    private void OnClose() {
        HelperPopup.OnClose();
    }

    private void OnPlayWithHelper() {
        if (manager != null) {
            MonoSingleton<JukeBox>.Instant.Play("UI_17");
            // Nothing happens until SetManager has been called, which the list does when it binds
            // the slot.
            manager.PushedHelperSelectButton(UserSerial);
        }
    }

    public void SetUserInfo(Int64 UserSerial, String Nickname) {
        this.UserSerial = UserSerial;

        if (Label_Nickname) {
            Label_Nickname.text = Nickname;
        }
    }

    /// <summary>
    /// LastLoginTime is read as seconds elapsed, and only the largest nonzero unit is shown. For
    /// example, 90,000 seconds is 1 day and 1 hour and displays as "1" plus the day key. Anything
    /// under a minute displays as "1" plus the minute key.
    /// </summary>
    public void SetLastLoginInfo(Int64 LastLoginTime) {
        String TimeString = String.Empty;

        LastLoginSpan = TimeSpan.FromSeconds(LastLoginTime);
        if (LastLoginSpan.Days > 0) {
            TimeString += (LastLoginSpan.Days.ToString() + Localization.instance.Get("10155"));
        }
        else if (LastLoginSpan.Hours > 0) {
            TimeString += (LastLoginSpan.Hours.ToString() + Localization.instance.Get("10156"));
        } 
        else if (LastLoginSpan.Minutes > 0) {
            TimeString += (LastLoginSpan.Minutes.ToString() + Localization.instance.Get("10157"));
        } 
        else {
            TimeString += ("1" + Localization.instance.Get("10157"));
        }
        TimeString += Localization.instance.Get("10181");

        if (Label_LastLoginInfo != null) {
            Label_LastLoginInfo.text = TimeString;
        }
    }

    /// <summary>
    /// Builds card data at the friend's level, overrides its element with the friend's element, and
    /// assigns it to the card slot. It returns early if the slot or the table entry is missing.
    /// </summary>
    public void SetLeaderMonster(Int32 Index, Int32 Level, Int32 ElementType) {
        if (LeaderMonsterSlot == null) {
            return;
        }

        BS_PET_CARD MonsterData = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(Index);
        if (MonsterData == null || MonsterData == null) {
            return;
        }

        SoulCardData SCD = new SoulCardData(MonsterData, Level);
        SCD.Data.ChangeElementType((ElementTypes)ElementType);
        LeaderMonsterSlot.GetComponent<GuiCardDataSet>().AssignMonsterSlot(SCD).SetStateNothing(false);
    }

    public void SetBg(Boolean isFacebook) {
        // The background depends only on whether the friend appears in the Facebook friend list.
        UISprite Sprite = Collection.GetSprite("Sprite_ListBG");
        Sprite.spriteName = isFacebook ? "Friend_BigListFr_Facebook" : "Friend_BigListFr_Game";
    }

    /// <summary>
    /// Styles the special entry. It clears the last login text, switches the sibling label key, and
    /// sets the button label to the localized text wrapped in white color markup. It also tints the
    /// background orange (255, 111, 0).
    /// </summary>
    public void SetGMSetting(Boolean showAD) {
        if (Label_LastLoginInfo != null) {
            Label_LastLoginInfo.text = String.Empty;
            //WithPlay 버튼 Lebel Text 설정.
            Transform LastLoginTxt = Label_LastLoginInfo.transform.parent.Find("txt_LastLogin");
            if (LastLoginTxt != null) {
                LastLoginTxt.GetComponent<UILocalizeEX>().key = "10461";
                LastLoginTxt.GetComponent<UILocalizeEX>().Localize();
            }
            String resultStr = showAD == true ? "10202" : "10462";
            Transform btnName = Label_LastLoginInfo.transform.parent.Find("ibtn_WithPlay/Label_Name");
            if (btnName != null) {
                btnName.GetComponent<UILocalizeEX>().key = "[ffffff]" + Localization.instance.Get(resultStr) + "[-]";
                btnName.GetComponent<UILocalizeEX>().Localize();
            }
            Transform backEffect = Label_LastLoginInfo.transform.parent.Find("ListBg_Game_Big ( Sprite )");
            if (backEffect != null) {
                backEffect.GetComponent<UISprite>().color = new Color(255f / 255f, 111f / 255f, 0f / 255f, 255f / 255f);
            }
        }
    }

    /// <summary>
    /// Undoes SetGMSetting: the default label and button keys come back and the background tint
    /// returns to white.
    /// </summary>
    public void RestoreSetting() {
        if (Label_LastLoginInfo != null) {
            Transform LastLoginTxt = Label_LastLoginInfo.transform.parent.Find("txt_LastLogin");
            if (LastLoginTxt != null) {
                LastLoginTxt.GetComponent<UILocalizeEX>().key = "10182";
                LastLoginTxt.GetComponent<UILocalizeEX>().Localize();
            }
            Transform btnName = Label_LastLoginInfo.transform.parent.Find("ibtn_WithPlay/Label_Name");
            if (btnName != null) {
                btnName.GetComponent<UILocalizeEX>().key = "10202";
                btnName.GetComponent<UILocalizeEX>().Localize();
            }
            Transform backEffect = Label_LastLoginInfo.transform.parent.Find("ListBg_Game_Big ( Sprite )");
            if (backEffect != null) {
                backEffect.GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
            }
        }
    }

    /// <summary>
    /// Passing true swaps the hunt label for the two countdown labels and disables the play
    /// button's collider, so a friend whose helper time is running cannot be picked. Passing false
    /// reverses all four.
    /// </summary>
    public void ShowTimer(Boolean Show) {
        if (!Show) {
            if (Label_Hunt) {
                Label_Hunt.gameObject.SetActive(true);
            }
            if (Label_RemainHelperTime1) {
                Label_RemainHelperTime1.gameObject.SetActive(false);
            }
            if (Label_RemainHelperTime2) {
                Label_RemainHelperTime2.gameObject.SetActive(false);
            }
            if (Collider_WithPlay) {
                Collider_WithPlay.enabled = true;
            }
        }
        else {
            if (Label_Hunt) {
                Label_Hunt.gameObject.SetActive(false);
            }
            if (Label_RemainHelperTime1) {
                Label_RemainHelperTime1.gameObject.SetActive(true);
            }
            if (Label_RemainHelperTime2) {
                Label_RemainHelperTime2.gameObject.SetActive(true);
            }
            if (Collider_WithPlay) {
                Collider_WithPlay.enabled = false;
            }
        }
    }

    //이벤트 함수.
    public void DrawRemainHelperTime(TimeSpan RemainHelperTime) {
        // Builds the same key the list used to register and attach this friend's timer.
        String FriendString = "HelperTimer_" + UserSerial.ToString();

        // When the time runs out, the timer stops and the slot reverts to the selectable state.
        if (RemainHelperTime.TotalSeconds <= 0) {
            MonoSingleton<UIGlobalTimer>.Instant.DisableTimer(FriendString);
            ShowTimer(false);
        }
        else {
            String TimeString = String.Empty;
            // Uses the same largest-unit rule as SetLastLoginInfo; for example 5,400 seconds shows
            // "1" plus the hour key, and 45 seconds shows "1" plus the minute key.
            if (RemainHelperTime.Days > 0) {
                TimeString += (RemainHelperTime.Days.ToString() + Localization.instance.Get("10155"));
            }
            else if (RemainHelperTime.Hours > 0) {
                TimeString += (RemainHelperTime.Hours.ToString() + Localization.instance.Get("10156"));
            }
            else if (RemainHelperTime.Minutes > 0) {
                TimeString += (RemainHelperTime.Minutes.ToString() + Localization.instance.Get("10157"));
            }
            else {
                TimeString += ("1" + Localization.instance.Get("10157"));
            }
            TimeString += Localization.instance.Get("10033");

            if (Label_RemainHelperTime2 != null) {
                Label_RemainHelperTime2.text = TimeString;
            }
        }
    }

    public void ShowBookMark(Boolean Show) {
        if (BookMark) {
            BookMark.SetActive(Show);
        }
    }
}
