using System.Collections.Generic;

/// <summary>
/// The motions of one character: every standard motion, labelled with its kind's name, plus
/// motions made on demand by clip name.
/// </summary>
public sealed class MotionSystem
{
	private Dictionary<MotionData.MotionTypes, MotionData> motions = new Dictionary<MotionData.MotionTypes, MotionData>();
	private Dictionary<string, MotionData> namedMotions = new Dictionary<string, MotionData>();

	public MotionSystem()
	{
		foreach (MotionData.MotionTypes motionType in System.Enum.GetValues(typeof(MotionData.MotionTypes)))
		{
			motions.Add(motionType, new MotionData(motionType, motionType.ToString()));
		}
	}

	public MotionData FindData(MotionData.MotionTypes motionType)
	{
		MotionData motionData;
		return motions.TryGetValue(motionType, out motionData) ? motionData : null;
	}

	/// <summary>
	/// A standard motion whose label is the name comes first, then the ones made by Create.
	/// </summary>
	public MotionData FindData(string name)
	{
		foreach (MotionData motionData in motions.Values)
		{
			if (motionData.Label == name)
				return motionData;
		}
		MotionData namedData;
		return namedMotions.TryGetValue(name, out namedData) ? namedData : null;
	}

	/// <summary>
	/// Adds a motion for the clip name; false for an empty name or one already known.
	/// </summary>
	public bool Create(string name)
	{
		if (string.IsNullOrEmpty(name) || FindData(name) != null)
			return false;
		namedMotions.Add(name, new MotionData(name));
		return true;
	}

	/// <summary>
	/// True when the clip is the one the motion kind plays (same label).
	/// </summary>
	public bool CheckMotion(MotionData.MotionTypes motionType, CharacterAnimationClip clip)
	{
		MotionData motionData = FindData(motionType);
		return motionData != null && clip != null && motionData.Label == clip.Label;
	}
}
