/*
 * Declares two parameterless callbacks, LoadNext and LoadFinish, for implementing classes to
 * supply.
 */
using UnityEngine;

public interface ResourceLoaderManager
{
	void LoadNext();
	
	void LoadFinish();
}
