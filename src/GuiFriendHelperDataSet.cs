/*
 * Shows or hides the row objects of a UIDragAdapter list by comparing each row index with the size
 * of itemList. The adapter's create and move events call back into Init and InputItemData.
 * OnEnable runs Init until it succeeds once, then performs any rebuild that was deferred while the
 * parent was inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiFriendHelperDataSet : MonoBehaviour
{    
    private UIDragAdapter	adapter;
	
	/// <summary>
	/// Becomes true once Init has laid out the rows, so later enables skip Init.
	/// </summary>
	private bool     Varify = false;
	/// <summary>
	/// Set when ReGernerater ran while the parent was inactive. OnEnable clears it and rebuilds.
	/// </summary>
	private bool	 isRenew = false;
	
    private BetterList<ItemData>					itemList = new BetterList<ItemData>();
	/// <summary>
	/// Maps an item id to a row index for GetItemControl.
	/// </summary>
	private Dictionary<int, int>					itemIDToIndexDict = new Dictionary<int, int>();

    #region Game_Event
    private void Awake()
    {
        this.adapter = this.GetComponent<UIDragAdapter>();
		if(this.adapter != null)
		{
			// Callbacks are registered only if the adapter sits on this same GameObject. Init
			// still dereferences the adapter either way.
			this.adapter.OnCreateDragItem += new UIDragAdapter.CreateDragItem(this.CreateDragItem);
			this.adapter.OnMoveDragItem += new UIDragAdapter.MoveDragItem(this.MoveDragItem);
		}
    }
    private void OnDestory()
    {
        this.itemList.Clear();
        this.itemIDToIndexDict.Clear();
    }
    private void OnEnable()
    {
        if( this.Varify == false )
        {
            this.Init();
        }
		
		if( this.isRenew == true )
		{
			this.isRenew = false;
			this.ReGernerater();
		}
    }
    #endregion
    
    #region Funtion
    private void Init()
    {
        // Does nothing until the adapter reports Verify. The CreateDragItem callback calls Init
        // again later, which lets setup complete then.
        if( this.adapter.Verify == true )
        {
            this.CreateItemList();
            for(int i=0; i<this.adapter.DragItem_ListSize; ++i)
            {
                GameObject item = this.adapter.GetItemObject(i);
                
                // Every row's collider gets the same fixed center.
                item.GetComponent<BoxCollider>().center = new Vector3( -2.22f, 8.8f, -7f );

				// Rows beyond the data count are hidden. With 3 items and 5 rows, rows 3 and 4 are
				// deactivated.
				if( i < this.itemList.size )
					item.SetActive(true);
				else
					item.SetActive(false);
            }
            this.Varify = true;
        }
    }
    
    /// <summary>
    /// startIndex is the first row index to refresh and size is how many rows. Each row is shown
    /// only if its index falls inside itemList.
    /// </summary>
    private void InputItemData(int startIndex, int size)
    {
        for(int i=0; i<size; ++i)
        {
			int nIndex = startIndex+i;
			
            if( nIndex < this.itemList.size )
            {
				this.adapter.GetItemObject(nIndex).SetActive(true);
            }
			else
			{
				this.adapter.GetItemObject(nIndex).SetActive(false);
			}
        }
    }
    
    private void CreateItemList()
    {
    }
    
    public void ReInputData()
    {
        this.InputItemData( this.adapter.DragItem_FirstViewIndex, this.adapter.DragItem_ListSize );
    }
    
    /// <summary>
    /// Rebuilds only while the parent is active. Otherwise it sets isRenew so that the next
    /// OnEnable does the rebuild.
    /// </summary>
    public void ReGernerater()
    {
        if( this.transform.parent.gameObject.activeSelf == true )
        {
            this.CreateItemList();
            this.ReInputData();
        }
        else
        {
			this.isRenew = true;
        }
    }
    
    /// <summary>
    /// Returns null for unknown ids, otherwise the slot control on the row mapped to that id.
    /// </summary>
    public GuiItemSlotControl GetItemControl( int id )
    {
        if(this.itemIDToIndexDict.ContainsKey(id) == true)
        {
            return this.adapter.GetItemObject(this.itemIDToIndexDict[id]).GetComponent<GuiItemSlotControl>();
        }
        return null;
    }
    #endregion
    
    #region Callback
    private void CreateDragItem()
    {
        this.Init();
    }
    /// <summary>
    /// The direction is ignored. Only the start index and row count are used.
    /// </summary>
    private void MoveDragItem(int movingStartIndex, int repeat, UIDragAdapter.Direction dir)
    {
        this.InputItemData( movingStartIndex, repeat );
    }
    #endregion
}
