/// <summary>
/// One motion of a character: the label of its animation clip and, for the standard motions, the
/// kind it plays.
/// </summary>
public sealed class MotionData : CharacterAnimationClip
{
	public enum MotionTypes
	{
		Idle1,
		Idle2,
		Run,
		Stay,
		Dead,
		Stop,
		HyperReady1,
		HyperDamage1,
		HyperDamage2,
		HyperDamage3,
		HyperTaunt,
		CreateIdle1,
		CreateIdle2,
		CreateSelect,
		RankingIdle,
		RankingPose,
	}

	public MotionData(MotionTypes motionType, string label)
	{
		MotionType = motionType;
		Label = label;
	}

	public MotionData(string label)
	{
		Label = label;
	}

	/// <summary>
	/// Meaningful only for the standard motions; a motion made by name keeps Idle1.
	/// </summary>
	public MotionTypes MotionType { get; private set; }

	public string Label { get; private set; }
}
