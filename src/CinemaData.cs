using System.Collections.Generic;

/// <summary>
/// Which story of the current spot is due (StateType) and which stories were already watched this
/// session. IsComplete remembers the path asked about, which GetPath and Complete then use.
/// </summary>
public sealed class CinemaData
{
	public enum StateTypes
	{
		Intro,		// 스팟 시작
		Meet,		// 히든몹 조우
		Break,		// 중단
		Outro,		// 히든몹 사살
	}

	private HashSet<string> completed = new HashSet<string>();
	private string path;

	public StateTypes StateType { get; set; }

	public bool IsComplete(string path)
	{
		this.path = path;
		return completed.Contains(path);
	}

	public string GetPath()
	{
		return path;
	}

	public void Complete()
	{
		if (path != null)
			completed.Add(path);
	}
}
