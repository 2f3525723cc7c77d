/*
 * Shows soul cards of one element as a scrolling list that draws every line with one of five
 * pooled line objects. Init builds title bars and line positions from the Water soul groups, then
 * fills the tab counts and loads Water through ReInputData. Update converts the panel's y into a
 * first visible line index and, when it changes, refills the lines entering the window. Each
 * global line index is resolved to a pool object by modulo, to a group by GetGroupIndex and to a
 * first card by GetStartCardDataIndex.
 */
using UnityEngine;

public class GuiIllustratedCardDragSoul : MonoBehaviour
{
	// 모델 늘이면 안됨.
	private readonly int FIXED_LINE_COUNT = BS_DATA.MAX_ITEM_COLLECTION_COLUM_DATA;
	private readonly int CREATE_LINE_COUNT = 5;
	private bool isInit = false;
	private UIPanel dragPanel;
	private Transform gridRoot;
	/// <summary>
	/// One title per group in group order; InputCollectionData indexes it by the current element's
	/// group count.
	/// </summary>
	private System.Collections.Generic.List<Transform> titleTransformList = new System.Collections.Generic.List<Transform>();
	/// <summary>
	/// Line index n is always drawn by entry n % 5, so a visible window of five lines never shares
	/// an object.
	/// </summary>
	private System.Collections.Generic.List<Transform> lineObjectPool = new System.Collections.Generic.List<Transform>();
	private System.Collections.Generic.List<float> distanceList = new System.Collections.Generic.List<float>();
	private Vector3 beforePosition = Vector3.zero;
	public ElementTypes CurrentElement { get; private set; }
	private int CurrentLineIndex { get; set; }
	/// <summary>
	/// Upper bound for line indices that InputNextSlotData will fill.
	/// </summary>
	private int MaxCardLineCount
	{
		get
		{
			System.Collections.Generic.List<PictorialSoulCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialSoulCardGroup(CurrentElement);
			int totalCount = 0;
			for(int i=0; i<arrayGroup.Count; i++)
				totalCount+=arrayGroup[i].GetLineCount();
			return totalCount;
		}
	}
	/// <summary>
	/// Lets Update divide the panel y by a single height even though group gaps are uneven; one
	/// group of 4 lines gives exactly 125.
	/// </summary>
	private float LineObjectHeight
	{
		get
		{
			System.Collections.Generic.List<PictorialSoulCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialSoulCardGroup(CurrentElement);
			return (this.MaxCardLineCount*125f+(arrayGroup.Count-1)*30f)/this.MaxCardLineCount;
		}
	}

	void Awake()
	{
		dragPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		gridRoot = transform.FindChild("GridRoot");
	}
	
	/// <summary>
	/// isInit separates the one-time build from later enables, which only restore the tab and
	/// counts.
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
		// With height 125, a panel y of 100 gives floor(37.5/125) = 0 and 200 gives
		// floor(137.5/125) = 1.
		int lineIndex = Mathf.FloorToInt((dragPanel.transform.localPosition.y - (this.LineObjectHeight/2))/this.LineObjectHeight);
		lineIndex = lineIndex<0 ? 0 : lineIndex;
		
		if(CurrentLineIndex != lineIndex)
		{
			int count = lineIndex - CurrentLineIndex;
			count = Mathf.Abs(count);
			count = count<0 ? 1 : count;
			count = count>5 ? 5 : count;
			CurrentLineIndex = lineIndex;
			
			// A falling y fills from the new first index onward; a rising y fills lines
			// CurrentLineIndex+5-count through CurrentLineIndex+4, the tail of the window.
			// beforePosition moves only when the index changes.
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
	/// Pool objects start inactive and appear only once InputNextSlotData gives them a line.
	/// </summary>
	void Init()
	{
		// 처음에 한번 인풋
		// ElementTypes.Water
		float y = 0;
		// 라운드 슬롯 오브젝트
		Object slotObject = ScriptSingleton<AssetFiles>.Instant.LoadAsset("GUI/ItemSlotUI(New).prefab");
		System.Collections.Generic.List<PictorialSoulCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialSoulCardGroup(ElementTypes.Water);
		
		for (int i = 0; i < CREATE_LINE_COUNT; i++)
		{
			GameObject lineObject = AssetObject.CreateGameObject("GUI/IllustratedCardBook/IllustratedCardListItem.prefab", gridRoot, true, Vector3.one);
			lineObject.GetComponent<GuiIllustratedCardListItem>().AttachSlotObject(slotObject, FIXED_LINE_COUNT);
			lineObject.SetActive(false);
			this.lineObjectPool.Add(lineObject.transform);
		}
		// 처음에 그룹 타이틀, 아이템을 모두 셋한다.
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
				// distanceList ends with one entry per line across all groups, matching
				// MaxCardLineCount for Water.
				y-=62.5f;
				this.distanceList.Add(y);
				y-=62.5f;
			}	
		}
		
