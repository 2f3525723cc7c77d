/*
 * Tracks which asset bundle files a trace link has referenced, keyed by lower-cased file name with
 * the group each belongs to. On Clear it hands each entry back to its group's AssetBundleFiles to
 * release the reference count. Create gives each instance an id from a shared static counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 对ab.cs资源包进行跟踪分析
/// </summary>
public class AssetBundleTraceLink
{
    public AssetBundleTraceLink(int traceLinkId)
    {
        this.traceLinkId = traceLinkId;
    }

    public static int linkUniqueId = 0;
    public int traceLinkId{get; private set; }

    public static AssetBundleTraceLink Create()
    {
        // Pre-increment makes the first id handed out 1.
        var result = new AssetBundleTraceLink(++linkUniqueId);
        return result;
    }

    private Dictionary<string, AssetBundleCache.AseetBundleGroupTypes> dikLink = new Dictionary<string, AssetBundleCache.AseetBundleGroupTypes>();

    public void Add(string key, AssetBundleCache.AseetBundleGroupTypes groupType)
    {
        // Keys are reduced to lower-cased file names, so paths differing only in directory or
        // letter case share one entry.
        var fileName = Path.GetFileName(key).ToLower();
        // A duplicate name keeps the first group recorded; later adds are ignored.
        if (!dikLink.ContainsKey(fileName))
        {
            dikLink[fileName] = groupType;
        }
    }


    public void Remove(string key)
    {
        var fileName = Path.GetFileName(key).ToLower();
        if (dikLink.ContainsKey(fileName))
        {
            dikLink.Remove(fileName);
        }
    }

    public void  Clear()
    {
        List<AssetBundleFiles> lstGroupToRemver = new List<AssetBundleFiles>();
        // Slots are indexed by the group's integer value, so groups must lie in 0 to 10.
        for (int i = 0; i < 11;i++ )
        {
            lstGroupToRemver.Add(null);
        }

        foreach (var kv in dikLink)
        {
            int index = (int) kv.Value;
            if (lstGroupToRemver[index] == null)
            {
                // Each group's files are looked up once and reused for later entries of that
                // group.
                lstGroupToRemver[index] = AssetBundleCache.Instant.FindAssetBundleFiles(kv.Value);
            }
            lstGroupToRemver[index].ReleaseRefCount(kv.Key, true);
        }
        dikLink.Clear();
    }
}
