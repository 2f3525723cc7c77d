namespace NativeDialogModes{
/// <summary>
/// The values are explicit, 0 and then 1, and may be passed to native code by number.
/// </summary>
public enum eModes {
	WEBVIEW_DIALOG_MODE = 0, // 인앱웹 모드.
	FAST_APP_SWITCH_SHARE_DIALOG // 페이스북메신저 등 변경(1)
}
}
