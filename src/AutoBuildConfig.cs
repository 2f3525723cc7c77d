using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Settings of the asset bundle build: which changed files are built and where the list of
/// bundles to make is written.
/// </summary>
public sealed class AutoBuildConfig
{
	public static readonly AutoBuildConfig Instance = new AutoBuildConfig();

	/// <summary>
	/// The folder the SVN log's paths ("/trunk/Assets/...") are taken from: the project's folder.
	/// </summary>
	public string resRootDirectory = ProjectPath;

	public List<string> buildExceptKey = new List<string> { ".meta", ".cs" };

	public List<string> buildContainKey = new List<string> { Configuration.AssetFilesFolderName + "/" };

	public string abMakeFilename = Path.Combine(ProjectPath, "ABMakeList.txt");

	/// <summary>
	/// The folder that holds Assets.
	/// </summary>
	private static string ProjectPath { get { return Path.GetDirectoryName(Application.dataPath); } }

	public string GetABMakeFilename()
	{
		return abMakeFilename;
	}
}
