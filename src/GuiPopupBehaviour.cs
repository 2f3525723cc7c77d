using UnityEngine;

/// <summary>
/// Base of the popups. An open popup takes the Android back key before the scene does and turns
/// it into GuiPopupCancel.
/// </summary>
public class GuiPopupBehaviour : NetworkBehaviour, AndroidKeyReceiver
{
	protected void GuiPopupOpen()
	{
		MonoSingleton<AndroidKey>.Instant.Register(this);
	}

	protected void GuiPopupClose()
	{
		if (MonoSingleton<AndroidKey>.Verify())
		{
			MonoSingleton<AndroidKey>.Instant.Unregister(this);
		}
	}

	/// <summary>
	/// Opens over everything already open: a popup that was registered before moves to the front.
	/// </summary>
	protected void GuiPopupOpenEx()
	{
		GuiPopupClose();
		GuiPopupOpen();
	}

	protected void GuiPopupCloseEx()
	{
		GuiPopupClose();
	}

	/// <summary>
	/// The back key's action; true when the popup used the press.
	/// </summary>
	protected virtual bool GuiPopupCancel()
	{
		return false;
	}

	public bool PushedAndroidBackButton()
	{
		return GuiPopupCancel();
	}
}
