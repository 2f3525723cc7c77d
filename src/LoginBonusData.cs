/// <summary>
/// Today's attendance as the server registered it; Valify once a registration succeeded, until
/// the attendance popup clears it.
/// </summary>
public sealed class LoginBonusData
{
	public bool Valify { get; private set; }
	public int Month { get; private set; }
	public int AttendanceCount { get; private set; }	// days attended this month, today included

	public void Assign(rs_register_attendance packet)
	{
		Valify = (packet.result == 1);
		Month = packet.month;
		AttendanceCount = packet.count;
	}

	public void Clear()
	{
		Valify = false;
		Month = 0;
		AttendanceCount = 0;
	}
}
