using UnityEngine;

/// <summary>
/// Base of every table record. A row starts with its index (Load), then the record's own columns
/// in the order its Read takes them.
/// </summary>
public abstract class BS_BASE_DATA
{
	public int index { get; private set; }

	public abstract bool Read(TextAssetReader reader);

	protected void Load(TextAssetReader reader)
	{
		index = ReadInt(reader);
	}

	protected int ReadInt(TextAssetReader reader)
	{
		return reader.ReadInt32();
	}

	protected long ReadInt64(TextAssetReader reader)
	{
		return reader.ReadInt64();
	}

	/// <summary>
	/// A missing string reads as "", never null.
	/// </summary>
	protected string ReadString(TextAssetReader reader)
	{
		return reader.ReadString() ?? string.Empty;
	}

	public string GetName(int loc)
	{
		return Localization.instance.Get(loc.ToString());
	}

	/// <summary>
	/// "a/b/c" -> {a, b, c}; pieces that are not numbers are skipped.
	/// </summary>
	public int[] GetArrayInt(string text)
	{
		var list = new System.Collections.Generic.List<int>();
		foreach (var piece in (text ?? string.Empty).Split('/'))
		{
			int value;
			if (int.TryParse(piece.Trim(), out value))
				list.Add(value);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Asset path of a table's folder and file, e.g. ("\ICON\ITEM", "A", Image) -> "ICON/ITEM/A.png".
	/// No file gives null.
	/// </summary>
	public string CombinePath(string path, string file, BS_DATA.FileTypes type)
	{
		if (string.IsNullOrEmpty(file))
			return null;

		string folder = (path ?? string.Empty).Replace('\\', '/').Trim('/');
		string name = file.Replace('\\', '/');
		if (System.IO.Path.GetExtension(name).Length == 0)
			name += BS_DATA.GetExtension(type);

		return (folder.Length == 0) ? name : folder + "/" + name;
	}
}
