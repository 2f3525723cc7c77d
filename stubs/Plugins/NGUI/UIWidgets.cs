// Stands in for NGUI 2.x's widgets and containers: UIWidget, UILabel, UISprite, UISlicedSprite, UITexture, UIAtlas,
// UIPanel, UIRoot, UIAnchor. They hold what a user sees (text, sprite, colour, alpha); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	// The pixel size of the widget's image, when it is known.
	protected virtual Vector2 PixelSize() { return Vector2.zero; }

	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
		Vector2 size = PixelSize();
		if (size.x > 0f && size.y > 0f) transform.localScale = new Vector3(size.x, size.y, 1f);
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	string mText = "";
	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = Vector2.one;
	public Color effectColor = Color.black;
	public bool supportEncoding = true;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// The text as printed: colour codes like [ff0000] and [-] are not shown when encoding is on.
	public string processedText { get { return supportEncoding ? NGUITools.StripSymbols(mText) : mText; } }

	// Size of the printed text in units of the font size (one line high, wide glyphs count as a full unit).
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = processedText.Split('\n');
			float w = 0f;
			foreach (string line in lines)
			{
				float lw = 0f;
				foreach (char c in line) lw += c < 0x1100 ? 0.5f : 1f;
				w = Mathf.Max(w, lw);
			}
			return new Vector2(w, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName = "";
	float mFillAmount = 1f;

	// A sprite of a missing prefab gets a blank atlas of its own.
	public UIAtlas atlas
	{
		get { if (mAtlas == null && gameObject.IsPlaceholder) mAtlas = gameObject.AddComponent<UIAtlas>(); return mAtlas; }
		set { mAtlas = value; }
	}
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	protected override Vector2 PixelSize()
	{
		UIAtlas.Sprite sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		return sp != null ? new Vector2(sp.outer.width, sp.outer.height) : Vector2.zero;
	}
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget
{
	Texture mTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	protected override Vector2 PixelSize() { return mTexture != null ? new Vector2(mTexture.width, mTexture.height) : Vector2.zero; }
}

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return null;
	}
}

public class UIPanel : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }

	public Clipping clipping = Clipping.None;
	public Vector4 clipRange = Vector4.zero;
	public bool sortByDepth;
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight
	{
		get { return scalingStyle == Scaling.PixelPerfect ? Mathf.Clamp(Screen.height, minimumHeight, maximumHeight) : manualHeight; }
	}
	public float pixelSizeAdjustment { get { return (float)activeHeight / Screen.height; } }
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public Vector2 relativeOffset = Vector2.zero;
}
