/// <summary>
/// Six card spot states, with CS_STATE_NONE as the zero default value.
/// </summary>
public enum CardSpotState
{
	CS_STATE_NONE,
	CS_STATE_OPEN,
	CS_STATE_GATHER,
	CS_STATE_SPREAD,
	CS_STATE_REWARD,
	CS_STATE_FINISH
}
