// Stands in for NGUI 2.x's UICamera (with the project's added screen click/touch events) and gives the host a user's
// tap, drag and typing (Tap, Press/Move/Release, Type), plus NGUIScreen.Describe: what a user sees on an object.
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public delegate void OnScreenClick(GameObject clickedObject);
	public delegate void OnScreenTouch();
	public delegate void OnDragStart();

	public event OnScreenClick eventScreenClick;
	public event OnScreenTouch eventScreenTouch;
	// Raised when a press starts dragging (the host's drag command; its taps never drag).
	public event OnDragStart eventDragStart;

	public static UICamera current;
	public static Camera currentCamera;
	public static int currentTouchID = -1;
	public static RaycastHit lastHit;

	public bool stickyPress = true;
	public KeyCode submitKey0 = KeyCode.Return;
	public KeyCode submitKey1 = KeyCode.None;
	public KeyCode cancelKey0 = KeyCode.Escape;
	public KeyCode cancelKey1 = KeyCode.None;

	static readonly List<UICamera> mList = new List<UICamera>();
	static GameObject mSel;

	void OnEnable() { mList.Add(this); }
	void OnDisable() { mList.Remove(this); }

	// The object that has the input focus: it gets OnSelect(false) when it loses it and OnSelect(true) when it gets it.
	public static GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value) return;
			GameObject old = mSel;
			mSel = value;
			if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	static UICamera[] Live()
	{
		mList.RemoveAll(c => c == null);
		return mList.FindAll(c => c.enabled).ToArray();
	}

	// Whether a touch reaches the object: it is active, its collider (if it has one) is on, and not every UI camera is off.
	public static bool IsTappable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		if (Live().Length == 0 && Object.FindObjectsOfType(typeof(UICamera)).Length > 0) return false;
		foreach (Collider c in go.GetComponents<Collider>()) if (!c.enabled) return false;
		foreach (UIImageButton b in go.GetComponents<UIImageButton>()) if (!b.isEnabled) return false;
		return true;
	}

	// A touch's screen touch event, raised by each camera whose own objects (those under its root) take no collider's
	// touch. A null target is a touch on empty screen.
	static void ScreenTouch(UICamera[] cams, GameObject target)
	{
		bool hit = target != null && target.GetComponents<Collider>().Length > 0;
		foreach (UICamera c in cams) if (c.eventScreenTouch != null && !(hit && target.transform.root == c.transform.root)) try { c.eventScreenTouch(); } catch (System.Exception e) { Debug.LogException(e); }
	}

	// A user's tap: the screen touch event, OnPress(true), OnPress(false), OnClick, then the screen click event. A null
	// target is a touch on empty screen. Returns false when the touch does not reach the object.
	public static bool Tap(GameObject target)
	{
		if (target != null && !IsTappable(target)) return false;
		EngineHost.PressKey(KeyCode.Mouse0);
		UICamera[] cams = Live();
		current = cams.Length > 0 ? cams[0] : null;
		currentCamera = current != null ? current.GetComponent<Camera>() : null;
		currentTouchID = -1;
		lastHit = new RaycastHit();
		try
		{
			// As in Unity, an exception in a handler is logged and the input goes on.
			ScreenTouch(cams, target);
			if (target == null) return true;
			selectedObject = target;
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (target.activeInHierarchy) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			foreach (UICamera c in cams) if (c.eventScreenClick != null) try { c.eventScreenClick(target); } catch (System.Exception e) { Debug.LogException(e); }
			return true;
		}
		finally { current = null; }
	}

	// A user's drag, in the steps NGUI 2.x sends while the host runs frames between them: Press (the screen touch event,
	// OnPress(true)), Move over an object (OnDrag; the first move raises the drag start event) and Release over it
	// (OnPress(false), then OnDrop with the dragged object on the object under the finger, if the touch reaches it).
	// Press and Release return false when the touch does not reach their object.
	public static bool Press(GameObject target)
	{
		if (!IsTappable(target)) return false;
		EngineHost.PressKey(KeyCode.Mouse0);
		Notify(target, cams =>
		{
			ScreenTouch(cams, target);
			selectedObject = target;
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		});
		return true;
	}
	public static void Move(GameObject target, GameObject over, Vector2 delta, bool first)
	{
		Notify(over, cams =>
		{
			if (first) foreach (UICamera c in cams) if (c.eventDragStart != null) try { c.eventDragStart(); } catch (System.Exception e) { Debug.LogException(e); }
			target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		});
	}
	public static bool Release(GameObject target, GameObject over)
	{
		bool reached = false;
		Notify(over, cams =>
		{
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			reached = IsTappable(over);
			if (reached) over.SendMessage("OnDrop", target, SendMessageOptions.DontRequireReceiver);
		});
		return reached;
	}
	// Sends as the live UI camera does, with the object under the finger as its last hit.
	static void Notify(GameObject over, System.Action<UICamera[]> send)
	{
		UICamera[] cams = Live();
		current = cams.Length > 0 ? cams[0] : null;
		currentCamera = current != null ? current.GetComponent<Camera>() : null;
		currentTouchID = -1;
		Collider[] hit = over.GetComponents<Collider>();
		lastHit = new RaycastHit { collider = hit.Length > 0 ? hit[0] : null };
		try { send(cams); }
		finally { current = null; }
	}

	// Typing: selects the input (the object's UIInput, or the one under it), replaces its text with the typed
	// characters (each goes through the input's validator and max length) and submits with Return.
	public static void Type(GameObject target, string text)
	{
		if (target == null) return;
		UIInput[] inputs = target.GetComponents<UIInput>();
		UIInput input = inputs.Length > 0 ? inputs[0] : target.GetComponentInChildren<UIInput>();
		GameObject go = input != null ? input.gameObject : target;
		if (!Tap(go)) return;
		selectedObject = go;
		if (input != null) input.text = "";
		go.SendMessage("OnInput", text ?? "", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnInput", "\n", SendMessageOptions.DontRequireReceiver);
	}

	// Stand-in for a receiver wired in a missing prefab: the nearest game script, from the object up its parents,
	// that has a method of that name (NGUI's own classes don't count).
	public static Component FindReceiver(GameObject from, string method)
	{
		for (Transform t = from != null ? from.transform : null; t != null; t = t.parent)
			foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
				for (System.Type type = mb.GetType(); type != null && type.Assembly != typeof(UICamera).Assembly && type.Assembly != typeof(MonoBehaviour).Assembly; type = type.BaseType)
					foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length <= 1) return mb;
		return null;
	}

	// Sends a message as a prefab's wiring would: to the target if set, else to the receiver found from the object.
	internal static void SendWired(GameObject target, GameObject from, string method, object arg)
	{
		if (string.IsNullOrEmpty(method)) return;
		if (target == null)
		{
			Component r = FindReceiver(from, method);
			target = r != null ? r.gameObject : from;
		}
		if (target != null) target.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUIScreen
{
	// What a user sees on the object (label text, sprite, texture, checkbox state, input text, slider value), or null.
	public static string Describe(GameObject go)
	{
		StringBuilder sb = new StringBuilder();
		foreach (Component c in go.GetComponents<Component>())
		{
			Behaviour b = c as Behaviour;
			if (b != null && !b.enabled) continue;
			string s = null;
			if (c is UILabel l) s = l.alpha > 0f && l.processedText.Length > 0 ? "\"" + l.processedText.Replace("\n", "\\n") + "\"" : null;
			else if (c is UISprite sp) s = sp.alpha > 0f && sp.spriteName.Length > 0 ? "sprite=" + sp.spriteName + (sp.fillAmount < 1f ? " fill=" + sp.fillAmount.ToString("0.##") : "") : null;
			else if (c is UITexture tx) s = tx.alpha > 0f && tx.mainTexture != null ? "texture=" + tx.mainTexture.name : null;
			else if (c is UICheckbox cb) s = cb.isChecked ? "[x]" : "[ ]";
			else if (c is UIInput inp) s = "input=\"" + inp.text + "\"";
			else if (c is UISlider sl) s = "slider=" + sl.sliderValue.ToString("0.##");
			else if (c is UIPopupList pl) s = "popup=" + pl.selection;
			else if (c is UIImageButton ib) s = ib.isEnabled ? null : "(disabled)";
			else if (c is UniWebView wv) s = "web=" + wv.url;
			if (s != null) sb.Append(sb.Length > 0 ? " " : "").Append(s);
		}
		return sb.Length > 0 ? sb.ToString() : null;
	}

	// Whether a user could tap it: it has a collider or one of NGUI's input scripts.
	public static bool IsButton(GameObject go)
	{
		return go.GetComponents<Collider>().Length > 0 || go.GetComponents<UIButtonMessage>().Length > 0 || go.GetComponents<UIImageButton>().Length > 0
			|| go.GetComponents<UICheckbox>().Length > 0 || go.GetComponents<UIEventListener>().Length > 0 || go.GetComponents<UIInput>().Length > 0;
	}
}