		// 마지막 라인 하나 더 생성 => 항상 마지막은 공백상태
		GameObject tail = AssetObject.CreateGameObject("GUI/IllustratedCardBook/IllustratedTitleBar_Item.prefab", gridRoot, true, Vector3.one);
		tail.transform.localPosition = new Vector3(0, (y+15), 0);
		
		foreach(UIWidget w in tail.GetComponentsInChildren<UIWidget>())
			w.alpha = 0;
		// isInit is set before loading, and ReInputData loads Water only if CurrentElement is not
		// already Water.
		isInit = true;
		SetElementCount();
		ReInputData(ElementTypes.Water);
	}
	
	void SetElementCount()
	{
		NGUITools.FindInParents<GuiIllustratedCardbookUI>(gameObject).SetElementAcquireCount(
		ScriptSingleton<PictorialCardBook>.Instant.GetSoulAllAcquireCount(ElementTypes.Water).ToString()+"/"+ScriptSingleton<PictorialCardBook>.Instant.GetSoulCardCount(ElementTypes.Water).ToString(),
		ScriptSingleton<PictorialCardBook>.Instant.GetSoulAllAcquireCount(ElementTypes.Wind).ToString()+"/"+ScriptSingleton<PictorialCardBook>.Instant.GetSoulCardCount(ElementTypes.Wind).ToString(),
		ScriptSingleton<PictorialCardBook>.Instant.GetSoulAllAcquireCount(ElementTypes.Earth).ToString()+"/"+ScriptSingleton<PictorialCardBook>.Instant.GetSoulCardCount(ElementTypes.Earth).ToString(),
		ScriptSingleton<PictorialCardBook>.Instant.GetSoulAllAcquireCount(ElementTypes.Fire).ToString()+"/"+ScriptSingleton<PictorialCardBook>.Instant.GetSoulCardCount(ElementTypes.Fire).ToString());
	}
	
	/// <summary>
	/// A separate localized prefix precedes current/max.
	/// </summary>
	void SetTitleLabel(Transform target, string name, int currentCount, int maxCount)
	{
		target.FindChild("txt_comment").GetComponent<UILabel>().text = Localization.instance.Get("10232")+" "+currentCount.ToString() + "/" + maxCount.ToString();
		target.FindChild("txt_name").GetComponent<UILabel>().text = name;
	}

	void InputCollectionData(ElementTypes element)
	{
		// Every group title is relabelled before the card window is refilled.
		System.Collections.Generic.List<PictorialSoulCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialSoulCardGroup(element);
		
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

	void InputNextSlotData(int lineIndex, int repeate)
	{
		System.Collections.Generic.List<PictorialSoulCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialSoulCardGroup(CurrentElement);

		// Skipping indices past MaxCardLineCount keeps distanceList lookups in range near the end.
		for(int i=0; i<repeate; i++)
		{
			int index = lineIndex + i;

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
	/// With groups of 3, 2 and 4 lines, indices 0-2 give 0, 3-4 give 1 and 5-8 give 2.
	/// </summary>
	int GetGroupIndex(int nextLineIndex)
	{
		System.Collections.Generic.List<PictorialSoulCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialSoulCardGroup(CurrentElement);
		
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
	
	int GetStartCardDataIndex(int nextLineIndex)
	{
		// 0~?, 0~?, 0~? 각 해당 인덱스가 아니라 0부터 누적된 index
		
		// 해당 index의 라인 그룹
		// 해당 index의 라인의 시작 index
		int startLine = 0;
		int target = nextLineIndex;
		System.Collections.Generic.List<PictorialSoulCardGroup> arrayGroup = ScriptSingleton<PictorialCardBook>.Instant.GetPictorialSoulCardGroup(CurrentElement);

		// For index 4 with groups of 3, 2 and 4 lines, 4-3 = 1 falls inside group 1, so at 5 slots
		// per line the line starts at card 5.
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
		// A repeated tab selection leaves the lines as they are.
		if(element != CurrentElement)
		{
			CurrentElement = element;
			
			InputCollectionData(CurrentElement);
		}
	}
}
