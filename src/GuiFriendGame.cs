/*
 * Lists in-game friends in a recycled drag list: bookmarked friends first, then by leader monster
 * level from high to low, then by nickname. The head line shows the friend count against the
 * maximum. OnEnable and the adapter's create callback both rebuild the list, and the move callback
 * refills slots as they scroll into view. CreateItemList loads bookmarks from player settings as
 * comma-separated numeric serials, wraps each friend in a FriendItem with its bookmark flag, then
 * SortList orders them. Bookmark changes made from slots are saved at once, but the order only
 * changes on the next rebuild.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

public class GuiFriendGame : MonoBehaviour 
{
    public UILabel headLine;
    public UILabel comment;

    bool isUpMoving = false;

	UIDragAdapter	adapter;
	
	List<FriendItem>		itemList = new List<FriendItem>();
	BetterList<long>		bookMarkList = new BetterList<long>();
	/// <summary>
	/// Maps each friend serial already added to the list. It is used to skip repeated serials while
	/// building.
	/// </summary>
	Dictionary<long, int>	itemIDToIndexDict = new Dictionary<long, int>();

    void Awake()
    {
        adapter = GetComponent<UIDragAdapter>();

        if (adapter != null)
        {
            adapter.OnCreateDragItem += CreateDragItem;
            adapter.OnMoveDragItem += MoveDragItem;
        }
    }

    void OnDestory()
    {
        itemList.Clear();
        bookMarkList.Clear();
        itemIDToIndexDict.Clear();
    }

    void OnEnable()
    {
        ReGernerater();
    }

    void InputItemData(int startIndex, int size)
    {
        for (int i = 0; i < size; i++)
        {
            int index = startIndex + i;
            GameObject slotObject = adapter.GetItemObject(index);

            if (index < itemList.Count)
            {
                FriendItem data = itemList[index];

                slotObject.SetActive(true);

                var slot = slotObject.GetComponent<GuiFriendGameSlot>();
                
                slot.UserSerial = data.Data.Serial;
                slot.SetNickName(data.Data.NickName);
                slot.SetLastLoginInfo(data.Data.LastLoginTime);
                slot.CheckBookMark(data.BookMark);

                slot.SetLeaderMonster(data.Data.MonsterIndex, data.Data.MonsterLevel, data.Data.MonsterElementType);

                // The present button is disabled while LastPresentTime is still in the future.
                if ((data.Data.LastPresentTime - System.DateTime.Now).TotalSeconds > 0)
                {
                    slot.SetPresenetButton(false);
                }
                else
                {
                    slot.SetPresenetButton(true);
                }
            }
            else
            {
                slotObject.SetActive(false);
            }
        }
    }

    void CreateItemList()
    {
        itemList.Clear();
        itemIDToIndexDict.Clear();

        LoadBookMarkData();

        int index = 0;

        for (int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.Count; i++)
        {
            FriendData data = MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.GetDataByIndex(i);

            // A serial already seen is skipped, so each friend appears once.
            if (data != null && !itemIDToIndexDict.ContainsKey(data.Serial))
            {
                itemList.Add(new FriendItem(data, IsBookMarking(data.Serial)));
                itemIDToIndexDict.Add(data.Serial, index++);
            }
        }

        adapter.DragItem_MaxSize = itemList.Count;

        SortList();

        UpdateHeadLineText();
    }

    void SortList()
    {
        // Sorting by nickname first and numbering from 1 puts the nickname rank in the lowest part
        // of the key, so ties in level fall back to nickname order.
        itemList.Sort(new CompareByNickName());

        int i = 1;
        foreach (var data in itemList)
        {
            data.SortIndex = i;

            // Bookmarked rows add 10000000 and others add 20000000, so bookmarked rows sort ahead
            // of the rest.
            if (data.BookMark)
                data.SortIndex += 10000000;
            else
                data.SortIndex += 20000000;

            // Higher levels give smaller keys. A bookmarked level 50 friend ranked 3rd by name
            // gets 10000000 + 949 * 10000 + 3 = 19490003. A level 60 friend ranked 7th gets
            // 19390007 and sorts first. The name rank stays in its own part only below 10000
            // friends.
            data.SortIndex += (999 - data.Data.MonsterLevel) * 10000;

            ++i;
        }

        itemList.Sort(new CompareBySortIndex());
    }

    void UpdateHeadLineText()
    {
        headLine.text = Localization.instance.Get("10183");
        // When the friend list is full, an NGUI colour tag is inserted before the count.
        if (MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.IsMaxCount)
        {
            headLine.text += "[ff0000]";
        }
        // For example, 12 friends out of a maximum of 30 read (12/30) after the localized title.
        headLine.text += "(" + itemList.Count.ToString() + "/" + MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.MaxCount.ToString() + ")";
    }

    void LoadBookMarkData()
    {
        bookMarkList.Clear();

        string bookmarkData = ScriptSingleton<PlayerSetting>.Instant.GetString("FriendSlotBookMark", string.Empty);
        string[] bookmarkDatas = bookmarkData.Split(',');

        foreach (var data in bookmarkDatas)
        {
            // Skips the empty string from an empty setting and the one after SaveBookMarkData's
            // trailing comma.
            if (!string.IsNullOrEmpty(data))
            {
                long serial = System.Convert.ToInt64(data);

                // Serials no longer in the friend list are left out of bookMarkList. The setting
                // still holds them until the next save.
                FriendData data2 = MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.GetData(serial);
                if (data2 != null)
                {
                    bookMarkList.Add(serial);
                }
            }
        }
    }

    void SaveBookMarkData()
    {
        string bookmark = string.Empty;

        foreach (var data in bookMarkList)
        {
            bookmark += data.ToString();
            bookmark += ",";
        }

        ScriptSingleton<PlayerSetting>.Instant.SetString("FriendSlotBookMark", bookmark);
    }

    bool IsBookMarking(long serial)
    {
        bool ret = false;

        foreach (var data in bookMarkList)
        {
            if (data == serial)
            {
                ret = true;
            }
        }

        return ret;
    }

    public void AddBookMarkData(long serial)
    {
        if (!bookMarkList.Contains(serial))
        {
            // Only the saved list changes. The existing FriendItem flag and the order stay the
            // same until the next rebuild.
            bookMarkList.Add(serial);
            SaveBookMarkData();
        }
    }

    public void RemoveBookMarkData(long serial)
    {
        if (bookMarkList.Contains(serial))
        {
            bookMarkList.Remove(serial);
            SaveBookMarkData();
        }
    }

    public void ReInputData()
    {
        InputItemData(adapter.DragItem_FirstViewIndex, adapter.DragItem_ListSize);
    }

    public void ReGernerater()
    {
        ReGernerater(false);
    }

    public void ReGernerater(bool isUpMoving)
    {
        this.isUpMoving = isUpMoving;

        if (gameObject.transform.parent.gameObject.activeSelf)
        {
            CreateItemList();
            ReInputData();

            // reposition auto
            if (isUpMoving)
            {
                isUpMoving = false;
                adapter.AdapterRepositionHeight();
            }
        }
    }

    void CreateDragItem()
    {
        // There is no readiness flag here. Rebuilding in this callback and in OnEnable fills the
        // slots whenever the parent is active.
        ReGernerater();
    }

    void MoveDragItem(int movingStartIndex, int repeat, UIDragAdapter.Direction dir)
    {
        InputItemData(movingStartIndex, repeat);
    }

    /// <summary>
    /// One row of the list: the friend data, whether it was bookmarked when the list was built, and
    /// the key that SortList assigns.
    /// </summary>
    class FriendItem
    {
        public FriendItem(FriendData Data, bool BookMark)
        {
            this.Data = Data;
            this.BookMark = BookMark;
        }

        public int SortIndex { get; set; }

        public FriendData Data { get; set; }

        public bool BookMark { get; set; }
    }

    class CompareBySortIndex : IComparer<FriendItem>
    {
        public int Compare(FriendItem A, FriendItem B)
        {
            return A.SortIndex < B.SortIndex ? -1 : 1;
        }
    }

    class CompareByNickName : IComparer<FriendItem>
    {
        public int Compare(FriendItem A, FriendItem B)
        {
            // string.CompareTo uses the current culture's ordering, so nickname order can differ
            // between device locales.
            return A.Data.NickName.CompareTo(B.Data.NickName);
        }
    }

    class FriendCompare : IComparer<FriendItem>
    {
        public int Compare(FriendItem A, FriendItem B)
        {
            int ret = 0;

            if (A.BookMark && B.BookMark)
            {
                if (A.Data.MonsterLevel == B.Data.MonsterLevel)
                {
                    ret = A.Data.NickName.CompareTo(B.Data.NickName);
                }
                else
                    ret = A.Data.MonsterLevel > B.Data.MonsterLevel ? -1 : 1;
            }
            else if (A.BookMark)
            {
                ret = -1;
            }
            else
            {
                ret = 1;
            }

            return ret;
        }
    }
}
