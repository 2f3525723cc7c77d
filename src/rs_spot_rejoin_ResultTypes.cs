/// <summary>
/// rs_spot_rejoin.result values.
/// </summary>
public enum rs_spot_rejoin_ResultTypes
{
	enSpotRejoinResultTypes_Success = 1,
}
