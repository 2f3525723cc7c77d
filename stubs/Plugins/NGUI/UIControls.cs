// Stands in for NGUI 2.x's input scripts: UIButtonMessage, UIImageButton, UICheckbox, UICheckboxControlledObject,
// UISlider, UIScrollBar, UIInput, UIEventListener, UIPopupList, UILocalize. They react to UICamera's messages
// (OnPress, OnClick, OnSelect, OnInput) as NGUI does.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only OnClick and OnPress are handled here, so the OnMouseOver, OnMouseOut and OnDoubleClick
/// triggers never send anything; NGUI's UIButtonMessage also handles OnHover and OnDoubleClick.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}
	// With no target (a missing prefab's wiring), the owner script up the hierarchy receives it.
	void Send() { UICamera.SendWired(target, gameObject, functionName, gameObject); }
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	bool mEnabled = true;

	// As NGUI: the button is enabled while its collider is; without a collider the flag is kept here.
	public bool isEnabled
	{
		get { Collider[] c = GetComponents<Collider>(); return c.Length > 0 ? c[0].enabled : mEnabled; }
		set
		{
			mEnabled = value;
			foreach (Collider c in GetComponents<Collider>()) c.enabled = value;
			UpdateImage();
		}
	}

	void Awake() { if (target == null) target = GetComponentInChildren<UISprite>(); }
	void OnEnable() { UpdateImage(); }
	/// <summary>
	/// Unlike NGUI's UIImageButton, there is no OnHover handler, so hoverSprite is never shown.
	/// </summary>
	void OnPress(bool pressed) { if (enabled && isEnabled) SetSprite(pressed ? pressedSprite : normalSprite); }
	void UpdateImage() { SetSprite(isEnabled ? normalSprite : disabledSprite); }
	void SetSprite(string sprite)
	{
		if (target == null || string.IsNullOrEmpty(sprite)) return;
		target.spriteName = sprite;
		target.MakePixelPerfect();
	}
}

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public static UICheckbox current;
	public UISprite checkSprite;
	// Off unless set: the missing prefabs would have said which box starts checked.
	public bool startsChecked;
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;
	bool mChecked = true, mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
	}

	void Awake() { if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f; }
	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}
	void OnClick() { if (enabled) isChecked = !isChecked; }

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		mChecked = state;
		if (checkSprite != null) TweenAlpha.Begin(checkSprite.gameObject, 0.15f, state ? 1f : 0f);
		current = this;
		if (onStateChange != null) onStateChange(mChecked);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		current = null;
	}
}

public class UICheckboxControlledObject : MonoBehaviour
{
	public GameObject target;
	public bool inverse;

	void OnEnable()
	{
		UICheckbox[] cb = GetComponents<UICheckbox>();
		if (cb.Length > 0) OnActivate(cb[0].isChecked);
	}
	void OnActivate(bool isActive) { if (target != null) NGUITools.SetActive(target, inverse ? !isActive : isActive); }
}

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public static UISlider current;
	public Transform foreground;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;
	float rawValue = 1f;

	/// <summary>
	/// Only the value setter is here. Unlike NGUI, presses, drags and keys on the slider never
	/// change the value. The foreground follows only through a sprite's fillAmount, not through
	/// scaling or a thumb.
	/// </summary>
	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float before = sliderValue;
			rawValue = Mathf.Clamp01(value);
			float after = sliderValue;
			if (before == after) return;
			UISprite fg = foreground != null ? foreground.GetComponent<UISprite>() : null;
			if (fg != null) fg.fillAmount = after;
			current = this;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, after, SendMessageOptions.DontRequireReceiver);
			if (onValueChange != null) onValueChange(after);
			current = null;
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onChange;
	float mScroll;

	/// <summary>
	/// Only the clamped value and its change callback are kept. NGUI's scroll bar also has a bar
	/// size, a foreground that moves, and dragging, none of which exist here.
	/// </summary>
	public float scrollValue { get { return mScroll; } set { float v = Mathf.Clamp01(value); if (v != mScroll) { mScroll = v; if (onChange != null) onChange(this); } } }
}

public class UIInput : MonoBehaviour
{
	public delegate char Validator(string currentText, char nextChar);

	public static UIInput current;
	public UILabel label;
	public int maxChars;
	public bool isPassword;
	public Validator validator;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	string mText = "", mDefaultText = "";
	bool mDoInit = true;

