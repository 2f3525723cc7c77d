/*
 * Shows the item cards of one element as a scrolling book that keeps only five line objects alive
 * and refills them as the panel is dragged. Init places a title bar per Water group and records
 * the centre y of every card line in distanceList. Update turns the panel's y position into a
 * first visible line index and refills only the lines entering the five-line window.
 * InputNextSlotData maps each global line index to a pool object, a group and a first card, and
 * hands that slice to GuiIllustratedCardListItem. ReInputData switches the element, relabels the
 * titles and refills the window.
 */
using UnityEngine;

public class GuiIllustratedCardDragItem : MonoBehaviour
{
	// 모델 늘이면 안됨.
	private readonly int FIXED_LINE_COUNT = BS_DATA.MAX_ITEM_COLLECTION_COLUM_DATA;
	/// <summary>
	/// Pool size and the most lines refilled at once; five consecutive line indices always land on
	/// five different pool objects through index % 5.
	/// </summary>
	private readonly int CREATE_LINE_COUNT = 5;
	private bool isInit = false;
	private UIPanel dragPanel;
	private Transform gridRoot;
	private System.Collections.Generic.List<Transform> titleTransformList = new System.Collections.Generic.List<Transform>();
	private System.Collections.Generic.List<Transform> lineObjectPool = new System.Collections.Generic.List<Transform>();
	/// <summary>
	/// Centre y of each card line in global line order, filled once in Init; InputNextSlotData
	/// indexes it directly, so a line index must stay below its count.
	/// </summary>
	private System.Collections.Generic.List<float> distanceList = new System.Collections.Generic.List<float>();
	private Vector3 beforePosition = Vector3.zero;
	public ElementTypes CurrentElement { get; private set; }
	private int CurrentLineIndex { get; set; }
	/// <summary>
	/// Recomputed from PictorialCardBook on every read.
	/// </summary>
	private int MaxCardLineCount
	{
		get
		{
			System.Collections.Generic.List<PictorialItemCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialItemCardGroup(CurrentElement);
			int totalCount = 0;
			for(int i=0; i<arrayGroup.Count; i++)
			{
				totalCount += arrayGroup[i].GetLineCount();
			}
			return totalCount;
		}
	}
	/// <summary>
	/// Average space per line with the 30-unit gaps between groups spread over all lines; groups of
	/// 2 and 1 lines give (3*125 + 1*30)/3 = 135.
	/// </summary>
	private float LineObjectHeight
	{
		get
		{
			System.Collections.Generic.List<PictorialItemCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialItemCardGroup(CurrentElement);
			return (this.MaxCardLineCount*125f+(arrayGroup.Count-1)*30f)/this.MaxCardLineCount;
		}
	}

	void Awake()
	{
		dragPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		gridRoot = transform.FindChild("GridRoot");
	}
	
	/// <summary>
	/// The first enable selects Water and builds the layout; later enables restore CurrentElement's
	/// tab and refresh the counts.
	/// </summary>
	void OnEnable()
	{
		if(isInit == false)
		{
			NGUITools.FindInParents<GuiIllustratedCardbookUI>(gameObject).SetElementTab(ElementTypes.Water);
			Init();
		}
		else
		{
			NGUITools.FindInParents<GuiIllustratedCardbookUI>(gameObject).SetElementTab(CurrentElement);
			SetElementCount();
		}
	}

	void OnDestory()
	{
		titleTransformList.Clear();
		lineObjectPool.Clear();
		distanceList.Clear();
	}

	void Update()
	{
		// Subtracting half a line moves the boundaries to line centres: with height 135 and panel
		// y 300, (300-67.5)/135 = 1.72 floors to 1, and negative results clamp to 0.
		int lineIndex = Mathf.FloorToInt((dragPanel.transform.localPosition.y - (this.LineObjectHeight/2))/this.LineObjectHeight);
		lineIndex = lineIndex<0 ? 0 : lineIndex;
		
		if(CurrentLineIndex != lineIndex)
		{
			int count = lineIndex - CurrentLineIndex;
			count = Mathf.Abs(count);
			count = count<0 ? 1 : count;
			count = count>5 ? 5 : count;
			CurrentLineIndex = lineIndex;
			
			if(beforePosition.y > dragPanel.transform.localPosition.y)
			{
				// 업데이트 : 다음 데이터 아래쪽 라인에 진행
				InputNextSlotData(CurrentLineIndex, count);
			}
			else if(beforePosition.y < dragPanel.transform.localPosition.y)
			{
				// 업데이트 : 다음 데이터 위쪽 라인에 진행
				InputNextSlotData(CurrentLineIndex+4-(count-1), count);
			}
			
			beforePosition = dragPanel.transform.localPosition;
		}
	}

