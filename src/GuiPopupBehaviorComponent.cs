using UnityEngine;

/// <summary>
/// Makes any object a popup for the back key: the press goes to the manager, or turns the object
/// off when there is none.
/// </summary>
public class GuiPopupBehaviorComponent : GuiPopupBehaviour
{
	private GuiPopupBehaviorComponentManager manager;

	public void SetManager(GuiPopupBehaviorComponentManager manager)
	{
		this.manager = manager;
	}

	private void OnEnable()
	{
		GuiPopupOpen();
	}

	private void OnDisable()
	{
		GuiPopupClose();
	}

	protected override bool GuiPopupCancel()
	{
		if (manager != null)
		{
			manager.GuiPopupCancelByComponent(gameObject);
		}
		else
		{
			gameObject.SetActive(false);
		}
		return true;
	}
}
