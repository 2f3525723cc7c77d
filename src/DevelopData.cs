/// <summary>
/// How this run is set up: on a device against the configured server, or as a local simulation;
/// a developer server can be given by IP and PORT for the other types.
/// </summary>
public sealed class DevelopData : ScriptSingleton<DevelopData>
{
	public enum Types
	{
		MobileLocal,
		LoginFast,
		LoginMobile,
		MobileDevice,
	}

	public Types Type { get; set; }

	public string IP { get; set; }

	public short PORT { get; set; }

	public DevelopData()
	{
		Type = Types.MobileDevice;
	}

	public bool IsMobile()
	{
		return Type == Types.MobileDevice || Type == Types.MobileLocal;
	}

	/// <summary>
	/// A device build goes through the patch scene (prologue, terms, title).
	/// </summary>
	public bool IsDownload()
	{
		return Type == Types.MobileDevice;
	}
}
