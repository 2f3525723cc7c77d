/*
 * Hosts the helper selection popup: it wires a GuiHelperList child to itself and turns the element
 * dropdown selection into that list's filter. It forwards helper choices or cancellation to its
 * own GuiHelperPopupManager. The dropdown choice persists under the HelperDropbox player setting,
 * which is restored on Awake and saved on close. A GuiFriendListButton helper is created on Awake,
 * ticked every frame and destroyed with the popup.
 */
using UnityEngine;

public class GuiHelperPopup : GuiPopupNetworkBehaviour, GuiFriendPopupManager
                                                        , GuiHelperListManager {
    public bool IsShowAds {
        get {
            if (!MonoSingleton<NetworkSession>.Verify()) {
                return false;
            }
            return MonoSingleton<NetworkSession>.Instant.IsShowAd;
        }
        set {
            if (MonoSingleton<NetworkSession>.Verify()) {
                MonoSingleton<NetworkSession>.Instant.IsShowAd = value;
            }
        }
    }

    //외부 매니저.
    private GuiHelperPopupManager manager;

    private UICollection Collection;
    private GuiHelperList HelperList;
    private UIPopupListEX PopupMenu;

    private GuiFriendListButton friendListButton;
    
    //외부 매니저를 지정한다.
    public void SetManager(GuiHelperPopupManager manager) {
        this.manager = manager;
    }

    //UI오브젝트 초기화
    void Awake() {
        Collection = GetComponent<UICollection>();
        if (Collection) {
            //그룹 리스트
            HelperList = Collection.GetUIComponent<GuiHelperList>("HelperList");
            if (HelperList != null) {
                // Registering here makes slot presses go through the list to
                // PushedHelperSelectButton below and then on to the outer manager.
                HelperList.SetManager(this);
            }

            PopupMenu = Collection.GetUIComponent<UIPopupListEX>("PopupMenu");
            // Restores the last saved dropdown choice, with "10212" as the default;
            // OnSelectionChange maps "10212" to no element filter.
            PopupMenu.selection = ScriptSingleton<PlayerSetting>.Instant.GetString("HelperDropbox", "10212");

            MonoSingleton<JukeBox>.Instant.Play("UI_16");
        }

        RegisterNetworkEvent();
        GuiPopupOpen();

        friendListButton = new GuiFriendListButton();
        friendListButton.SetParent(this);
    }

    //UI오브젝트 삭제
    void OnDestroy() {
        GuiPopupClose();
        UnregisterNetworkEvent();
        friendListButton.Destroy();
    }

    protected override bool GuiPopupCancel() {
        // Returning true reports the cancel as handled once the popup has closed itself.
        OnClose();
        return true;
    }

    public void OnClose() {
        ScriptSingleton<PlayerSetting>.Instant.SetString("HelperDropbox", PopupMenu.selection);
        // Unity destroys the object at the end of the frame, so the manager call and the sound
        // below still run.
        Destroy(this.gameObject);

        if (manager != null) {
            manager.PushedHelperCancelButton();
        }

        MonoSingleton<JukeBox>.Instant.Play("UI_17");
    }

    private void OnPlayAlone() {
        if (manager != null) {
            MonoSingleton<JukeBox>.Instant.Play("UI_17");
            // Serial 0 means the player starts without a helper.
            manager.PushedHelperSelectButton(0);
        }
    }

    public void OnShowClass() {
        if (PopupMenu) {
            OnSelectionChange(PopupMenu.selection);
        }
    }

    private void OnSelectionChange(string Text) {
        if (HelperList) {
            // Each known selection string picks one element filter; any other string leaves the
            // current list unchanged.
            if (Text.Equals("10212"))
                HelperList.CreateShowList(ElementTypes.None);
            else if (Text.Equals("10213"))
                HelperList.CreateShowList(ElementTypes.Water);
            else if (Text.Equals("10214"))
                HelperList.CreateShowList(ElementTypes.Fire);
            else if (Text.Equals("10215"))
                HelperList.CreateShowList(ElementTypes.Earth);
            else if (Text.Equals("10216"))
                HelperList.CreateShowList(ElementTypes.Wind);
        }
    }

    //그룹 슬롯 선택
    public void PushedHelperSelectButton(long serial) {
        if (manager != null) {
            manager.PushedHelperSelectButton(serial);
        }
    }

    protected override void NetworkReconnected() {
        // Unlocks the blind and closes the popup.
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
        OnClose();
    }

    private void Update() {
        friendListButton.UpdateTimer();
    }

    //친구 버튼.
    private void OnFriendList() {
        friendListButton.OpenFriendList();
    }

    //친구리스트 UI 닫을 때 호출되는 함수 지정 함수.
    public void PushedFriendCloseButton() {
        friendListButton.CloseFriendList();
    }

    //이벤트 함수.
    private void OnUpdateFriendsIcon() {
    }
}
