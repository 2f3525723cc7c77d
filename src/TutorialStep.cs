/// <summary>
/// One step of a tutorial entry (BS_TUTORIAL_STEP): a message on the board, or an action the
/// player is led to, optionally pointed at a target object.
/// </summary>
public sealed class TutorialStep
{
	public enum StepTypes
	{
		Message			= 1,	// 보드에 메시지
		TouchAction		= 2,	// 대상 터치 유도
		DialogBox		= 3,	// 대화상자 대기
	}

	public enum ActionTypes
	{
		ImmediatelyAction	= 1,	// 다음 단계로 바로
		WaitAction			= 2,	// 액션 완료까지 대기
	}

	/// <summary>
	/// Where the arrow points from; Static leaves the target to the scene's own marking.
	/// </summary>
	public enum LocationType
	{
		Static	= 0,
		Top		= 1,
		Bottom	= 2,
		Left	= 3,
		Right	= 4,
	}

	private const string ScreenTarget = "Screen";

	private BS_TUTORIAL_STEP table;

	public TutorialStep(BS_TUTORIAL_STEP table)
	{
		this.table = table;
	}

	public StepTypes StepType { get { return (StepTypes)table.stepType; } }
	public ActionTypes ActionType { get { return (ActionTypes)table.actionType; } }
	public string ActionName { get { return table.actionName; } }
	public string TargetName { get { return table.targetName; } }

	public LocationType GetLocationType()
	{
		return (LocationType)table.locationType;
	}

	/// <summary>
	/// Empty when the step has no message.
	/// </summary>
	public string GetMessage()
	{
		return (table.messageLoc != 0) ? table.GetName(table.messageLoc) : string.Empty;
	}

	public bool IsEmptyTarget()
	{
		return string.IsNullOrEmpty(table.targetName);
	}

	/// <summary>
	/// A touch anywhere on the screen finishes the step.
	/// </summary>
	public bool IsScreenTarget()
	{
		return table.targetName == ScreenTarget;
	}
}
