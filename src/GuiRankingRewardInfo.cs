/*
 * Shows the ranking reward info popup: Awake unlocks the UI blind and registers the popup, and
 * cancelling plays the close sound, unregisters the popup and destroys its object.
 */
using UnityEngine;

public class GuiRankingRewardInfo : GuiPopupBehaviour
{
	private void Awake()
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
		GuiPopupOpen();
	}

	private void OnRewardPopupClose()
	{
		MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
		GuiPopupClose();
		Object.Destroy(base.gameObject);
	}

	protected override bool GuiPopupCancel()
	{
		OnRewardPopupClose();
		return true;
	}
}
