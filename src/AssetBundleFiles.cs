/*
 * Keeps loaded Unity asset bundles, held through WWW objects, in one dictionary keyed by
 * lower-cased file name, with a reference count for each entry. Callers Add a bundle, then raise
 * or lower its count with AddRefCount and ReleaseRefCount; when the count reaches zero the bundle
 * is unloaded and dropped. Clean(key), Clean() and CleanCacheHitCompare unload entries whatever
 * their count. Entries with a non-negative traceLinkId are also removed from the
 * AssetBundleManager's track links when ReleaseRefCount is asked to, and whenever Clean(key) or
 * Clean() unloads them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

/// <summary>
/// Assetbundle을 저장하고 있는 컨테이너
/// 참조과정, Track link 보다 어렵고 상위 단계임
/// </summary>
public class SWWWAtomic
{
    /// <summary>
    /// Lower-cased file name that serves as the dictionary key; CleanCacheHitCompare removes
    /// entries by this value.
    /// </summary>
    public string key;
    public WWW w;
    /// <summary>
    /// Both Clean overloads pass this to AssetBundle.Unload; true also destroys objects already
    /// loaded from the bundle.
    /// </summary>
    public bool unloadAll;
    /// <summary>
    /// Starts at 1 when the entry is created; ReleaseRefCount unloads the bundle once this drops to
    /// 0 or below.
    /// </summary>
    public int refCount;

    //중복 되는 자원을 관리하고 있는 TrackLink에서 몇번째에 링크들에었는지를 기억
    public int traceLinkId;

    public SWWWAtomic(string key, WWW w, bool unloadAll, int traceLinkId)
    {
        this.key = key;
        this.w = w;
        this.unloadAll = unloadAll;
        this.refCount = 1;
        this.traceLinkId = traceLinkId;
    }
}


public class AssetBundleFiles
{
    /// <summary>
    /// Keys are Path.GetFileName(key).ToLower(), so "GUI/Dashboard.prefab" and
    /// "Other/DASHBOARD.prefab" both become "dashboard.prefab" and share one entry.
    /// </summary>
    private Dictionary<string, SWWWAtomic> dicWWWAsset = new Dictionary<string, SWWWAtomic>();

    public AssetBundleFiles()
    {
    }

    /// <summary>
    /// TrackLink에서 관리되는 추적 연결을 삭제하고 TrackLink객체를 삭제
    /// </summary>
    /// <param name="key"></param>
    /// <param name="wwwAtomic"></param>
    private void UnTraceLink(string key, SWWWAtomic wwwAtomic)
    {
        // A negative id means the bundle has no track link, so nothing is removed.
        if (0 <= wwwAtomic.traceLinkId)
        {
            MonoSingleton<AssetBundleManager>.Instant.RemoveTrackLinkElement(wwwAtomic.traceLinkId, key);
        }
    }

    /// <summary>
    /// Stores a new entry with refCount 1 only when the key is absent. If the key already exists,
    /// the stored entry and its count stay unchanged and the incoming bundle is unloaded.
    /// </summary>
    public void Add(string key, WWW w, bool unloadAll, int traceLinkId)
    {
        string k = Path.GetFileName(key).ToLower();

        if (false == dicWWWAsset.ContainsKey(k))
        {
            dicWWWAsset[k] = new SWWWAtomic(k, w, unloadAll, traceLinkId);
        }
        else
        {
            //원하는 key가 이미 존재한다면 만들어진 w는 삭제해줌
            if (null != w && null != w.assetBundle)
            {
                // Unload(false) frees the bundle's data but keeps objects already loaded from it.
                w.assetBundle.Unload(false);
            }
        }
    }
    /// <summary>
    /// Registers another container's bundle, flag and link under key; its refCount is not carried
    /// over, and the new entry starts at 1.
    /// </summary>
    public void Add(string key, SWWWAtomic wwwAtomic)
    {
        Add(key, wwwAtomic.w, wwwAtomic.unloadAll, wwwAtomic.traceLinkId);
    }

    /// <summary>
    /// Drops the entry without unloading its bundle or touching its track link.
    /// </summary>
    public void RemoveNotUnload(string key)
    {
        string k = Path.GetFileName(key).ToLower();
        if (false == dicWWWAsset.ContainsKey(k))
        {
            //컨테이너에 존재하는 것만 체크
            return;
        }

        dicWWWAsset.Remove(k);
    }

    public void AddRefCount(string key)
    {
        string k = Path.GetFileName(key).ToLower();
        if (false == dicWWWAsset.ContainsKey(k))
        {
            return;
        }

        SWWWAtomic swwwAtomicOut;
        dicWWWAsset.TryGetValue(k, out swwwAtomicOut);
        swwwAtomicOut.refCount++;
    }

    //레퍼런스 테이블이랑 상관 없이 ASSETBUNDLE 테이블이랑만 사용
    //needCallTraceLink 는 기존 추적링크가 사용되면 true
    public void ReleaseRefCount(string key, bool needCallTraceLink)
    {
        string k = Path.GetFileName(key).ToLower();
        if (false == dicWWWAsset.ContainsKey(k))
        {
            return;
        }

        SWWWAtomic swwwAtomicOut;
        dicWWWAsset.TryGetValue(k, out swwwAtomicOut);
        // Example: an entry added once and raised once by AddRefCount has count 2, so two releases
        // bring it to 0 and unload it.
        swwwAtomicOut.refCount--;

        if (0 >= swwwAtomicOut.refCount)
        {
            if (needCallTraceLink)
            {
                UnTraceLink(k, swwwAtomicOut);
            }

            // The entry's unloadAll flag is not used here; needCallTraceLink both decides link
            // removal and is passed to Unload, so true also destroys objects loaded from the
            // bundle.
            swwwAtomicOut.w.assetBundle.Unload(needCallTraceLink);
            dicWWWAsset.Remove(k);
        }
    }

    public WWW FindAssetBundle(string key)
    {
        string k = Path.GetFileName(key).ToLower();
        if (!dicWWWAsset.ContainsKey(k))
        {
            return null;
        }

        SWWWAtomic swwwAtomicOut;
        dicWWWAsset.TryGetValue(k, out swwwAtomicOut);
        return swwwAtomicOut.w;
    }

    public SWWWAtomic FindWWWAtomic(string key)
    {
        string k = Path.GetFileName(key).ToLower();
        if (!dicWWWAsset.ContainsKey(k))
        {
            return null;
        }

        SWWWAtomic swwwAtomicOut;
        dicWWWAsset.TryGetValue(k, out swwwAtomicOut);
        return swwwAtomicOut;
    }

    //컨테이너에서 삭제와 동시에 Unload도 같이 호출
    //RefCount 와 상관 없다. 실시간 삭제용
    public void Clean(string key)
    {
        string k = Path.GetFileName(key).ToLower();
        if (false == dicWWWAsset.ContainsKey(k))
        {
            //컨테이너에 존재하는 것만 체크
            return;
        }

        SWWWAtomic swwwAtomicOut;
        dicWWWAsset.TryGetValue(k, out swwwAtomicOut);
        // Uses the entry's stored unloadAll flag, which ChangeUnloadFlag can alter beforehand.
        swwwAtomicOut.w.assetBundle.Unload(swwwAtomicOut.unloadAll);

        UnTraceLink(k, swwwAtomicOut);

        dicWWWAsset.Remove(k);
    }

    /// <summary>
    /// Only Clean(key) and Clean() read this flag; ReleaseRefCount and CleanCacheHitCompare pass
    /// their own value to Unload.
    /// </summary>
    public void ChangeUnloadFlag(string key, bool unloadAll)
    {
        string k = Path.GetFileName(key).ToLower();
        if (false == dicWWWAsset.ContainsKey(k))
        {
            return;
        }

        SWWWAtomic swwwAtomicOut;
        dicWWWAsset.TryGetValue(k, out swwwAtomicOut);
        swwwAtomicOut.unloadAll = unloadAll;
    }

    // WWW객체안의 Resource들이 메모리 상에 상주하기 때문에 리소스를 지우려면 Unload를 한 후에 Clear
    public void Clean()
    {
        foreach (var item in dicWWWAsset)
        {
            UnTraceLink(item.Key, item.Value);
            item.Value.w.assetBundle.Unload(item.Value.unloadAll);
        }

        // The dictionary is cleared after the loop because removing entries while enumerating a
        // Dictionary throws.
        dicWWWAsset.Clear();
    }

    // WWW객체안의 Resource들이 메모리 상에 상주하기 때문에 리소스를 지우려면 Unload를 한 후에 Clear
    // limitCacheCount : 남은 캐쉬의 수
    public void CleanCacheHitCompare(int limitCacheCount)
    {
        if (dicWWWAsset.Count <= limitCacheCount)
        {
            return;
        }

        // Values are copied into a list so entries can be removed from the dictionary during the
        // loop below.
        List<SWWWAtomic> tmpMyList = new List<SWWWAtomic>();
        foreach (KeyValuePair<string, SWWWAtomic> item in dicWWWAsset)
        {
            tmpMyList.Add(item.Value);
        }

        tmpMyList.Sort((a, b) =>
        {
            if (a.refCount == b.refCount)
            {
                return 0;
            }

            // Puts higher refCount first, so the least referenced bundles sit at the tail of the
            // list.
            return a.refCount < b.refCount ? 1 : -1;
        });

        int dis = 0;
        foreach (SWWWAtomic item in tmpMyList)
        {
            dis++;
            // The counter is 1 on the first item, so with 10 entries and a limit of 4, items 4
            // through 10 are unloaded and the 3 most referenced remain.
            if (dis >= limitCacheCount)
            {
                // Always Unload(true), and no track link is removed here, unlike in Clean.
                item.w.assetBundle.Unload(true);
                dicWWWAsset.Remove(item.key);
            }
        }

        tmpMyList.Clear();
    }
}
