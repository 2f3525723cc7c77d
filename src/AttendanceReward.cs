/*
 * Loads the odd and even attendance reward tables into two lists of AttendanceItem for lookup by
 * index. Initialize runs both loaders; each row resolves the post named by its first post index,
 * then checks that post's attachment item to mark the reward as an equipment Item or as Money, and
 * pairs the row's icon path with its first item count. Rows that are null, or whose post cannot be
 * found, are skipped, so list positions can differ from table row numbers. Counts and getters read
 * empty lists until Initialize has run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 出席報酬取得 --------------------------------------------------
/// </summary>
public sealed class AttendanceItem
{
    public enum Types
    {
        Item,
        Money,
    }

    /// <summary>
    /// Item is set only for attachments carrying the EquipmentItem attribute; every other
    /// attachment is recorded as Money.
    /// </summary>
    public readonly Types type;
    public readonly string path;
    /// <summary>
    /// Taken from the first entry of the row's itemCount array.
    /// </summary>
    public readonly int count;
    public AttendanceItem(Types type, string path, int count)
    {
        this.type = type;
        this.path = path;
        this.count = count;
    }
}

/// <summary>
/// 出席報酬情報
/// </summary>
public sealed class AttendanceReward : ScriptSingleton<AttendanceReward>
{
    // 出席報酬取得 -----
    private List<AttendanceItem> oddList = new List<AttendanceItem>();
    private List<AttendanceItem> evenList = new List<AttendanceItem>();

    public int OddCount
    {
        get { return this.oddList.Count; }
    }

    public int EvenCount
    {
        get { return this.evenList.Count; }
    }

    public AttendanceItem GetAttendanceItemOdd(int index)
    {
        // Only the upper bound is checked: an index at or beyond Count returns null, while a
        // negative index reaches the list indexer, which throws.
        if (index < oddList.Count)
        {
            return oddList[index];
        }
        return null;
    }

    public AttendanceItem GetAttendanceItemEven(int index)
    {
        // Same bounds rule as the odd getter, applied to the even list.
        if (index < evenList.Count)
        {
            return evenList[index];
        }
        return null;
    }

    // 初期化
    public void Initialize()
    {
        // Both loaders append to the existing lists, so calling Initialize again adds every row a
        // second time.
        LoadOddList();
        LoadEvenList();
    }

    // 奇数の読み込み
    private void LoadOddList()
    {
        // データ数
        int dataCount = MonoSingleton<Document>.Instant.Table.GetDataCount<BS_ATTENDANCE_REWARD_ODD>();
        for (int idx = 0; idx < dataCount; idx++)
        {
            BS_ATTENDANCE_REWARD_ODD data = MonoSingleton<Document>.Instant.Table.GetData<BS_ATTENDANCE_REWARD_ODD>(idx);
            if (data != null)
            {
                // post + item
                int[] postIndexArray = data.GetArrayInt(data.postIndex);
                int[] itemCountArray = data.GetArrayInt(data.itemCount);
                BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(postIndexArray[0]);
                if (postInfo != null)
                {
                    // ファイルパス
                    string filePath = data.CombinePath(data.iconPath, data.iconFile, BS_DATA.FileTypes.Image);

                    // 通貨かアイテムか
                    AttendanceItem.Types type = AttendanceItem.Types.Money;
                    BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(postInfo.attachmentItemIndex);
                    if (itemInfo != null)
                    {
                        if (itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.EquipmentItem))
                        {
                            type = AttendanceItem.Types.Item;
                        }
                    }
                    AttendanceItem attendanceItem = new AttendanceItem(type, filePath, itemCountArray[0]);
                    oddList.Add(attendanceItem);
                }
            }
        }
    }

    // 偶数の読み込み
    private void LoadEvenList()
    {
        // データ数
        int dataCount = MonoSingleton<Document>.Instant.Table.GetDataCount<BS_ATTENDANCE_REWARD_EVEN>();
        // Mirrors LoadOddList step for step against the even table and fills evenList.
        for (int idx = 0; idx < dataCount; idx++)
        {
            BS_ATTENDANCE_REWARD_EVEN data = MonoSingleton<Document>.Instant.Table.GetData<BS_ATTENDANCE_REWARD_EVEN>(idx);
            if (data != null)
            {
                // post + item
                int[] postIndexArray = data.GetArrayInt(data.postIndex);
                int[] itemCountArray = data.GetArrayInt(data.itemCount);
                BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(postIndexArray[0]);
                if (postInfo != null)
                {
                    // ファイルパス
                    string filePath = data.CombinePath(data.iconPath, data.iconFile, BS_DATA.FileTypes.Image);

                    // 通貨かアイテムか
                    AttendanceItem.Types type = AttendanceItem.Types.Money;
                    BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(postInfo.attachmentItemIndex);
                    if (itemInfo != null)
                    {
                        if (itemInfo.CheckAttribute(BS_ITEM_INFO.AttributeValues.EquipmentItem))
                        {
                            type = AttendanceItem.Types.Item;
                        }
                    }
                    AttendanceItem attendanceItem = new AttendanceItem(type, filePath, itemCountArray[0]);
                    evenList.Add(attendanceItem);
                }
            }
        }
    }
}
