/*
 * Popup cancel callback that passes a target UnityEngine GameObject from a component.
 */
using UnityEngine;

public interface GuiPopupBehaviorComponentManager
{
	void GuiPopupCancelByComponent(GameObject target);
}
