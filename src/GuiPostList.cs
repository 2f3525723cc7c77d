/*
 * Feeds a drag-list adapter with the account's posts. CreateItemList copies the non-null entries
 * of MyPostList into itemList and sets the adapter's maximum size. InputItemData binds each slot
 * object to a post, or hides it when its index is past the list. Init runs from OnEnable until the
 * adapter verifies, and Varify then keeps it from running again.
 */
using UnityEngine;

public class GuiPostList : UIAdapterManager, UIAdapterInterface
{
    private BetterList<PostData> itemList = new BetterList<PostData>();
    public override void Awake()
    {
        base.Awake();
        // Registers this object as the adapter's interface.
        SetInterface(this);
    }
    public void OnDestory()
    {
        itemList.Clear();
    }
    public void OnEnable()
    {
        if (Varify == false)
            Init();
    }
    public void Init()
    {
        if (adapter.Verify)
        {
            CreateItemList();
            // Binds every slot object once, one index at a time, after the item list is rebuilt.
            for (int index = 0; index < adapter.DragItem_ListSize; index++)
            {
                adapter.GetItemObject(index).name = "PostDragItem_" + index;
                this.InputItemData(index, 1);
            }

            Varify = true;
        }
    }
    public void InputItemData(int startIndex, int size)
    {
        for (int i = 0; i < size; i++)
        {
            int index = startIndex + i;

            // Example: with 2 posts and 4 slot objects, slots 0 and 1 get posts and slots 2 and 3
            // are deactivated.
            if (index < itemList.size)
            {
                adapter.GetItemObject(index).SetActive(true);
                PostData postData = itemList[index];
                adapter.GetItemObject(index).GetComponent<GuiPostSlot>().SetPostSlot(postData);
            }
            else adapter.GetItemObject(index).SetActive(false);
        }
    }
    public void CreateItemList()
    {
        itemList.Clear();
        for (int index = 0; index < MonoSingleton<NetworkSession>.Instant.Data.Account.MyPostList.Count; ++index)
        {
            PostData postData = MonoSingleton<NetworkSession>.Instant.Data.Account.MyPostList.GetDataByIndex(index);
            if (postData != null)
                itemList.Add(postData);
        }
        // The adapter's scroll range follows the number of non-null posts copied.
        adapter.DragItem_MaxSize = itemList.size;
    }
    public void Reposition()
    {
        if (adapter != null)
        {
            adapter.AdapterPositionResetInstant();
        }
    }
}