	public virtual string text
	{
		get { if (mDoInit) Init(); return mText; }
		set { if (mDoInit) Init(); mText = value ?? ""; UpdateLabel(); }
	}
	public string defaultText
	{
		get { if (mDoInit) Init(); return mDefaultText; }
		set { if (mDoInit) Init(); mDefaultText = value ?? ""; UpdateLabel(); }
	}
	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set { if (value) UICamera.selectedObject = gameObject; else if (selected) UICamera.selectedObject = null; }
	}

	// The label is the one under the input; a missing prefab's input gets a blank one.
	protected void Init()
	{
		mDoInit = false;
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label == null && gameObject.IsPlaceholder) label = transform.FindChild("Label").GetComponent<UILabel>();
		if (label != null) mDefaultText = label.text;
	}

	/// <summary>
	/// Unlike NGUI's UIInput, no caret character is added to the label while the input is selected.
	/// </summary>
	protected void UpdateLabel()
	{
		if (label == null) return;
		if (mText.Length == 0 && !selected) { label.text = mDefaultText; return; }
		label.text = isPassword ? new string('*', mText.Length) : mText;
	}

	protected virtual void OnSelect(bool isSelected)
	{
		if (mDoInit) Init();
		UpdateLabel();
	}

	// Typed characters: backspace deletes, Return submits, others pass the validator and the length limit.
	protected virtual void OnInput(string input)
	{
		if (mDoInit) Init();
		if (!selected || !enabled) return;
		foreach (char ch in input)
		{
			if (ch == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); }
			else if (ch == '\n' || ch == '\r') { Submit(); return; }
			else if (ch >= ' ')
			{
				char c = validator != null ? validator(mText, ch) : ch;
				if (c != 0 && (maxChars <= 0 || mText.Length < maxChars)) mText += c;
			}
		}
		UpdateLabel();
	}

	/// <summary>
	/// NGUI's UIInput also has an onSubmit delegate called here; this stub has none.
	/// </summary>
	protected virtual void Submit()
	{
		current = this;
		UICamera.SendWired(eventReceiver, gameObject, functionName, mText);
		current = null;
		selected = false;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void StringDelegate(GameObject go, string text);

	/// <summary>
	/// Only click, press, select and input are forwarded. NGUI's other hooks, such as onHover,
	/// onDrag, onDrop, onKey and onDoubleClick, are absent.
	/// </summary>
	public VoidDelegate onClick;
	public BoolDelegate onPress, onSelect;
	public StringDelegate onInput;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnInput(string text) { if (onInput != null) onInput(gameObject, text); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener[] l = go.GetComponents<UIEventListener>();
		return l.Length > 0 ? l[0] : go.AddComponent<UIEventListener>();
	}
}

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	public List<string> items = new List<string>();
	public UILabel textLabel;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public bool isLocalized;
	public OnSelectionChange onSelectionChange;
	string mSelectedItem;
	GameObject mChild;

	public virtual string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (textLabel != null) textLabel.text = isLocalized ? Localization.instance.Get(value) : value;
			if (onSelectionChange != null) onSelectionChange(value);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	// A tap opens the list ("Drop-down List", a row an item, named after it); a tap on a row selects it and closes the list.
	void OnClick()
	{
		if (mChild != null) { Destroy(mChild); return; }
		// The rows are bare labels with colliders and get no position, background, highlight or
		// open animation, unlike NGUI's drop-down.
		mChild = new GameObject("Drop-down List");
		mChild.transform.parent = transform;
		foreach (string item in items)
		{
			GameObject row = new GameObject(item);
			row.transform.parent = mChild.transform;
			row.AddComponent<UILabel>().text = isLocalized ? Localization.instance.Get(item) : item;
			row.AddComponent<BoxCollider>();
			string picked = item;
			UIEventListener.Get(row).onClick = go => { Destroy(mChild); selection = picked; };
		}
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;
	bool mStarted;

	void OnLocalize(Localization loc) { if (mStarted) Localize(); }
	void Start() { mStarted = true; Localize(); }

	// Puts the localized text of the key (by default the label's own text) on the label, or the sprite name on the sprite.
	public virtual void Localize()
	{
		UILabel[] labels = GetComponents<UILabel>();
		UISprite[] sprites = GetComponents<UISprite>();
		if (string.IsNullOrEmpty(key) && labels.Length > 0) key = labels[0].text;
		if (string.IsNullOrEmpty(key)) return;
		string val = Localization.instance.Get(key);
		if (labels.Length > 0) labels[0].text = val;
		else if (sprites.Length > 0) sprites[0].spriteName = val;
	}
}
