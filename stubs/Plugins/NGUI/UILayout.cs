// Stands in for NGUI 2.x's layout and scrolling scripts: UIGrid, UIDraggablePanel, UIDragPanelContents, UICenterOnChild,
// SpringPanel, IgnoreTimeScale, and the drag-and-drop example scripts DragDropRoot and DragDropContainer.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	public bool hideInactive = true;
	bool mStarted;

	void Start() { mStarted = true; Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	// Lays the children out in cells, row by row (Horizontal) or column by column (Vertical), wrapping after maxPerLine.
	public void Reposition()
	{
		if (!mStarted) { repositionNow = true; return; }
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		UIDraggablePanel drag = NGUITools.FindUp<UIDraggablePanel>(gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public OnDragFinished onDragFinished;
	public Vector3 currentMomentum = Vector3.zero;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;

	// Scrollbars follow the panel's clip offset (placeholders have no content bounds to measure).
	public void UpdateScrollbars(bool recalculateBounds)
	{
		UIPanel p = GetComponent<UIPanel>();
		if (p == null) return;
		if (verticalScrollBar != null && p.clipRange.w > 0f) verticalScrollBar.scrollValue = -p.clipRange.y / p.clipRange.w;
		if (horizontalScrollBar != null && p.clipRange.z > 0f) horizontalScrollBar.scrollValue = p.clipRange.x / p.clipRange.z;
	}

	// A press on the panel's contents; releasing it ends the drag.
	public void Press(bool pressed)
	{
		if (pressed) { currentMomentum = Vector3.zero; return; }
		if (onDragFinished != null) onDragFinished();
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start() { if (draggablePanel == null) draggablePanel = NGUITools.FindUp<UIDraggablePanel>(gameObject); }
	/// <summary>
	/// Only presses are passed on; NGUI's UIDragPanelContents also forwards drags and scroll-wheel
	/// input to the panel.
	/// </summary>
	void OnPress(bool pressed) { if (enabled && draggablePanel != null && draggablePanel.enabled) draggablePanel.Press(pressed); }
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;
	UIDraggablePanel mDrag;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable() { Recenter(); }
	void OnDragFinished() { if (enabled) Recenter(); }

	// Springs the panel so that the child nearest the middle of its clip area comes to the middle.
	public void Recenter()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindUp<UIDraggablePanel>(gameObject);
			if (mDrag == null) return;
			mDrag.onDragFinished += OnDragFinished;
		}
		UIPanel panel = mDrag.GetComponent<UIPanel>();
		if (panel == null) return;
		Transform pt = panel.transform;
		Vector3 center = new Vector3(panel.clipRange.x, panel.clipRange.y, 0f);
		float best = float.MaxValue;
		Transform closest = null;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			Vector3 p = pt.InverseTransformPoint(t.position);
			p.z = 0f;
			float d = (p - center).sqrMagnitude;
			if (d < best) { best = d; closest = t; }
		}
		if (closest == null) return;
		mCenteredObject = closest.gameObject;
		Vector3 offset = pt.InverseTransformPoint(closest.position) - center;
		offset.z = 0f;
		SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
	}
}

public class IgnoreTimeScale : MonoBehaviour
{
	float mLast;
	bool mTimeStarted;

	public float realTimeDelta { get; private set; }

	protected virtual void OnEnable() { mTimeStarted = true; mLast = Time.realtimeSinceStartup; realTimeDelta = 0f; }

	// Seconds of unscaled time since the last call (at most one).
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		realTimeDelta = mTimeStarted ? Mathf.Clamp(now - mLast, 0f, 1f) : 0f;
		mTimeStarted = true;
		mLast = now;
		return realTimeDelta;
	}
}

public class SpringPanel : IgnoreTimeScale
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;
	float mThreshold;
	bool mRunning;

	// Moves the panel towards the target (shifting its clip range back, so the contents scroll), and stops there.
	void Update()
	{
		float delta = UpdateRealTimeDelta();
		if (!mRunning) return;
		Transform t = transform;
		if (mThreshold == 0f) mThreshold = Mathf.Max((target - t.localPosition).magnitude * 0.005f, 0.001f);
		Vector3 before = t.localPosition;
		float f = 1f - Mathf.Pow(1f - Mathf.Clamp(strength * 0.001f, 0f, 1f), delta * 1000f);
		Vector3 after = Vector3.Lerp(before, target, f);
		bool done = (after - target).magnitude <= mThreshold;
		if (done) after = target;
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if (drag != null) drag.UpdateScrollbars(false);
		if (done)
		{
			mRunning = false;
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel[] found = go.GetComponents<SpringPanel>();
		SpringPanel sp = found.Length > 0 ? found[0] : go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mThreshold = 0f;
		sp.mRunning = true;
		sp.enabled = true;
		return sp;
	}
}

public class DragDropRoot : MonoBehaviour
{
	public static Transform root;

	void Awake() { root = transform; }
	void OnDestroy() { if (root == transform) root = null; }
}

public class DragDropContainer : MonoBehaviour { }
