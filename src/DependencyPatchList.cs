/*
 * Loads and serves the GUI dependency list: for each GUI bundle name, the dependency bundle paths
 * that must be loaded with it. The data is a text asset inside a bundle named
 * "[dependencyfiles]/gui_dependency.txt" plus the bundle extension, read only when PatchSystem
 * reports a version above zero and that version is already in Unity's cache. GetGuiDependencies
 * loads it on demand while the map is empty, then looks up by file name. AssetBundleAsyncLoader
 * uses these lists for its GUI bundles, and Clear unloads the bundle and empties the map.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

/*
 * GUI 폴더 texture 공유용
 */

public class DependencyPatchList
{
    private static DependencyPatchList instance = null;
    public static DependencyPatchList Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DependencyPatchList();
            }
            return instance;
        }
    }


    // gui key, dependencies Path
    private Dictionary<string, List<string>> guiDenpedcyList = new Dictionary<string, List<string>>();

    // file 하나만 load
    private WWW syncWWWAsset;


    public DependencyPatchList()
    {
    }


    public void Clear()
    {
        // Unload(true) also destroys objects taken from the bundle, including the parsed text
        // asset.
        if (syncWWWAsset != null && syncWWWAsset.assetBundle != null)
            syncWWWAsset.assetBundle.Unload(true);

        syncWWWAsset = null;
        guiDenpedcyList.Clear();
    }
    // dependencies Path 를 load ( gui 폴더 불러올때 texture 공유때문에 dependencies Path도 같이 load해줘야한다 )
    public void LoadGuiFromAssetFile()
    {
        // Emptied first, so any early return below leaves an empty map and the next query tries
        // loading again.
        guiDenpedcyList.Clear();

        string str = "[dependencyfiles]/gui_dependency.txt" + Configuration.AssetBundleFileExtension;
        int currVer = MonoSingleton<PatchSystem>.Instant.GetAssetBundleVersion(str);
        if (currVer <= 0)
            return;

        // Nothing is downloaded here; the lines below read the bundle straight away without
        // yielding.
        if (!Caching.IsVersionCached(str, currVer))
            return;

        syncWWWAsset = WWW.LoadFromCacheOrDownload(str, currVer);
        syncWWWAsset.assetBundle.LoadAll();
        if (syncWWWAsset.assetBundle.mainAsset == null)
            return;

        TextAsset file = syncWWWAsset.assetBundle.mainAsset as TextAsset;
        if (file != null)
        {
            string sKey = string.Empty;
            string[] strResults = Regex.Split(file.text, "\r\n");
            foreach (string sPath in strResults)
            {
                if (string.IsNullOrEmpty(sPath))
                {
                    continue;
                }
                if (sPath.StartsWith("@"))
                {
                    // The key is the text after the last "/": "@AssetFiles/gui/main" gives "main";
                    // with no "/", LastIndexOf returns -1 and nothing is removed.
                    sKey = sPath.Remove(0, sPath.LastIndexOf("/") + 1);
                    if (!guiDenpedcyList.ContainsKey(sKey))
                    {
                        guiDenpedcyList.Add(sKey, new List<string>());
                    }
                }
                else
                {
                    // Each path, lowercased, joins the list of the most recent "@" key.
                    guiDenpedcyList[sKey].Add(sPath.ToLower());
                }
            }
        }
    }

    // dependencies list를 넘겨준다 file path 넘겨주면
    public List<string> GetGuiDependencies(string filePath)
    {
        // Load
        if (guiDenpedcyList.Count == 0)
            LoadGuiFromAssetFile();

        // Keys keep their case and are matched by file name, so "GUI/Main" and "Main" both look up
        // "Main".
        string sKey = Path.GetFileName(filePath);
        List<string> dependencyList;
        if (!guiDenpedcyList.TryGetValue(sKey, out dependencyList)) return null;

        return dependencyList;
    }
}
