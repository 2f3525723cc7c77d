/*
 * Declares one callback, UIGlobalTimerFinish, that receives a timer name as a string.
 */
using UnityEngine;

public interface UIGlobalTimerManager
{
	void UIGlobalTimerFinish(string timerName);		
}
