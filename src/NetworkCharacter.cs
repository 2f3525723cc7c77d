/*
 * Sets a flag when the network reports a reconnect, and registers for network events on Awake and
 * unregisters on OnDestroy.
 */
using UnityEngine;

// 네트워크 관련 정보의 관리
public sealed class NetworkCharacter : NetworkBehaviour
{
    private bool isReconnected = false;

    public bool IsReconnected()
    {
        return isReconnected;
    }

    protected override void NetworkReconnected()
    {
        isReconnected = true;
    }

    void Awake()
    {
        RegisterNetworkEvent();
    }

    void OnDestroy()
    {
        UnregisterNetworkEvent();
    }
}
