/*
 * Recycles a fixed pool of item objects under an NGUI grid so a scroll panel can show a longer
 * data list. Start clones createItemCount items and two invisible dummies, and DragItem_MaxSize
 * moves the far dummy to the list's last line. Each Update compares the panel's position with the
 * one saved at the last shift, and a move past a threshold carries one line of pooled objects from
 * one end of the pool to the other. Data index k is kept in slot k % pool size, so nextItemIndex,
 * one past the last laid-out index, tells which slot shows what. Each shift or forced jump raises
 * OnMoveDragItem, and listeners refill those slots through GetItemObject.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
/// <summary>
///  Drag 초과 리스트 어댑터
///  - 3줄 Grid 리스트 간 치환이 일어나는 UI 처리.
/// </summary>
public class UIDragAdapter : MonoBehaviour
{
    public enum Direction { UP, Down, Left, Right }

    public delegate void CreateDragItem();
    /// <summary>
    /// movingStartIndex is the first data index whose slots were just moved and repeat is how many
    /// consecutive indices follow; a line shift passes one line's item count, a forced position
    /// passes the whole pool.
    /// </summary>
    public delegate void MoveDragItem(int movingStartIndex, int repeat, Direction dir);

    public event CreateDragItem OnCreateDragItem;
    public event MoveDragItem OnMoveDragItem;

    /// <summary>
    /// Total number of data items, with negative values stored as 0. With 10 items and 3 per line,
    /// (10 - 1) / 3 = 3, so the finish dummy goes 3 cell heights down (3 widths right for a
    /// horizontal adapter). At 1 or fewer it returns to the origin. Before Init has made the dummy,
    /// only the number is stored.
    /// </summary>
    public int DragItem_MaxSize { 
        set {
            dragItemLimit = value < 0 ? 0 : value;

            if (dummyObject != null && grid != null && dragItemLimit > 1) {
                int maxLinePerItem = grid.maxPerLine > 1 ? grid.maxPerLine : 1;

                if (arrangement == UIGrid.Arrangement.Horizontal) {
                    dummyObject.transform.localPosition = new Vector3(grid.cellWidth * ((dragItemLimit - 1) / maxLinePerItem), 0); 
                }
                else {
                    dummyObject.transform.localPosition = new Vector3(0, -1 * grid.cellHeight * ((dragItemLimit - 1) / maxLinePerItem)); 
                }
            }
            else if (dummyObject != null && dragItemLimit <= 1) {
                dummyObject.transform.localPosition = Vector3.zero;
            }
        } 
        get {
            return dragItemLimit;
        } 
    }

    public int DragItem_ListSize {
        get {
            return itemList.size;
        }
    }

    /// <summary>
    /// 이 시점 이전의 아이템 수. 이걸 보여줘야 가장 처음에 아이템이 연결됨.
    /// </summary>
    /// <value>The drag item first view index.</value>
    public int DragItem_FirstViewIndex {
        // With a pool of 12 and nextItemIndex 18, the first shown data index is 6.
        get {
            return nextItemIndex - itemList.size;
        }
    }

    public int DragItem_NextIndex {
        get {
            return nextItemIndex;
        }
    }

    private UIGrid grid;
    private UIPanel dragPanel;
    private UIDraggablePanel draggablePanel;
    /// <summary>
    /// The pooled slot objects; their count is fixed by Init and is the divisor of every slot
    /// lookup.
    /// </summary>
    private BetterList<GameObject> itemList = new BetterList<GameObject>();
    private GameObject dummyObject;
    private Vector3 beforePosition = Vector3.zero;
    /// <summary>
    /// Sum of cell sizes shifted so far, rising toward the list end; it offsets the shift
    /// thresholds so each further line needs one more cell of drag.
    /// </summary>
    private float movingValue;
    /// <summary>
    /// One past the last data index laid out; it starts at the pool size.
    /// </summary>
    private int nextItemIndex;
    /// <summary>
    /// Set only once Init has found a parent UIPanel; until then MovingItem does nothing.
    /// </summary>
    private bool isVerify;
    private int dragItemLimit;

    public int createItemCount;
    public GameObject createItem;
    /// <summary>
    /// Axis the adapter scrolls along; MovingItem acts only when the grid uses the opposite
    /// arrangement.
    /// </summary>
    public UIGrid.Arrangement arrangement = UIGrid.Arrangement.Vertical;

    /// <summary>
    /// The grid's maxPerLine, with 0 or 1 read as 1, or 1 when there is no grid.
    /// </summary>
    public int ItemMaxPerLine { 
        get { 
            if (grid != null) {
                return grid.maxPerLine > 1 ? grid.maxPerLine : 1; 
            }
            else {
                return 1;
            }
        }
    }

    public bool Verify { get { return isVerify; } }

    void Awake()
    {
        grid = GetComponent<UIGrid>();
        // The nearest UIPanel above; its position and clip range drive every shift decision.
        dragPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    ///  초기화.
    /// </summary>
    private void Init()
    {
        // Without a template nothing is built and isVerify stays false.
        if(createItem != null) {
            // The template stays active until the dummies are cloned, so clones start active, and
            // is hidden afterwards.
            createItem.SetActive(true);

            for(int i=0; i<createItemCount; ++i) {
                GameObject clone = AssetObject.CreateGameObject(createItem);
                clone.name = "dragItem_" + i.ToString();
                clone.transform.parent = transform;
                clone.transform.localPosition = Vector3.zero;
                clone.transform.localScale = Vector3.one;
                // UIDragPanelContents lets a drag begun on an item move the parent draggable
                // panel; each clone's own UIPanel is removed so its widgets belong to the parent
                // panel.
                clone.AddComponent<UIDragPanelContents>();
                Destroy(clone.GetComponent<UIPanel>());

                itemList.Add(clone);
            }

            // The grid lays the pool out once; later moves are placed by hand.
            grid.Reposition();

            // The first dummy stays at the origin; only the finish dummy is kept, so
            // DragItem_MaxSize can move it.
            CreateDummyObject("dummyDragItemFirst");
            dummyObject = CreateDummyObject("dummyDragItemFinish");

            createItem.SetActive(false);

            movingValue = 0;
            // Slots hold data 0 to size - 1, so the next index to lay out is the pool size.
            nextItemIndex = itemList.size;

            if (dragPanel != null) {
                beforePosition = dragPanel.transform.localPosition;
                // OnCreateDragItem is raised only here during Start, so handlers must subscribe
                // before then.
                isVerify = true;

                if (OnCreateDragItem != null) {
                    OnCreateDragItem();
                }
            }
        }
    }

    void Enable()
    {
        // Runs Init again only if it has not yet found a panel.
        if (!isVerify) {
            Init();
        }
    }

    void Update()
    {
        MovingItem();
    }

    /// <summary>
    /// 아이템 치환
    /// </summary>
    private void MovingItem()
    {
        // Direction is judged against the position stored at the last line shift, not the last
        // frame, so small moves add up until a threshold is crossed.
        if (isVerify && beforePosition != dragPanel.transform.localPosition) {
            // 수직 어댑터일 경우 수직 Drag, 수평 어댑터일 경우 수평 Drag 처리.
            if (arrangement == UIGrid.Arrangement.Vertical && grid.arrangement == UIGrid.Arrangement.Horizontal) {
                if(beforePosition.y > dragPanel.transform.localPosition.y) {
                    // Panel y falling brings earlier lines into view. The offset is the grid's
                    // position relative to the clip center and shrinks as it falls.
                    DownAndRightMove(transform.localPosition.y - dragPanel.clipRange.y, grid.cellHeight, dragPanel.clipRange.w, Direction.Down);
                }
                else if(beforePosition.y < dragPanel.transform.localPosition.y) {
                    UpAndLeftMove(transform.localPosition.y - dragPanel.clipRange.y, grid.cellHeight, dragPanel.clipRange.w, Direction.UP);
                }
            }
            else if (arrangement == UIGrid.Arrangement.Horizontal && grid.arrangement == UIGrid.Arrangement.Vertical) {
                if(beforePosition.x < dragPanel.transform.localPosition.x) {
                    // Panel x rising brings earlier columns into view; the offset is taken the
                    // other way round so it also shrinks toward earlier items.
                    DownAndRightMove(dragPanel.clipRange.x - transform.localPosition.x, grid.cellWidth, dragPanel.clipRange.z, Direction.Right);
                }
                else if(beforePosition.x > dragPanel.transform.localPosition.x) {
                    UpAndLeftMove(dragPanel.clipRange.x - transform.localPosition.x, grid.cellWidth, dragPanel.clipRange.z, Direction.Left);
                }
            }
        }
    }

    /// <summary>
    /// 아래, 오른쪽, 치환 처리
    /// - 본 함수가 호출되었다는 것은 아이템이 스크롤 뷰 내에 들어왔다는 의미임. 치환 처리.
    /// </summary>
    /// <param name="dragMovePositon">Drag 현재 위치.</param>
    /// <param name="gridValue">UIGrid Width,Height 수치</param>
    private void DownAndRightMove(float dragMovePositon, float gridValue, float clipValue, Direction dir)
    {
        float triggerValue = 0;
        if (dir == Direction.Down) {
            // Half the clip length plus half a cell, e.g. a 400 high clip with 100 high cells
            // gives 250.
            triggerValue = ((dragPanel.clipRange.w + grid.cellHeight) / 2);
        }
        else if (dir == Direction.Right) {
            triggerValue = ((dragPanel.clipRange.z + grid.cellWidth) / 2);
        }

        // movingValue drops one cell per shift, so each further earlier line needs the offset to
        // fall one more cell.
        if (dragMovePositon + (1 * gridValue) - movingValue <= triggerValue) {
            beforePosition = dragPanel.transform.localPosition;
            int maxLinePerItem = grid.maxPerLine > 1 ? grid.maxPerLine : 1;

            // Stops at the list start: once the first shown index is 0 nothing moves.
            if ((nextItemIndex - itemList.size) > 0) {
                nextItemIndex -= maxLinePerItem;
                movingValue -= gridValue;

                // With a pool of 12, 3 per line and nextItemIndex 18, it drops to 15; slots 3 to
                // 5, which held data 15 to 17 (the last line), move to line (15 - 12) / 3 = 1 as
                // data 3 to 5.
                for (int linecount = 0; linecount < maxLinePerItem; ++linecount) {
                    float tempZ = itemList[(nextItemIndex + linecount) % itemList.size].transform.localPosition.z;

                    if (dir == Direction.Down) {
                        itemList[(nextItemIndex + linecount) % itemList.size].transform.localPosition = new Vector3(grid.cellWidth * linecount, -1 * ((grid.cellHeight * ((nextItemIndex - itemList.size) / maxLinePerItem))), tempZ);
                    }
                    else if (dir == Direction.Right) {
                        itemList[(nextItemIndex + linecount) % itemList.size].transform.localPosition = new Vector3(grid.cellWidth * ((nextItemIndex - itemList.size) / maxLinePerItem), -1 * (linecount * grid.cellHeight), tempZ);
                    }
                }

                if (OnMoveDragItem != null) {
                    // The reported start is the new first shown index, the data index now held by
                    // the moved slots.
                    OnMoveDragItem(nextItemIndex - itemList.size, maxLinePerItem, dir == Direction.Down ? Direction.Down : Direction.Right);
                }
            }
        }
    }

    /// <summary>
    /// 위,왼쪽, 치환 처리
    /// - 본 함수가 호출되었다는 것은 아이템이 스크롤 뷰 바깥으로 빠져나갔다는 의미임. 치환 처리.
    /// </summary>
    /// <param name="dragMovePositon">Drag 현재 위치.</param>
    /// <param name="gridValue">UIGrid Width,Height 수치</param>
    private void UpAndLeftMove(float dragMovePositon, float gridValue, float clipValue, Direction dir)
    {
        float triggerValue = 0;
        if (dir == Direction.UP) {
            triggerValue = ((dragPanel.clipRange.w + grid.cellHeight) / 2);
        }
        else if (dir == Direction.Left) {
            triggerValue = ((dragPanel.clipRange.z + grid.cellWidth) / 2);
        }

        // movingValue rises one cell per shift, so each later line needs one more cell of offset.
        if (dragMovePositon - movingValue >= triggerValue) {
            beforePosition = dragPanel.transform.localPosition;
            int maxLinePerItem = grid.maxPerLine > 1 ? grid.maxPerLine : 1;

            // Shifts only when the list has more lines than the clip holds: 10 items at 3 per line
            // is 3.33 lines, below the 4 lines of a 400 clip with 100 cells, so nothing moves.
            if (((float)DragItem_MaxSize / (float)maxLinePerItem) > (clipValue / gridValue)) {
                // Stops once nextItemIndex is past the last data index.
                if (nextItemIndex <= DragItem_MaxSize - 1) {
                    for (int linecount = 0; linecount < maxLinePerItem; ++linecount) {
                        float tempZ = itemList[(nextItemIndex + linecount) % itemList.size].transform.localPosition.z;
                        if (dir == Direction.UP) {
                            itemList[(nextItemIndex + linecount) % itemList.size].transform.localPosition = new Vector3(grid.cellWidth * linecount, -1 * ((grid.cellHeight * (nextItemIndex / maxLinePerItem))), tempZ);
                        }
                        else if (dir == Direction.Left) {
                            itemList[(nextItemIndex + linecount) % itemList.size].transform.localPosition = new Vector3(grid.cellWidth * (nextItemIndex / maxLinePerItem), -1 * (linecount * grid.cellHeight), tempZ);
                        }
                    }

                    nextItemIndex += maxLinePerItem;
                    movingValue += gridValue;

                    if (OnMoveDragItem != null) {
                        // Reports the indices just assigned, 12 with count 3 in that example.
                        OnMoveDragItem(nextItemIndex - maxLinePerItem, maxLinePerItem, dir == Direction.UP ? Direction.UP : Direction.Left);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 더미 오브젝트 생성. 더미 오브젝트는 실제 작동하면 안되는 GUI 들.
    /// </summary>
    /// <returns>The dummy object.</returns>
    private GameObject CreateDummyObject(string name)
    {
        GameObject dummy = AssetObject.CreateGameObject(createItem);
        dummy.name = name;
        dummy.transform.parent = transform;
        dummy.transform.localScale = Vector3.one;
        dummy.transform.localPosition = Vector3.zero;

        // A dummy cannot be hit or seen: its UIPanel is removed, colliders in all children,
        // inactive ones too, are disabled and every widget's alpha is 0.
        Destroy(dummy.GetComponent<UIPanel>());
        foreach(var col in dummy.GetComponentsInChildren<Collider>(true)) {
            col.enabled = false;
        }
        foreach(var widget in dummy.GetComponentsInChildren<UIWidget>(true)) {
            widget.alpha = 0;
        }

        return dummy;
    }

    /// <summary>
    /// Panel 위치 재설정
    ///  - 처음 위치로 초기화
    /// </summary>
    public void AdapterPositionReset()
    {
        if(dragPanel != null && grid != null) {
            // Springs the panel back to the origin and lets the grid re-lay the pool; the
            // adapter's indices and movingValue are left as they are.
            SpringPanel.Begin(dragPanel.gameObject, Vector3.zero, 8);
            grid.Reposition();
        }
    }

    /// <summary>
    /// 즉시 위치 즉시 초기화
    /// </summary>
    public void AdapterPositionResetInstant()
    {
        if (dragPanel != null && grid != null) {
            // A running spring would keep pulling the panel after the jump, so it is removed
            // first.
            SpringPanel panel = dragPanel.GetComponent<SpringPanel>();
            if (panel != null) {
                Destroy(panel);
            }

            // Restores the state Init leaves: slot i shows data i, on line i / per-line at place i
            // % per-line, with rows and columns swapped for the horizontal case.
            if (ForceMovePanel(Vector3.zero)) {
                movingValue = 0;
                nextItemIndex = itemList.size;
                beforePosition = Vector3.zero;

                for (int i = 0; i < itemList.size; ++i) {
                    float tempZ = itemList[i].transform.localPosition.z;
                    if (arrangement == UIGrid.Arrangement.Vertical && grid.arrangement == UIGrid.Arrangement.Horizontal) {
                        itemList[i].transform.localPosition = new Vector3(grid.cellWidth * (i % ItemMaxPerLine), -1 * (grid.cellHeight * (i / ItemMaxPerLine)), tempZ);
                    }
                    else {
                        itemList[i].transform.localPosition = new Vector3(grid.cellWidth * (i / ItemMaxPerLine), -1 * (grid.cellHeight * (i % ItemMaxPerLine)), tempZ);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 강제로 DragPanel 위치를 움직인다.
    /// </summary>
    /// <returns><c>true</c>, if move panel was forced, <c>false</c> otherwise.</returns>
    /// <param name="pos">Position.</param>
    private bool ForceMovePanel(Vector3 pos)
    {
        if (dragPanel != null) {
            Vector3 beforePanelDelta = dragPanel.transform.localPosition;
            dragPanel.transform.localPosition = pos;
            // The clip center moves opposite to the panel, so the clipped region stays put in the
            // parent: moving the panel from y 0 to 200 lowers clipRange.y by 200.
            dragPanel.clipRange = new Vector4(dragPanel.clipRange.x + (beforePanelDelta.x - pos.x), dragPanel.clipRange.y + (beforePanelDelta.y - pos.y), dragPanel.clipRange.z, dragPanel.clipRange.w);
            return true;            
        }

        return false;
    }

    /// <summary>
    /// 강제로 뷰 인덱스를 설정함.[ 데이터가 로딩 되었을 때 호출 권장 ]
    /// </summary>
    /// <param name="firstViewIndex">First view index.</param>
    public void AdapterForcePosition(int firstViewIndex)
    {
        if(dragPanel != null && grid != null) {
            // Each whole line before firstViewIndex is one cell of panel travel. Index 6 at 3 per
            // line moves the panel 2 cells, up for vertical and to negative x for horizontal.
            float gridValue = (arrangement == UIGrid.Arrangement.Vertical) ? grid.cellHeight : grid.cellWidth;

            int move_linecount = firstViewIndex / ItemMaxPerLine;

            Vector3 movingPos = Vector3.zero;
            if (arrangement == UIGrid.Arrangement.Vertical) {
                movingPos.x = dragPanel.transform.localPosition.x;
                movingPos.y = move_linecount * gridValue;
                movingPos.z = dragPanel.transform.localPosition.z;
            }
            else {
                movingPos.x = -1 * move_linecount * gridValue;
                movingPos.y = dragPanel.transform.localPosition.y;
                movingPos.z = dragPanel.transform.localPosition.z;
            }

            if (ForceMovePanel(movingPos)) {
                // State is set as if the lines had been shifted one by one: movingValue equals the
                // travel and nextItemIndex is one pool past the first index.
                movingValue = move_linecount * gridValue;
                nextItemIndex = firstViewIndex + DragItem_ListSize;
                beforePosition = movingPos;

                for (int i = 0; i < DragItem_ListSize; ++i) {
                    // Walks data indices first to first + size - 1; with first 6 and a pool of 12,
                    // slot 6 gets data 6 and slot 0 gets data 12.
                    int useItem_Index = (firstViewIndex + i) % DragItem_ListSize;
                    // Positions come from the data index (firstViewIndex + i) while the slot is
                    // chosen by modulo, so each slot lands at the line it will show.
                    int useItem_Z = (firstViewIndex + i);
                    float tempZ = itemList[useItem_Index].transform.localPosition.z;

                    if (arrangement == UIGrid.Arrangement.Vertical && grid.arrangement == UIGrid.Arrangement.Horizontal) {
                        itemList[useItem_Index].transform.localPosition = new Vector3(grid.cellWidth * (useItem_Z % ItemMaxPerLine), -1 * (grid.cellHeight * (useItem_Z / ItemMaxPerLine)), tempZ);
                    }
                    else {
                        itemList[useItem_Index].transform.localPosition = new Vector3(grid.cellWidth * (useItem_Z / ItemMaxPerLine), -1 * (grid.cellHeight * (useItem_Z % ItemMaxPerLine)), tempZ);
                    }
                }

                if (OnMoveDragItem != null) {
                    // Every slot was reassigned, so listeners are asked to refill the whole pool
                    // from firstViewIndex.
                    OnMoveDragItem(firstViewIndex, DragItem_ListSize, Direction.UP);
                }
            }
        }
    }

    /// <summary>
    /// 높이 재조정
    /// </summary>
    public void AdapterRepositionHeight()
    {
        if (dragPanel != null && grid != null) {
            Vector3 movingPos = dragPanel.transform.localPosition;
            // Springs the panel back one cell height, stopping at 0 instead of going negative.
            movingPos.y -= grid.cellHeight;
            movingPos.y = movingPos.y < 0 ? 0 : movingPos.y;
            SpringPanel.Begin(dragPanel.gameObject, movingPos, 8);
        }
    }

    /// <summary>
    /// 현재 아이템 오브젝트 반환.
    /// </summary>
    /// <returns>The item object.</returns>
    public GameObject GetItemObject(int index)
    {
        if (itemList.size > 0) {
            // Maps a data index to its slot, e.g. data 14 in a pool of 12 is slot 2; null comes
            // back only for an empty pool.
            return itemList[index % itemList.size];
        }

        return null;
    }
}
