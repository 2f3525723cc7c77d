/*
 * Shows an external account-linking web page in a web view, opened lazily when the popup is shown
 * and destroyed when it is hidden. Closing, whether from the close button or from the web view
 * asking to close, notifies the GuiHungryAppAuthPopupManager, hides the popup and restores Android
 * immersive mode.
 */
using System;
using UnityEngine;

public sealed class GuiHungryAppAuthPopup : MonoBehaviour {
    private UniWebView webViewObject;
    private GuiHungryAppAuthPopupManager manager;

    //외부 매니저를 지정한다.
    public void SetManager(GuiHungryAppAuthPopupManager manager) {
        this.manager = manager;
    }

    public void SetActiveTitleLabel(Boolean sw) {
        Transform label = base.transform.FindChild("txt_Title");
        if (label != null) {
            // Only the label component is toggled, so the title object itself stays active.
            label.gameObject.GetComponent<UILabel>().enabled = sw;
        }
    }

    public void Show(Boolean show) {
        gameObject.SetActive(show);

        if (show) {
            // An existing web view is reused; a new page opens only when none exists.
            if (webViewObject == null) {
                OpenWebPage();
            }
        }
        else {
            if (webViewObject != null) {
                // Destroys the web view component and clears the reference, so the next Show(true)
                // opens a fresh page.
                Destroy(webViewObject);
                webViewObject = null;
            }
        }
    }

    //이벤트 함수.
    public void PushedCloseButton() {
        if (manager != null) {
            manager.PushedHungryAppCloseButton();
        }

        Show(false);
        MonoSingleton<JukeBox>.Instant.Play("UI_17");
    }


    private void OpenWebPage() {
        String gameId = MonoSingleton<NetworkSession>.Instant.Data.Account.UserSerial.ToString();
        Debug.LogError(gameId);
        // The account's user serial is passed as the game_id query parameter.
        String url = "http://m.hungryapp.co.kr/join/join_relation.php?game_id=" + gameId;

        Vector2 iRate = GlobalUtility.GetWebViewIRate(MonoSingleton<GuiFrame>.Instant.GetManualHeight());
        // The web view is sized to 918 by 530 and offset 68 units upward, all scaled by the rate
        // derived from the GUI frame's manual height.
        UniWebViewEdgeInsets insets = GlobalUtility.GetWebViewInsets(MonoSingleton<GuiFrame>.Instant.GetManualHeight(), new Vector3(918f * iRate.x, 530f * iRate.y), new Vector2(0, -68f * iRate.y));
        webViewObject = GlobalUtility.OpenWebView(gameObject, url, insets);

        webViewObject.OnWebViewShouldClose += OnCloseUniWebView;
        webViewObject.OnLoadComplete += OnCompleteLoadUniWebView;
    }

    private Boolean OnCloseUniWebView(UniWebView webview) {
        PushedCloseButton();
        NORDEVEXAndroidManager.Instance.SetImmersiveModeByUnity(true);

        // Returning true lets the web view close after the popup has been hidden.
        return true;
    }

    private void OnCompleteLoadUniWebView(UniWebView view, Boolean success, String errorMessage) {
        // Immersive mode is restored whether or not the page loaded successfully.
        NORDEVEXAndroidManager.Instance.SetImmersiveModeByUnity(true);
    }
}
