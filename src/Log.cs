/*
 * Sends an error to the Unity console, formatting only when arguments are given.
 */
using UnityEngine;

public static class Log
{
	public static void Error(string format, params object[] args)
	{
		Debug.LogError(args.Length > 0 ? string.Format(format, args) : format);
	}
}
