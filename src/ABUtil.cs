/// <summary>
/// Asset bundle helpers.
/// </summary>
public static class ABUtil
{
	/// <summary>
	/// A patch list file name as the key bundles are looked up by: the path under the asset files
	/// folder, with '/' separators, in lower case.
	/// </summary>
	public static string ConvertPatchFileKey(string fileName)
	{
		string key = fileName.Replace('\\', '/').ToLower();
		string folder = Configuration.AssetFilesFolderName.ToLower() + "/";
		int index = key.IndexOf(folder);
		return index < 0 ? key : key.Substring(index + folder.Length);
	}
}
