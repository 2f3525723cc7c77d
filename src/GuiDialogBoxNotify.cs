using UnityEngine;

/// <summary>
/// A notice without buttons from GuiDialogBox; it stays until its holder clears it.
/// </summary>
public class GuiDialogBoxNotify : MonoBehaviour
{
	public void Clear()
	{
		Destroy(gameObject);
	}
}
