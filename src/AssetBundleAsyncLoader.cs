/*
 * Queues asset-bundle paths and loads them one at a time, first fetching any GUI dependency
 * bundles and then the bundle itself, and stores the results in AssetBundleCache. Update starts a
 * coroutine for the head of the queue only when no load is running and loading is active, and the
 * coroutine clears dataLoading when it ends. Loading locks in the cache stop a path from being
 * fetched while it is already locked. DisposeActiveAssetBundle, reached through Clean or
 * DisposeAssetBundle, frees the downloads in flight and clears safeLoad, so the running coroutine
 * discards what arrives and leaves the queue head in place.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// First Piority AssetBundle Load
/// </summary>
public class AssetBundleAsyncLoader : MonoBehaviour
{

    /// <summary>
    /// True from the moment Update starts a coroutine until that coroutine finishes; while true,
    /// Update starts nothing new.
    /// </summary>
    private bool dataLoading = false;
    /// <summary>
    /// Both downloads are held in fields rather than locals so DisposeActiveAssetBundle can reach
    /// them while the coroutine is suspended.
    /// </summary>
    private WWW depenWWW = null;        //dependency assetbundle www
    private WWW syncWWWAsset = null; //assetbundle via www get data

    /// <summary>
    /// FIFO queue of requested paths; the head stays in the list while it loads and is removed only
    /// at the end of its coroutine.
    /// </summary>
    private List<string> listData = new List<string>();
    // load flag true일때 loading 작업
    private bool loadActive = true;
    // loading이 끝나고 onDestroy를 알아채기 위해서
    private bool safeLoad = true;
    // 로딩중인 file들 표시(끊을때 사용)
    private string currAssetBundlePath = string.Empty;

    public AssetBundleAsyncLoader()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        if (listData.Count == 0)
            return;
        if (!loadActive)
            return;

        if (!dataLoading)
        {
            dataLoading = true;

            // Peeks without removing, so a load interrupted by disposal can retry the same path on
            // a later frame.
            string str = listData[0];
            StartCoroutine(AsyncLoadAssetBundle(str));
        }
    }

    /// <summary>calls when scene over</summary>
    void DisposeActiveAssetBundle()
    {
        if (depenWWW != null)
        {
            // Unload(false) frees the bundle but keeps objects already loaded from it.
            if (depenWWW.assetBundle != null) depenWWW.assetBundle.Unload(false);
            depenWWW.Dispose();
            depenWWW = null;
        }

        if (syncWWWAsset != null)
        {
            if (syncWWWAsset.assetBundle != null) syncWWWAsset.assetBundle.Unload(false);

            syncWWWAsset.Dispose();

            syncWWWAsset = null;
        }

        currAssetBundlePath = string.Empty;
        safeLoad = false;
    }

    IEnumerator AsyncLoadAssetBundle(string path)
    {
        // Paths are lowercased before lookup, so "GUI/Main" becomes "gui/main" followed by the
        // configured extension.
        string assetBundlePath = path.ToLower() + Configuration.AssetBundleFileExtension;
        string syncFileName = Path.GetFileName(assetBundlePath);
        syncWWWAsset = ScriptSingleton<AssetBundleCache>.Instant.FindAssetBundle(assetBundlePath);

        int abVersion = MonoSingleton<PatchSystem>.Instant.GetAssetBundleVersion(assetBundlePath);
        // Dependencies are fetched only when the main bundle is not already cached and the patch
        // system reports a version above zero.
        if (syncWWWAsset == null && abVersion > 0)
        {
            // The lowercased path decides whether this is a GUI bundle, but the original path is
            // passed on; the dependency list matches by file name alone.
            if (path.ToLower().Contains("gui/"))
            {
                List<string> listGuiDependency = DependencyPatchList.Instance.GetGuiDependencies(path);
                if (listGuiDependency != null)
                {
                    foreach (string depenFile in listGuiDependency)
                    {
                        string assetDepenBundlePath = ScriptSingleton<AssetBundleCache>.Instant.MakeGuiDependencyBundlePath(depenFile);
                        string fileName = Path.GetFileName(assetDepenBundlePath);
                        // A dependency already cached in either GUI group, matched by file name,
                        // is not downloaded again.
                        if (ScriptSingleton<AssetBundleCache>.Instant.FindAssetBundle(AssetBundleCache.AseetBundleGroupTypes.GuiGlobalDependencyTex, fileName) != null)
                            continue;
                        if (ScriptSingleton<AssetBundleCache>.Instant.FindAssetBundle(AssetBundleCache.AseetBundleGroupTypes.GuiDependencyTex, fileName) != null)
                            continue;

                        // 타 patchlist에 reference가 있으면 new를 돌리지 않음
                        int abDepenVersion = MonoSingleton<PatchSystem>.Instant.GetAssetBundleVersion(assetDepenBundlePath);

                        // A locked dependency is skipped without waiting for it to finish.
                        if (abDepenVersion > 0 && !ScriptSingleton<AssetBundleCache>.Instant.isLoadingLock(assetDepenBundlePath))
                        {
                            ScriptSingleton<AssetBundleCache>.Instant.AddLoadingLock(assetDepenBundlePath);
                            currAssetBundlePath = assetDepenBundlePath;

                            depenWWW = WWW.LoadFromCacheOrDownload(assetDepenBundlePath, abDepenVersion);
                            yield return depenWWW;
                            if (depenWWW != null && string.IsNullOrEmpty(depenWWW.error) && depenWWW.assetBundle != null)
                            {
                                // If the loader was disposed or paused during the download,
                                // Unload(true) drops the bundle and its objects instead of caching
                                // them.
                                if (!safeLoad || !loadActive)
                                {
                                    depenWWW.assetBundle.Unload(true);
                                }
                                else
                                {
                                    depenWWW.assetBundle.LoadAll();  //밑에 사용중인 data 불러오기

                                    ScriptSingleton<AssetBundleCache>.Instant.AddCache(AssetBundleCache.AseetBundleGroupTypes.GuiDependencyTex, fileName, depenWWW, true);
                                }
                            }

                            // The lock is released whether or not the download succeeded.
                            ScriptSingleton<AssetBundleCache>.Instant.RemoveLoadingLock(assetDepenBundlePath);
                        }

                    }
                }
                depenWWW = null;
            }
        }

        // The cache and safeLoad are checked again because the dependency downloads yielded, and
        // in that time the bundle may have been cached or the loader disposed.
        if (abVersion > 0 && safeLoad && ScriptSingleton<AssetBundleCache>.Instant.FindAssetBundle(assetBundlePath) == null)
        {
            if (!ScriptSingleton<AssetBundleCache>.Instant.isLoadingLock(assetBundlePath))
            {
                ScriptSingleton<AssetBundleCache>.Instant.AddLoadingLock(assetBundlePath);
                currAssetBundlePath = assetBundlePath;

                syncWWWAsset = WWW.LoadFromCacheOrDownload(assetBundlePath, abVersion);
                yield return syncWWWAsset;
                if (syncWWWAsset != null && string.IsNullOrEmpty(syncWWWAsset.error) && syncWWWAsset.assetBundle != null)
                {
                    if (!safeLoad || !loadActive)
                    {
                        syncWWWAsset.assetBundle.Unload(true);
                    }
                    else
                    {
                        syncWWWAsset.assetBundle.LoadAll();  //밑에 사용중인 data 불러오기

                        ScriptSingleton<AssetBundleCache>.Instant.AddCache(assetBundlePath, syncWWWAsset, false);
                    }
                }
                ScriptSingleton<AssetBundleCache>.Instant.RemoveLoadingLock(assetBundlePath);
            }
            syncWWWAsset = null;
        }

        depenWWW = null;
        syncWWWAsset = null;
        currAssetBundlePath = string.Empty;

        // With safeLoad false the head is kept; after Clean the list is empty, and RemoveAt(0) on
        // an empty list would throw ArgumentOutOfRangeException.
        if (safeLoad)
            listData.RemoveAt(0);
        // Restores the flags so the next queue entry loads normally.
        safeLoad = true;
        dataLoading = false;
    }

    public void Clean()
    {
        // Disposing before clearing makes a running coroutine skip its removal at the end.
        DisposeActiveAssetBundle();

        listData.Clear();
    }

    public void Add(string path)
    {
        listData.Add(path);
    }

    /// <summary>
    /// Pausing stops Update from starting loads; a running coroutine checks the flag after each
    /// download and discards that result.
    /// </summary>
    public void SetLoadActive(bool loadActive)
    {
        this.loadActive = loadActive;
    }

    public void DisposeAssetBundle(string aseetBundlePath)
    {
        // Acts only when the given path is the one downloading now, which may be a dependency or
        // the main bundle.
        if (currAssetBundlePath == aseetBundlePath)
        {
            DisposeActiveAssetBundle();
        }
    }

}