	/// <summary>
	/// The layout comes from Water's groups and is not rebuilt, so another element is assumed to
	/// have no more groups or lines than Water.
	/// </summary>
	void Init()
	{
		float y = 0;
		// 라운드 슬롯 오브젝트
		Object slotObject = ScriptSingleton<AssetFiles>.Instant.LoadAsset("GUI/ItemSlotUI(New).prefab");
		System.Collections.Generic.List<PictorialItemCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialItemCardGroup(ElementTypes.Water);
		
		for(int i=0; i<CREATE_LINE_COUNT; i++)
		{
			GameObject lineObject = AssetObject.CreateGameObject("GUI/IllustratedCardBook/IllustratedCardListItem.prefab", gridRoot, true, Vector3.one);
			lineObject.GetComponent<GuiIllustratedCardListItem>().AttachSlotObject(slotObject, FIXED_LINE_COUNT);
			lineObject.SetActive(false);
			this.lineObjectPool.Add(lineObject.transform);
		}
		
		// The first title sits at y 0 and takes 20 units; each later title gets 15 units above and
		// below, which is the 30-unit gap used by LineObjectHeight.
		for(int i=0; i<arrayGroup.Count; i++)
		{
			// 타이틀
			if(i==0)
			{
				GameObject title = AssetObject.CreateGameObject("GUI/IllustratedCardBook/IllustratedTitleBar_First.prefab", gridRoot, true, Vector3.one);
				title.transform.localPosition = new Vector3(0, y, 0);
				y-=20;
				titleTransformList.Add(title.transform);
			}
			else
			{
				y-=15;
				GameObject title = AssetObject.CreateGameObject("GUI/IllustratedCardBook/IllustratedTitleBar_Item.prefab", gridRoot, true, Vector3.one);
				title.transform.localPosition = new Vector3(0, y, 0);
				y-=15;
				titleTransformList.Add(title.transform);
			}
			
			
			// 아이템
			for(int j=0; j<arrayGroup[i].GetLineCount(); j++)
			{
				// A line spans 125 units with its centre 62.5 below its top; a first group of 2
				// lines gives centres -82.5 and -207.5.
				y-=62.5f;
				this.distanceList.Add(y);
				y-=62.5f;
			}	
		}
		
		// 마지막 라인 하나 더 생성 => 항상 마지막은 공백상태
		GameObject tail = AssetObject.CreateGameObject("GUI/IllustratedCardBook/IllustratedTitleBar_Item.prefab", gridRoot, true, Vector3.one);
		// Placed where a next title would go, with all widgets transparent, so the grid ends in
		// empty space.
		tail.transform.localPosition = new Vector3(0, (y+15), 0);
		
		foreach(UIWidget w in tail.GetComponentsInChildren<UIWidget>())
			w.alpha = 0;

		isInit = true;
	}
	
	/// <summary>
	/// Order of the strings is Water, Wind, Earth, Fire, each as acquired/total.
	/// </summary>
	void SetElementCount()
	{
		NGUITools.FindInParents<GuiIllustratedCardbookUI>(gameObject).SetElementAcquireCount(
		ScriptSingleton<PictorialCardBook>.Instant.GetItemAllAcquireCount(ElementTypes.Water).ToString()+"/"+ScriptSingleton<PictorialCardBook>.Instant.GetItemCardCount(ElementTypes.Water).ToString(),
		ScriptSingleton<PictorialCardBook>.Instant.GetItemAllAcquireCount(ElementTypes.Wind).ToString()+"/"+ScriptSingleton<PictorialCardBook>.Instant.GetItemCardCount(ElementTypes.Wind).ToString(),
		ScriptSingleton<PictorialCardBook>.Instant.GetItemAllAcquireCount(ElementTypes.Earth).ToString()+"/"+ScriptSingleton<PictorialCardBook>.Instant.GetItemCardCount(ElementTypes.Earth).ToString(),
		ScriptSingleton<PictorialCardBook>.Instant.GetItemAllAcquireCount(ElementTypes.Fire).ToString()+"/"+ScriptSingleton<PictorialCardBook>.Instant.GetItemCardCount(ElementTypes.Fire).ToString());
	}
	
