using static BattleSword;
using UnityEngine;

/// <summary>
/// The scene behaviour.
/// </summary>
internal class CommonSceneBehaviour
{
	/// <summary>
	/// The is escape dialog box.
	/// </summary>
	private static bool isEscapeDialogBox;

	/// <summary>
	/// The manager.
	/// </summary>
	private static GuiDialogBoxQuestionManager manager;

	/// <summary>
	/// Kept from the time the dialog is shown so that the confirm action matches the text the
	/// player saw.
	/// </summary>
	private static bool isShutdown = false;

	/// <summary>
	/// Sets the manager.
	/// </summary>
	/// <param name="manager">Manager.</param>
	public static void SetManager(GuiDialogBoxQuestionManager manager)
	{
		CommonSceneBehaviour.manager = manager;
	}

	/// <summary>
	/// Determines whether this instance is escape dialog box.
	/// </summary>
	/// <returns><c>true</c> if this instance is escape dialog box; otherwise, <c>false</c>.</returns>
	public static bool IsEscapeDialogBox()
	{
		return isEscapeDialogBox;
	}

	/// <summary>
	/// Shows the escape dialog box.
	/// </summary>
	/// <returns><c>true</c>, if escape dialog box was shown, <c>false</c> otherwise.</returns>
	public static bool ShowEscapeDialogBox()
	{
		isShutdown = ScriptSingleton<SceneGuide>.Instant.IsShutdownScene();
		// During the tutorial the shutdown dialog is always used, so confirming quits the app
		// instead of returning to the lobby.
		if (MonoSingleton<Tutorial>.Instant.IsPlaying) {
			isShutdown = true;
		}
		if (isShutdown) {
			string title = Localization.instance.Get ("51079");
			string text = Localization.instance.Get ("51080");
			string okLabel = Localization.instance.Get ("10049");
			string ngLabel = Localization.instance.Get ("10050");
		
			// ダイアログボックスの表示
			MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion (manager, title, text, okLabel, ngLabel, MonoSingleton<Tutorial>.Instant.IsPlaying);
		} else {
			string title = Localization.instance.Get ("51081");
			string text = Localization.instance.Get ("51082");
			string okLabel = Localization.instance.Get ("10049");
			string ngLabel = Localization.instance.Get ("10050");
		
			// ダイアログボックスの表示
			MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion (manager, title, text, okLabel, ngLabel);
		}

		// フラグON
		isEscapeDialogBox = true;

		// Always returns true; no path here declines to show the dialog.
		return true;
	}

	/// <summary>
	/// Pushs the dialog box question.
	/// </summary>
	/// <param name="ok">If set to <c>true</c> ok.</param>
	public static void PushedDialogBoxQuestion(bool ok)
	{
		// OK?
		if (ok) {
			// isShutdown is only set in ShowEscapeDialogBox, so this branch follows whichever
			// dialog was last shown; call ShowEscapeDialogBox before this handler.
			if (isShutdown) {
				Application.Quit ();
			} else {
				// マイルームへ戻る
				MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.MainLobbyScene);
			}
		}
	
		// フラグOFF
		isEscapeDialogBox = false;
	}

	/// <summary>
	/// Pushs the dialog box question cancel.
	/// </summary>
	public static void PushedDialogBoxQuestionCancel()
	{
		// フラグOFF
		isEscapeDialogBox = false;
	}
}
