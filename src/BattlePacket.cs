/// <summary>
/// Base of the battle reports that BattlePacketManager keeps for a resend after a reconnect.
/// </summary>
public class BattlePacket
{
}
