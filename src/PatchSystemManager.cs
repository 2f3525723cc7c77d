/*
 * Declares one parameterless callback, PatchFail, that implementing classes must provide.
 */
using UnityEngine;

public interface PatchSystemManager
{
	void PatchFail();
}
