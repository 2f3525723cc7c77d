using System.Collections.Generic;
using System.IO;

/// <summary>
/// Settings of the asset bundle build: which changed files are built and where the list of
/// bundles to make is written.
/// </summary>
public sealed class AutoBuildConfig
{
	public static readonly AutoBuildConfig Instance = new AutoBuildConfig();

	public string resRootDirectory = "Assets/BattleSword/Resource/";

	public List<string> buildExceptKey = new List<string> { ".meta", ".cs" };

	public List<string> buildContainKey = new List<string> { Configuration.AssetFilesFolderName + "/" };

	public string abMakeFilename = Path.Combine(Configuration.GetWritablePath(), "ABMakeList.txt");

	public string GetABMakeFilename()
	{
		return abMakeFilename;
	}
}
