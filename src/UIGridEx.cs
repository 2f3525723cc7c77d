/*
 * Grid that lays out its own item list in list order, newest insert first, instead of its
 * children. UpdatePosition only sets a flag; the next LateUpdate places each item by cell size and
 * then refreshes the scrollbars of a parent UIDraggablePanel. LockPosition clears the base grid's
 * pending repositionNow request.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class UIGridEx : UIGrid
{
    private bool isUpdate;
    private List<GameObject> itemList = new List<GameObject>();    

    public void InsertItem(GameObject itemObject)
    {
        itemList.Insert(0, itemObject);
    }

    public void RemoveItem(GameObject itemObject)
    {
        itemList.Remove(itemObject);
    }

    public void LockPosition()
    {
        repositionNow = false;
    }

    public void UpdatePosition()
    {
        isUpdate = true;
    }

    private void LateUpdate()
    {
        if (isUpdate) {
            isUpdate = false;

            int line = 0;
            int linecount = 0;
            for (int i = 0; i < itemList.Count; ++i)
            {
                // Vertical fills columns of maxPerLine items: with 2 per line, items go to (0,0),
                // (0,-h), (w,0), (w,-h), (2w,0). Horizontal fills rows instead, and a maxPerLine
                // of 0 never wraps.
                if(arrangement == Arrangement.Vertical) {
                    itemList[i].transform.localPosition = new Vector3(cellWidth * line, -cellHeight * linecount, itemList[i].transform.localPosition.z);
                } else {
                    itemList[i].transform.localPosition = new Vector3(cellWidth * linecount, -cellHeight * line, itemList[i].transform.localPosition.z);
                }

                if (++linecount >= maxPerLine && maxPerLine > 0) {
                    linecount = 0;
                    ++line;
                }
            }

            UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
            if (panel != null) {
                panel.UpdateScrollbars(true);
            }
        }
        
    }
}
