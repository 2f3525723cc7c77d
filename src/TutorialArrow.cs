using UnityEngine;

/// <summary>
/// Arrow that points the player at the next tutorial target. EnableObject puts a marker arrow on
/// a target itself (the battle buttons).
/// </summary>
public class TutorialArrow : MonoBehaviour
{
	private const string arrowPath = "GUI/Tutorial/TutorialArrow.prefab";
	private const string markName = "TutorialArrowMark";

	public static void EnableObject(GameObject target, bool enable)
	{
		Transform mark = target.transform.FindChild(markName);
		if (mark == null && enable)
		{
			GameObject markObject = AssetObject.CreateGameObject(arrowPath, target.transform);
			if (markObject != null)
			{
				markObject.name = markName;
				markObject.transform.localPosition = Vector3.zero;
				mark = markObject.transform;
			}
		}
		if (mark != null)
		{
			mark.gameObject.SetActive(enable);
		}
	}

	/// <summary>
	/// Only the arrow child named after the location is shown.
	/// </summary>
	public void Show(GameObject target, TutorialStep.LocationType location)
	{
		TutorialBox box = target.GetComponent<TutorialBox>();
		if (box != null)
		{
			transform.localPosition = box.position;
		}
		else
		{
			transform.position = target.transform.position;
		}
		string arrowName = "Arrow_" + location;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			child.gameObject.SetActive(child.name == arrowName);
		}
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
