/*
 * Opens a full-width banner web page above a bottom strip and forwards button presses to its
 * manager. Awake reads the vertical scale of the bottom background sprite into height. Open then
 * builds the address from the banner setting plus the network parameter, and sizes the web view to
 * the screen minus that height, scaled by the GUI rate. The web view's close request and the close
 * and check buttons are forwarded to the manager only when one has been set.
 */
using UnityEngine;


public sealed class GuiEventPage : MonoBehaviour
{
    /// <summary>
    /// Stays 0 when the bottom sprite is not found. Open then passes the full screen height as the
    /// size and a zero offset.
    /// </summary>
    int height;
	
    GuiEventPageManager manager;

	public void SetManager(GuiEventPageManager manager)
	{
		this.manager = manager;
	}
	
	public void Open()
	{
		string home_addr = ScriptSingleton<PlayerSetting>.Instant.GetBannerAddress() + MonoSingleton<NetworkSession>.Instant.Data.GetNetworkParameter(); 
		Vector2 r = GlobalUtility.GetWebViewIRate(MonoSingleton<GuiFrame>.Instant.GetManualHeight(), false);
        UniWebViewEdgeInsets webViewInsets = GlobalUtility.GetWebViewInsets(MonoSingleton<GuiFrame>.Instant.GetManualHeight(), new Vector3(Screen.width, Screen.height - (height * r.y)), new Vector2(0, height * r.y));

		UniWebView webViewObject = GlobalUtility.OpenWebView(gameObject, home_addr, webViewInsets);
		
		webViewObject.OnWebViewShouldClose += OnCloseUniWebView;
		webViewObject.OnLoadComplete += OnCompleteLoadUniWebView;
	}
	
	void Awake()
	{
        UISprite bottomBg = AssetObject.FindComponent<UISprite>(gameObject, "EventBottomBg ( Sprite )");
        if(bottomBg != null)
        {
            height = (int)bottomBg.transform.localScale.y;
        }
	}
	
	void PushedCloseButton()
	{
		if(manager != null)
		{
			manager.PushedCloseButton();
		}
	}

	void PushedCheckButton(bool check)
	{
		if(manager != null)
		{
			manager.PushedCheckButton(check);
		}
	}
	
	/// <summary>
	/// Flips the UICheckbox on the clicked label's parent, so tapping the label acts like tapping
	/// the box. The parent must carry a UICheckbox.
	/// </summary>
	void PushedCheckLabel(GameObject target)
	{
		UICheckbox checkButton = target.transform.parent.GetComponent<UICheckbox>();
		checkButton.isChecked = !checkButton.isChecked;
	}

	// on Callback WebView Close
	bool OnCloseUniWebView(UniWebView webview)
	{
		PushedCloseButton();
		NORDEVEXAndroidManager.Instance.SetImmersiveModeByUnity(true);
		return true;
	}

    void OnCompleteLoadUniWebView(UniWebView view, bool success, string errorMessage)
    {
        // 모바일 네비게이션 복구
        NORDEVEXAndroidManager.Instance.SetImmersiveModeByUnity(true);
    }
}