	void SetTitleLabel(Transform target, string name, int currentCount, int maxCount)
	{
		target.FindChild("txt_comment").GetComponent<UILabel>().text = Localization.instance.Get("10230")+" "+currentCount.ToString() + "/" + maxCount.ToString();
		target.FindChild("txt_name").GetComponent<UILabel>().text = name;
	}

	void InputCollectionData(ElementTypes element)
	{
		System.Collections.Generic.List<PictorialItemCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialItemCardGroup(element);
		
		for(int i=0; i<arrayGroup.Count; i++)
		{
			SetTitleLabel(titleTransformList[i].transform, arrayGroup[i].Name, arrayGroup[i].GetLineAcquireCount(), arrayGroup[i].GetCardCount());
		}

		InputNextSlotData(CurrentLineIndex);
	}

	void InputNextSlotData(int lineIndex)
	{
		InputNextSlotData(lineIndex, CREATE_LINE_COUNT);
	}

	/// <summary>
	/// Indices at or past MaxCardLineCount are skipped, so near the end the window may fill fewer
	/// than repeate lines.
	/// </summary>
	void InputNextSlotData(int lineIndex, int repeate)
	{
		System.Collections.Generic.List<PictorialItemCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialItemCardGroup(CurrentElement);

		for(int i=0; i<repeate; i++)
		{
			int index = lineIndex + i;
			StopAllCoroutines();		
			if(index < this.MaxCardLineCount)
			{
				Transform transform = lineObjectPool[index%CREATE_LINE_COUNT];
				transform.gameObject.SetActive(true);
				transform.localPosition = new Vector3(0, this.distanceList[index]);
				transform.GetComponent<GuiIllustratedCardListItem>().InputSlotData(arrayGroup[GetGroupIndex(index)], GetStartCardDataIndex(index), FIXED_LINE_COUNT);
			}
		}
		
	}
	
	/// <summary>
	/// Returns the first group whose running line total exceeds the index; with groups of 2 and 1
	/// lines, index 2 gives group 1, and an index past every group gives 0.
	/// </summary>
	int GetGroupIndex(int nextLineIndex)
	{
		System.Collections.Generic.List<PictorialItemCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialItemCardGroup(CurrentElement);
		
		int max = arrayGroup[0].GetLineCount();
		int target = 0;

		for(int i=0; i<arrayGroup.Count; i++)
		{
			if(nextLineIndex < max)
			{
				target = i;
				break;
			}
	
			if((i+1) < arrayGroup.Count)
				max+=arrayGroup[i+1].GetLineCount();
		}

		return target;
	}
	
	/// <summary>
	/// Subtracts whole groups until the index falls inside one; with groups of 2 and 1 lines and 6
	/// slots per line, index 1 starts at card 6 and index 2 at card 0.
	/// </summary>
	int GetStartCardDataIndex(int nextLineIndex)
	{
		// 0~?, 0~?, 0~? 각 해당 인덱스가 아니라 0부터 누적된 index
		
		// 해당 index의 라인 그룹
		// 해당 index의 라인의 시작 index
		int startLine = 0;
		int target = nextLineIndex;
		System.Collections.Generic.List<PictorialItemCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialItemCardGroup(CurrentElement);

		for(int i=0; i<arrayGroup.Count; i++)
		{	
			if(target-arrayGroup[i].GetLineCount() < 0)
			{
				startLine = target;
				break;
			}
			else
			{
				target-=arrayGroup[i].GetLineCount();
			}
		}
		
		return startLine*FIXED_LINE_COUNT;
	}
	
	// ********** event ********** //
	public void ReInputData(ElementTypes element)
	{
		// Selecting the tab already shown reloads nothing.
		if(element != CurrentElement)
		{
			CurrentElement = element;

			InputCollectionData(CurrentElement);
		}
	}
}
