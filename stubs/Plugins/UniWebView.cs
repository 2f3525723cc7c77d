// Stands in for UniWebView 2 (UniWebView, UniWebViewEdgeInsets, UniWebViewHelper): no native web view; Load fetches
// the page through the engine's WWW and reports OnLoadComplete; a view shown when loaded is shown whether or not the
// page came (the native view then shows its error page); the Android back key on the view asks
// OnWebViewShouldClose and closes it (the host calls PressBack, as the native view takes the key from the game).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UniWebViewEdgeInsets
{
	public int top, left, bottom, right;
	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) { top = aTop; left = aLeft; bottom = aBottom; right = aRight; }
}

public static class UniWebViewHelper
{
	public static bool RunningOnRetinaIOS() { return Application.platform == RuntimePlatform.IPhonePlayer; }
}

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event LoadCompleteDelegate OnLoadComplete;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	static readonly List<UniWebView> shownViews = new List<UniWebView>();
	public string url;
	public bool loadOnStart, autoShowWhenLoadComplete, zoomEnable;
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	bool loading;

	public bool shown { get { return shownViews.Contains(this); } }
	// The page text as loaded.
	public string content { get; private set; }

	void Start() { if (loadOnStart && !loading && content == null) Load(); }
	void OnDestroy() { shownViews.Remove(this); }

	public void Load() { Load(url); }
	public void Load(string aUrl)
	{
		url = aUrl;
		loading = true;
		StartCoroutine(Loading());
	}

	IEnumerator Loading()
	{
		yield return null;
		string error = null;
		if (string.IsNullOrEmpty(url) || !(url.StartsWith("http://") || url.StartsWith("https://"))) error = "No page address";
		else
		{
			WWW www = new WWW(url);
			yield return www;
			error = string.IsNullOrEmpty(www.error) ? null : www.error;
			content = error == null ? www.text : null;
		}
		loading = false;
		if (autoShowWhenLoadComplete) Show();
		if (OnLoadComplete != null) OnLoadComplete(this, error == null, error);
	}

	public void Show() { if (!shownViews.Contains(this)) shownViews.Add(this); }
	public void Hide() { shownViews.Remove(this); }

	// The Android back key while a view is shown goes to the topmost view; returns false when none is shown.
	public static bool PressBack()
	{
		shownViews.RemoveAll(v => v == null);
		if (shownViews.Count == 0) return false;
		UniWebView view = shownViews[shownViews.Count - 1];
		if (view.OnWebViewShouldClose == null || view.OnWebViewShouldClose(view))
		{
			view.Hide();
			Destroy(view);
		}
		return true;
	}
}
