/*
 * Declares one parameterless callback, TutorialBoardTouch, that implementing classes must provide.
 */
using UnityEngine;

public interface TutorialBoardManager
{
	void TutorialBoardTouch();
}
