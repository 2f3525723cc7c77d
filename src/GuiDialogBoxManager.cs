/*
 * Dialog push callback that hands over the pushed dialog's UnityEngine GameObject.
 */
using UnityEngine;

public interface GuiDialogBoxManager
{
	void PushedDialog(GameObject dialogObject);
}
