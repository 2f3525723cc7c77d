/*
 * Moves its object in a straight line from start to end over flyTime seconds, then destroys it
 * unless keep is set.
 */
using UnityEngine;

/// <summary>
/// Light ball that flies from a defeated monster to the player and then vanishes, unless kept.
/// </summary>
public sealed class FlashBall : MonoBehaviour
{
    private const string effectPath = "Effect/Common/fx_FlashBall.prefab";
    private const float flyTime = 0.6f;

    private Vector3 start;
    private Vector3 end;
    /// <summary>
    /// A negative value means not flying, so Update does nothing until CreateAndPlay runs.
    /// </summary>
    private float time = -1f;
    private bool keep;

    public void CreateAndPlay(Vector3 start, Vector3 end, bool keep)
    {
        this.start = start;
        this.end = end;
        this.keep = keep;
        transform.position = start;
        AssetObject.CreateGameObject(effectPath, transform);
        time = 0f;
    }

    private void Update()
    {
        if (time < 0f)
        {
            return;
        }
        time += Time.deltaTime;
        // Vector3.Lerp clamps its factor to 1, so the last frame lands exactly on end; at 0.3 s
        // the ball is halfway.
        transform.position = Vector3.Lerp(start, end, time / flyTime);
        if (time >= flyTime)
        {
            time = -1f;
            if (!keep)
            {
                Destroy(gameObject);
            }
        }
    }
}
