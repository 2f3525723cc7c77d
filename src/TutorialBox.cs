using UnityEngine;

/// <summary>
/// Marks where the tutorial arrow points for a target whose own position does not fit (a button
/// inside a moving slot): position in the GUI anchor's space, and the size of the touch area.
/// </summary>
public class TutorialBox : MonoBehaviour
{
	public Vector3 position;
	public Vector3 scale;
}
