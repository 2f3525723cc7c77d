/// <summary>
/// Message with identifier -9186 that syncs two long friendship point values, taken then current,
/// and an int helper use count.
/// </summary>
public class rs_helper_history : XProtocol
{
  public long takenFriendShipPoint;
  public long currentFriendShipPoint;
  public int helperUseCount;

  public rs_helper_history()
  {
    this.m_Protocol = (short) -9186;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.takenFriendShipPoint);
    this.Sync(ref this.currentFriendShipPoint);
    this.Sync(ref this.helperUseCount);
    this.SyncEnd(true);
  }
}
