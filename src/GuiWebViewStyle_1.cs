/*
 * Opens a web view for a URL, leaving room for the bottom bar, and closes by destroying this
 * object. Immersive mode is turned back on after a page load or a close.
 */
using UnityEngine;

public class GuiWebViewStyle_1 : MonoBehaviour 
{
    private int height;
    private GuiEventPageManager manager;

    public void Open(string url)
    {

        Vector2 guiRate = GlobalUtility.GetWebViewIRate(MonoSingleton<GuiFrame>.Instant.GetManualHeight());
        // The bottom inset is the bar height scaled by guiRate.y: for example, height 100 at rate
        // 1.5 reserves 150. Height stays 0 if Awake found no sprite.
        UniWebViewEdgeInsets insets = GlobalUtility.GetWebViewInsets(MonoSingleton<GuiFrame>.Instant.GetManualHeight(), new Vector3(Screen.width, Screen.height - height * guiRate.y), new Vector2(0, height * guiRate.y));
		UniWebView view = GlobalUtility.OpenWebView(this.gameObject, url, insets);
        view.OnWebViewShouldClose += this.OnCloseUniWebView;
        view.OnLoadComplete += this.OnCompleteLoadUniWebView;
    }

    void Awake()
    {
        UISprite sprite = AssetObject.FindComponent<UISprite>(
            this.gameObject, "EventBottomBg ( Sprite )");

        // The bar height is taken from the sprite's y scale.
        if (sprite != null)
            height = (int)sprite.transform.localScale.y;
    }

    void PushedCloseButton()
    {
        Destroy(gameObject);
    }

    bool OnCloseUniWebView(UniWebView webview)
    {
        this.PushedCloseButton();
        NORDEVEXAndroidManager.Instance.SetImmersiveModeByUnity(true);
        return true;
    }

    void OnCompleteLoadUniWebView(UniWebView view, bool success, string errorMessage)
    {
        NORDEVEXAndroidManager.Instance.SetImmersiveModeByUnity(true);
        return;
    }
}
