/*
 * Base class that links a UIDragAdapter on the same object to a UIAdapterInterface, which
 * subclasses supply through SetInterface. Awake subscribes to the adapter's create and move
 * events. The event handlers, ReInputData and ReGernerater all forward to the interface and do
 * nothing until SetInterface has been called.
 */
using UnityEngine;


public abstract class UIAdapterManager : MonoBehaviour
{
    protected bool Varify = false;
    protected bool isRenew = false;

    protected UIDragAdapter adapter;

    UIAdapterInterface adapterManager;

    public virtual void Awake()
    {
        adapter = this.GetComponent<UIDragAdapter>();

        if (adapter != null)
        {
            adapter.OnCreateDragItem += CreateDragItem;
            adapter.OnMoveDragItem += MoveDragItem;
        }
    }

    protected void SetInterface(UIAdapterInterface adapterManager)
    {
        this.adapterManager = adapterManager;
    }

    public virtual void ReInputData()
    {
        if(adapterManager != null)
        {
            // Refills the items from the adapter's first visible index for its list size.
            adapterManager.InputItemData(adapter.DragItem_FirstViewIndex, adapter.DragItem_ListSize);
        }
    }

    public virtual void ReGernerater()
    {
        if(adapterManager != null)
        {
            // Rebuilds only while the parent is active; otherwise it just sets isRenew so the
            // rebuild can be done later.
            if (transform.parent.gameObject.activeSelf == true)
            {
                adapterManager.CreateItemList();
                adapterManager.ReInputData();
            }
            else
            {
                this.isRenew = true;
            }
        }
    }

    public virtual void CreateDragItem()
    {
        if (adapterManager != null)
        {
            adapterManager.Init();
        }
    }

    public virtual void MoveDragItem(int movingStartIndex, int repeat, UIDragAdapter.Direction dir)
    {
        if (adapterManager != null)
        {
            // Forwards the start index and the number of items to refill.
            adapterManager.InputItemData(movingStartIndex, repeat);
        }
    }
}
