using UnityEngine;

/// <summary>
/// Script prologue scene.
/// </summary>
public class ApplicationPrologueScene : NormalSceneBehaviour
{
}
