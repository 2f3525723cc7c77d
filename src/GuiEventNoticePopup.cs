/*
 * Shows an event notice web page inside a popup and removes it when the popup closes. Show turns
 * the GameObject on or off. On the first show, OpenWebPage builds the address from the player
 * setting for the requested page, appends the network session's parameter string, and opens a web
 * view sized from the GUI frame's manual height. The close button, the cancel path and the web
 * view's own close request all run PushedCloseButton, which notifies the manager, hides the popup
 * and plays a sound.
 */
using UnityEngine;


public sealed class GuiEventNoticePopup : GuiPopupBehaviour
{
	/// <summary>
	/// Holds the open web view, or null when there is none. Show(true) checks it so that only one
	/// view is opened, and Show(false) destroys the view and clears this field so the next show
	/// opens a fresh one.
	/// </summary>
	UniWebView webViewObject = null;

    GuiEventNoticePopupManager manager;

    void OnEnable()
    {
        GuiPopupOpen();
    }

    void OnDisable()
    {
        GuiPopupClose();
    }

    /// <summary>
    /// Runs the same path as the close button, then returns true to report that the cancel was
    /// handled.
    /// </summary>
    protected override bool GuiPopupCancel()
    {
        PushedCloseButton();
        return true;
    }

    public void SetManager(GuiEventNoticePopupManager manager)
    {
        this.manager = manager;
    }

    public void SetActiveTitleLabel(bool sw)
    {
        Transform title = transform.FindChild("txt_Title");
        if(title != null)
        {
            title.gameObject.GetComponent<UILabel>().enabled = sw;
        }
    }

    public void Show(bool show)
    {
        Show(show, "main");
    }

    public void Show(bool show, string page)
    {
        gameObject.SetActive(show);
        if (show)
        {
            if (null == webViewObject)
            {
                OpenWebPage(page);
            }
        }
        else if (webViewObject != null)
        {
            Destroy(webViewObject);
            webViewObject = null;
        }
    }

    public void PushedCloseButton()
    {
        if(manager != null)
        {
            manager.PushedEventCloseButton();
        }

        Show(false);

        MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
    }

    void OpenWebPage(string page)
    {
        string home_addr = ScriptSingleton<PlayerSetting>.Instant.GetBBSListAddress(page) + MonoSingleton<NetworkSession>.Instant.Data.GetNetworkParameter();
		
		Vector2 r = GlobalUtility.GetWebViewIRate(MonoSingleton<GuiFrame>.Instant.GetManualHeight());
        // The fixed sizes and offset are multiplied by the rate components, so the web view
        // follows the scale of the manual height.
        UniWebViewEdgeInsets webViewInsets = GlobalUtility.GetWebViewInsets(MonoSingleton<GuiFrame>.Instant.GetManualHeight(), new Vector3(918 * r.x, 530 * r.y), new Vector3(0, -68 * r.y));
        webViewObject = GlobalUtility.OpenWebView(gameObject, home_addr, webViewInsets);
		
		// The handlers are attached after OpenWebView returns, and they stay on this view until
		// Show(false) destroys it.
		webViewObject.OnWebViewShouldClose += OnCloseUniWebView;
		webViewObject.OnLoadComplete += OnCompleteLoadUniWebView;
    }

	// on Callback WebView Close
	bool OnCloseUniWebView(UniWebView webview)
	{
		// PushedCloseButton hides the popup and destroys this view, then immersive mode is
		// restored. Returning true lets the web view close.
		PushedCloseButton();
		NORDEVEXAndroidManager.Instance.SetImmersiveModeByUnity(true);
		return true;
	}

    /// <summary>
    /// Runs after every load, whether it succeeded or failed. The success flag and the error
    /// message are not read.
    /// </summary>
    void OnCompleteLoadUniWebView(UniWebView view, bool success, string errorMessage)
    {
        // 모바일 네비게이션 복구
        NORDEVEXAndroidManager.Instance.SetImmersiveModeByUnity(true);
    }
}
