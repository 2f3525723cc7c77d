using UnityEngine;

public static class Configuration
{

    static Configuration()
    {
        PrefabFileExtension = ".prefab";
        AssetBundleFileExtension = ".asb";
        AssetFilesFolderName = "AssetFiles";
        AssetFilesListName = "FullPatchList.bytes";
    }

    public static string PrefabFileExtension { get; private set; }

    public static string AssetFilesFolderName { get; private set; }

    public static string AssetBundleFileExtension { get; private set; }

    public static string AssetFilesListName { get; private set; }

    public static string GetWritablePath()
    {
#if UNITY_EDITOR
        return Application.dataPath.Replace("/Assets", string.Empty);
#else
        if (Application.platform == RuntimePlatform.Android)
        {
            return "/mnt/sdcard";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Application.persistentDataPath;
        }
        return Application.dataPath.Replace("/Assets", string.Empty);;
#endif
    }
}
