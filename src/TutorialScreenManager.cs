/*
 * Declares one callback, TutorialScreenTouch, that receives an action name string.
 */
using UnityEngine;

public interface TutorialScreenManager
{
	void TutorialScreenTouch(string actionName);
}
