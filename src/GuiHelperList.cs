/*
 * Builds a scrollable list of friends who can be picked as helpers, and filters it by leader
 * monster class and element. On Awake it loads bookmarked serials from player settings. It wraps
 * each friend whose monster exists in the card table into a HelperItem, registers a per-friend
 * helper timer, sorts the items and builds the filtered show list. A pooled drag grid binds its
 * reusable slot objects to entries of that show list, both when the list is rebuilt and while it
 * scrolls. Slot presses travel back through this list to the assigned GuiHelperListManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuiHelperList : MonoBehaviour, GuiHelperSlotManager {
    /// <summary>
    /// Values 1 to 4 are the class numbers compared against HelperItem.LeaderMonsterJobType; Max
    /// (5) serves only as a loop bound and array size.
    /// </summary>
    public enum PetClassType {
        Tanker = 1,
        Attacker,
        Supporter,
        Healer,
        Max,
    }

    /// <summary>
    /// One friend entry of the list. It pairs the friend data with its leader monster's class taken
    /// from the card table, plus the bookmark flag and the sort key computed by Sort.
    /// </summary>
    public class HelperItem {
        public FriendData FriendInfo;
        public int LeaderMonsterJobType;
        public int SortIndex;
        public bool BookMark;
        /// <summary>
        /// Defaults to true; OnCreateDragItemEvent skips entries whose flag is false when it fills
        /// slots.
        /// </summary>
        public bool Show = true;

        public HelperItem(FriendData FriendInfo, int LeaderMonsterJobType, bool BookMark) {
            this.FriendInfo = FriendInfo;
            this.LeaderMonsterJobType = LeaderMonsterJobType;
            this.BookMark = BookMark;
        }
    }

    /// <summary>
    /// Proxies the session's ad flag; the getter reads false and the setter does nothing while no
    /// NetworkSession instance verifies.
    /// </summary>
    public bool isShowAd {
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

    //외부 매니저
    private GuiHelperListManager manager;

    private UICollection Collection;
    private UIDragAdapter DragAdapter;

    /// <summary>
    /// Every friend with a known leader monster, kept in sorted order; the show list is rebuilt
    /// from it, so it keeps the same order.
    /// </summary>
    private List<HelperItem> HelperItemList = new List<HelperItem>();
    /// <summary>
    /// The filtered subset that is actually bound to drag slots; the drag adapter's max size is set
    /// to its count.
    /// </summary>
    private List<HelperItem> ShowHelperItemList = new List<HelperItem>();
    /// <summary>
    /// Sized by Max (5), but Awake fills only indices 0 to 3, one per class number 1 to 4, stored
    /// at class number minus one.
    /// </summary>
    private UICheckbox[] ClassCheckBoxes = new UICheckbox[(int)PetClassType.Max];
    private IComparer<HelperItem> HelperComparer = new HelperCompare();

    private int LastMovingStartIndex;
    private int LastRepeat;

    /// <summary>
    /// Bookmarked friend serials restored from player settings, holding only serials still present
    /// in the current friend list.
    /// </summary>
    private BetterList<long> bookMarkList = new BetterList<long>();

    //----------------------------------------------

    //외부 매니저를 지정한다.
    public void SetManager(GuiHelperListManager manager) {
        this.manager = manager;
    }

    //----------------------------------------------

    private int ShowCount {
        get {
            Int32 Count = 0;
            for (Int32 i = 0; i < HelperItemList.Count; ++i) {
                if (HelperItemList[i].Show) {
                    ++Count;
                }
            }

            return Count;
        }
    }

    //UI오브젝트 초기화
    void Awake() {
        Collection = GetComponent<UICollection>();
        // Without a UICollection, neither the drag adapter nor the class checkboxes are looked up.
        if (Collection) {
            //드래그 화면
            DragAdapter = Collection.GetUIComponent<UIDragAdapter>("Grid");
            if (DragAdapter) {
                DragAdapter.OnCreateDragItem += OnCreateDragItemEvent;
                DragAdapter.OnMoveDragItem += OnMoveDragItemEvent;
            }

            String classCheckBoxName = String.Empty;
            // Fetches the checkboxes named ClassCheckBox_1 to ClassCheckBox_4.
            for (Int32 i = 1; i < (Int32)PetClassType.Max; ++i) {
                classCheckBoxName = "ClassCheckBox_" + i.ToString();
                ClassCheckBoxes[i - 1] = Collection.GetUIComponent<UICheckbox>(classCheckBoxName);
            }
        }

        // Initalize needs the collection and drag adapter found above. Sort must run before
        // CreateShowList so that the show list inherits the sorted order.
        Initalize();

        Sort();
        CreateShowList(ElementTypes.None);
    }

    //UI오브젝트 삭제
    void Destroy() {
        if (DragAdapter != null) {
            DragAdapter.OnCreateDragItem -= OnCreateDragItemEvent;
            DragAdapter.OnMoveDragItem -= OnMoveDragItemEvent;
        }
    }

    private void Initalize() {
        // Bookmarks load first because each HelperItem reads its bookmark state while it is
        // constructed below.
        LoadBookMarkData();

        FriendList FList = MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList;
        if (FList.Count == 0) {
            Collection.SetActive("Label_NotHaveFriend", true);
        } else {
            FriendData FriendInfo = null;
            for (Int32 i = 0; i < FList.Count; ++i) {
                FriendInfo = FList.GetDataByIndex(i);
                if (FriendInfo != null) {
                    BS_PET_CARD MonsterData = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(FriendInfo.MonsterIndex);
                    // Friends whose monster index has no card table entry are left out of the list
                    // entirely.
                    if (MonsterData != null) {
                        HelperItemList.Add(new HelperItem(FriendInfo, MonsterData.petClassType, IsBookMarking(FriendInfo.Serial)));

                        // Each friend gets a timer keyed by HelperTimer_ and its serial; slots
                        // attach to and disable timers by that same key. A positive remaining
                        // helper time then moves the running timer to that value.
                        MonoSingleton<UIGlobalTimer>.Instant.RegisterTimer("HelperTimer_" + FriendInfo.Serial.ToString(), 72000, false, 1); //20시간
                        if (FriendInfo.RemainHelperTime > 0) {
                            MonoSingleton<UIGlobalTimer>.Instant.AdjustTimer("HelperTimer_" + FriendInfo.Serial.ToString(), (Int32)FriendInfo.RemainHelperTime);
                        }
                    }
                }
            }
        }

        // This size is replaced by the filtered count as soon as CreateShowList runs.
        DragAdapter.DragItem_MaxSize = HelperItemList.Count;
    }

    void Start() {
    }

    void Update() {
    }

    //헬퍼 목록을 정렬한다.
    void Sort() {
        // Builds a numeric key where smaller sorts first. Friends with no helper time left sit
        // before those with time remaining, bookmarked before unbookmarked, and higher monster
        // level before lower. For example, an idle, bookmarked, level 50 friend gets 100,000,000 +
        // 10,000,000 + 949 × 10,000 = 119,490,000, while the same friend without a bookmark gets
        // 129,490,000.
        foreach (HelperItem data in HelperItemList) {
            data.SortIndex = 0;

            // Entries with a serial of zero or less keep a key of 0, so they sort ahead of every
            // real friend.
            if (data.FriendInfo.Serial > 0) {
                data.SortIndex += (data.FriendInfo.RemainHelperTime == 0 ? (100 * (Int32)Mathf.Pow(10, 6)) : (200 * (Int32)Mathf.Pow(10, 6))); //헬퍼 유무
                data.SortIndex += (data.BookMark ? (10 * (Int32)Mathf.Pow(10, 6)) : (20 * (Int32)Mathf.Pow(10, 6))); //즐겨찾기 유무
                data.SortIndex += (999 - data.FriendInfo.MonsterLevel) * 10000; //몬스터레벨
            }
        }

        HelperItemList.Sort(HelperComparer);
    }

    private void SetListItemData(HelperItem HelperInfo, GuiHelperSlot SlotComponent, FriendList facebookList) {
        // A friend who also appears in the Facebook friend list shows that name in parentheses
        // after the nickname and gets the alternate background.
        FriendData fbData = facebookList.GetData(HelperInfo.FriendInfo.Serial);
        String nameText = HelperInfo.FriendInfo.NickName + (fbData == null ? String.Empty : "(" + fbData.FBName + ")");

        SlotComponent.SetUserInfo(HelperInfo.FriendInfo.Serial, nameText);
        SlotComponent.SetBg(fbData != null);
        SlotComponent.SetLeaderMonster(HelperInfo.FriendInfo.MonsterIndex, HelperInfo.FriendInfo.MonsterLevel, HelperInfo.FriendInfo.MonsterElementType);
        SlotComponent.ShowBookMark(HelperInfo.BookMark);

        // Serial -1 marks a special entry that gets the GM styling and never shows a timer. Other
        // entries call RestoreSetting because a reused slot may still carry that styling from an
        // earlier binding.
        if (HelperInfo.FriendInfo.Serial != -1) {
            SlotComponent.SetLastLoginInfo(HelperInfo.FriendInfo.LastLoginTime);
            SlotComponent.ShowTimer(HelperInfo.FriendInfo.RemainHelperTime > 0);
            SlotComponent.RestoreSetting();
        } else {
            SlotComponent.SetGMSetting(isShowAd);
            SlotComponent.ShowTimer(false);
        }
    }

    //드레그아이템 생성에 대한 이벤트핸들러.
    private void OnCreateDragItemEvent() {
        // Binds the pooled grid objects in order to show-list entries. ShowCounter holds the index
        // of the next entry to use, and entries with Show false are skipped. Any pooled objects
        // left over are deactivated afterwards.
        if (DragAdapter.Verify) {
            GameObject DragItem = null;
            GuiHelperSlot Slot = null;
            HelperItem Item = null;
            Int32 ShowCounter = 0;
            FriendList fbFriendList = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList;

            for (Int32 i = 0; i < DragAdapter.DragItem_ListSize; ++i) {
                DragItem = DragAdapter.GetItemObject(i);
                if (DragItem) {
                    DragItem.SetActive(true); //그룹(슬롯)

                    Slot = DragItem.GetComponent<GuiHelperSlot>();
                    if (Slot) {
                        if (ShowCounter < ShowHelperItemList.Count) {
                            for (Int32 j = ShowCounter; j < ShowHelperItemList.Count; j++) {
                                Item = ShowHelperItemList[j];

                                if (Item.Show == true) {
                                    // The slot still carries the serial it showed before;
                                    // detaching it from that friend's timer stops the old
                                    // countdown from drawing into this reused slot.
                                    MonoSingleton<UIGlobalTimer>.Instant.DisableObject("HelperTimer_" + Slot.UserSerial.ToString());

                                    SetListItemData(Item, Slot, fbFriendList);
                                    if (Item.FriendInfo.RemainHelperTime > 0) {
                                        // The timer calls DrawRemainHelperTime on the slot object
                                        // by name, so only friends with helper time left get a
                                        // countdown.
                                        MonoSingleton<UIGlobalTimer>.Instant.AddObject("HelperTimer_" + Item.FriendInfo.Serial.ToString(), DragItem, "DrawRemainHelperTime");
                                    }

                                    ShowCounter = j + 1;
                                    Slot.SetManager(this);

                                    break;
                                }
                            }
                        } else {
                            break;
                        }
                    }
                }
            }

            // For example, a pool of 6 objects with 4 shown entries leaves objects 4 and 5
            // deactivated.
            if (ShowCounter < DragAdapter.DragItem_ListSize) {
                DragItem = null;

                for (Int32 i = ShowCounter; i < DragAdapter.DragItem_ListSize; ++i) {
                    DragItem = DragAdapter.GetItemObject(i);
                    if (DragItem) {
                        DragItem.SetActive(false);
                    }
                }
            }
        }
    }

    //드레그아이템 이동에 대한 이벤트핸들러.
    private void OnMoveDragItemEvent(Int32 movingStartIndex, Int32 repeat, UIDragAdapter.Direction dir) {
        // These are stored here and not read anywhere else in this class.
        LastMovingStartIndex = movingStartIndex;
        LastRepeat = repeat;

        Int32 itemIndex = 0;
        GameObject DragItem = null;
        GuiHelperSlot Slot = null;
        FriendData FriendInfo = null;
        FriendList fbFriendList = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList;

        // Called as the grid scrolls: pool index itemIndex maps directly to the show-list entry at
        // the same index. Objects past the end of the list are hidden, and each reused slot is
        // detached from its previous friend's timer before it is rebound.
        for (Int32 i = 0; i < repeat; ++i) {
            itemIndex = movingStartIndex + i;

            DragItem = DragAdapter.GetItemObject(itemIndex);
            if (DragItem) {
                if (itemIndex < ShowHelperItemList.Count) {
                    HelperItem ActiveInfo = ShowHelperItemList[itemIndex];
                    DragItem.SetActive(true); //그룹(슬롯)

                    Slot = DragItem.GetComponent<GuiHelperSlot>();
                    if (Slot) {
                        FriendInfo = ActiveInfo.FriendInfo;
                        MonoSingleton<UIGlobalTimer>.Instant.DisableObject("HelperTimer_" + Slot.UserSerial.ToString());

                        SetListItemData(ActiveInfo, Slot, fbFriendList);
                        MonoSingleton<UIGlobalTimer>.Instant.AddObject("HelperTimer_" + FriendInfo.Serial.ToString(), DragItem, "DrawRemainHelperTime");
                    }
                } else {
                    DragItem.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the visible list from the sorted full list. An entry is kept only if the checkbox
    /// for its class number is present and checked, and its monster element equals ElementType or
    /// the filter is ElementTypes.None. Entries whose class is outside 1 to 4 never match a
    /// checkbox and are always left out.
    /// </summary>
    public void CreateShowList(ElementTypes ElementType) {
        ShowHelperItemList.Clear();

        UICheckbox CheckBox = null;
        foreach (HelperItem Item in HelperItemList) {
            //해당 체크 박스가 선택되어있는지 확인
            for (Int32 i = 1; i < (Int32)PetClassType.Max; ++i) {
                if (Item.LeaderMonsterJobType == i) {
                    CheckBox = ClassCheckBoxes[i - 1];
                    if (CheckBox) {
                        if (CheckBox.isChecked == true) {
                            if (Item.FriendInfo.MonsterElementType == (Int32)ElementType || (Int32)ElementType == (Int32)ElementTypes.None) {
                                ShowHelperItemList.Add(Item);
                            }
                            break;
                        }
                    }
                }
            }
        }

        // The adapter size must change before the slots are refilled, and the scroll position
        // resets so the view starts at the first entry.
        DragAdapter.DragItem_MaxSize = ShowHelperItemList.Count;

        OnCreateDragItemEvent();
        DragAdapter.AdapterPositionReset();
    }

    //저장된 설정으로부터 BookMark 정보를 받아온다.
    private void LoadBookMarkData() {
        bookMarkList.Clear();

        // The setting holds serials joined by commas. An empty setting splits into one empty
        // piece, which is skipped below.
        String bookMarkString = ScriptSingleton<PlayerSetting>.Instant.GetString("FriendSlotBookMark", String.Empty);
        String[] bookMarkStrings = bookMarkString.Split(',');

        long serial = 0;
        FriendList friendList = MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList;
        FriendData friendData = null;

        foreach (String item in bookMarkStrings) {
            if (!String.IsNullOrEmpty(item)) {
                // A piece that is not a valid integer makes Convert.ToInt64 throw.
                serial = Convert.ToInt64(item);
                friendData = friendList.GetData(serial);
                if (friendData != null) {
                    bookMarkList.Add(serial);
                }
            }
        }
    }

    private Boolean IsBookMarking(long serial) {
        Boolean IsBookMarking = false;

        // Linear scan over all bookmarks; it does not stop at the first match.
        foreach (long Serial in bookMarkList) {
            if (Serial == serial) {
                IsBookMarking = true;
            }
        }

        return IsBookMarking;
    }

    //이벤트 함수.
    public void PushedHelperSelectButton(long serial) {
        // Forwards a slot's helper choice to the manager; nothing happens when no manager is set.
        if (manager != null) {
            manager.PushedHelperSelectButton(serial);
        }
    }

    private class HelperCompare : IComparer<HelperItem> {
        public HelperCompare(){ }

        /// <summary>
        /// Orders by ascending SortIndex and breaks ties with the nicknames' string CompareTo.
        /// </summary>
        public Int32 Compare(HelperItem A, HelperItem B) {
            Int32 Result = 0;

            if (A.SortIndex == B.SortIndex) {
                Result = A.FriendInfo.NickName.CompareTo(B.FriendInfo.NickName);
            } else {
                Result = A.SortIndex.CompareTo(B.SortIndex);
            }

            return Result;
        }
    }
}
