using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks objects whose named animations can be started from anywhere: Play(name) plays the
/// animation of that name on every marked object that has it.
/// </summary>
public class iTweenTrigger : MonoBehaviour
{
	private static List<iTweenTrigger> triggerList = new List<iTweenTrigger>();

	public static void AttachObject(GameObject gameObject)
	{
		AssetObject.InsertComponent<iTweenTrigger>(gameObject);
	}

	public static void Play(string name)
	{
		foreach (iTweenTrigger trigger in triggerList.ToArray())
		{
			Animation animation = trigger.GetComponent<Animation>();
			if (animation != null && animation[name] != null)
			{
				animation.Play(name);
			}
		}
	}

	private void Awake()
	{
		triggerList.Add(this);
	}

	private void OnDestroy()
	{
		triggerList.Remove(this);
	}
}
