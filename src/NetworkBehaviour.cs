/*
 * Base component that lets subclasses subscribe four virtual network callbacks to the
 * NetworkHandler of the NetworkSession singleton, overriding only the ones they need.
 */
using UnityEngine;

public class NetworkBehaviour : MonoBehaviour
{
	/// <summary>
	/// Guards against subscribing twice or removing handlers that were never added.
	/// </summary>
	private bool registered = false;

	/// <summary>
	/// Register network event do not need if it is registered.
	/// </summary>
	protected void RegisterNetworkEvent()
	{
		// Does nothing when the session singleton is unavailable; registered then stays false, so
		// a later call can try again.
		if (MonoSingleton<NetworkSession>.Verify() == true && this.registered == false)
		{
			this.registered = true;

			MonoSingleton<NetworkSession>.Instant.Handler.EventConnected += this.NetworkConnected;
			MonoSingleton<NetworkSession>.Instant.Handler.EventDisconnected += this.NetworkDisconnected;
			MonoSingleton<NetworkSession>.Instant.Handler.EventReconnected += this.NetworkReconnected;
			MonoSingleton<NetworkSession>.Instant.Handler.EventVerifyVersion += this.NetworkVerifyVersion;
		}
	}

	protected void UnregisterNetworkEvent()
	{
		// Removing the handlers stops the session's handler from holding references to this
		// component and calling it.
		if (MonoSingleton<NetworkSession>.Verify() == true && this.registered == true)
		{
			this.registered = false;

			MonoSingleton<NetworkSession>.Instant.Handler.EventConnected -= this.NetworkConnected;
			MonoSingleton<NetworkSession>.Instant.Handler.EventDisconnected -= this.NetworkDisconnected;
			MonoSingleton<NetworkSession>.Instant.Handler.EventReconnected -= this.NetworkReconnected;
			MonoSingleton<NetworkSession>.Instant.Handler.EventVerifyVersion -= this.NetworkVerifyVersion;
		}
	}

	protected virtual void NetworkConnected(bool connected)
	{
	}

	protected virtual void NetworkDisconnected()
	{
	}

	protected virtual void NetworkReconnected()
	{
	}

	protected virtual void NetworkVerifyVersion()
	{
	}
}
