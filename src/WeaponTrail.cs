/*
 * Keeps at most one trail object per bone name and switches them all on or off together; playing
 * records the last Play or Stop, so a trail attached afterwards starts in the same state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sword trails fixed to the weapon bones; they show only between the "sword on" and "sword off"
/// motion events.
/// </summary>
public sealed class WeaponTrail : MonoBehaviour
{
    private Dictionary<string, GameObject> trailList = new Dictionary<string, GameObject>();
    private bool playing = false;

    public void Attach(GameObject owner, string boneName, string prefabPath)
    {
        // Removing any trail already under this name keeps the keys unique, so Add cannot throw;
        // this removal happens even when the bone or prefab is not found.
        Detach(boneName);
        Transform bone = GlobalUtility.FindTransformByName(owner.transform, boneName);
        if (bone != null)
        {
            GameObject trail = AssetObject.CreateGameObject(prefabPath, bone);
            if (trail != null)
            {
                trail.SetActive(playing);
                trailList.Add(boneName, trail);
            }
        }
    }

    public void Detach(string boneName)
    {
        GameObject trail;
        if (trailList.TryGetValue(boneName, out trail))
        {
            trailList.Remove(boneName);
            Destroy(trail);
        }
    }

    public void Play()
    {
        Show(true);
    }

    public void Stop()
    {
        Show(false);
    }

    private void Show(bool show)
    {
        playing = show;
        foreach (GameObject trail in trailList.Values)
        {
            // A trail destroyed elsewhere compares equal to null in Unity and is skipped, but its
            // entry stays in the list.
            if (trail != null)
            {
                trail.SetActive(show);
            }
        }
    }
}
