/// <summary>
/// A scene that also follows the session's connection events (RegisterNetworkEvent and the
/// Network* overrides come from NetworkBehaviour through NormalSceneBehaviour).
/// </summary>
public class NetworkSceneBehaviour : NormalSceneBehaviour
{
}
