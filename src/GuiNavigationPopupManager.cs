/// <summary>
/// Navigation popup callbacks: a bool show flag, and a scene change to a BattleSword.Scene.
/// </summary>
public interface GuiNavigationPopupManager
{
	void ReceiveNavigation(bool show);

	void SceneChange(BattleSword.Scene scene);
}
