using UnityEngine;

/// <summary>
/// A component that finishes its setup over several frames; callers poll IsReady.
/// </summary>
public class AsyncMonoBehaviour : MonoBehaviour
{
	public bool IsReady { get; private set; }

	protected void Ready()
	{
		IsReady = true;
	}
}
