/*
 * Declares a lookup from a target name to a GameObject and a call taking two strings.
 */
using UnityEngine;

public interface TutorialManager
{
	GameObject TutorialFindGameObject(string targetName);
	
	void TutorialActionStart(string actionName, string actionTarget);
}
