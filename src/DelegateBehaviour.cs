/*
 * Abstract MonoBehaviour base that holds a manager reference, runs the subclass's registration
 * hook on Awake and its removal hook on OnDestroy; the registered flag makes repeated Register or
 * UnRegister calls no-ops.
 */
using UnityEngine;

public abstract class DelegateBehaviour<Type, Manager> : MonoBehaviour
{
	protected Manager manager = default(Manager);

	public void SetManager(Manager manager)
	{
		this.manager = manager;
	}

	private bool registered = false;
	public void Register()
	{
		if (false == registered)
		{
			RegisterDelegate();
			registered = true;
		}
	}
	protected abstract void RegisterDelegate();

	public void UnRegister()
	{
		if (registered)
		{
			UnregisterDelegate();
			registered = false;
		}
	}
	protected abstract void UnregisterDelegate();

	void Awake()
	{
		Register();
	}
	void OnDestroy()
	{
		UnRegister();
	}
}
