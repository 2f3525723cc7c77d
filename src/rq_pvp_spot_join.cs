/// <summary>
/// Message with identifier -9213 that syncs an int enemy character ID, then a one-byte battle type.
/// </summary>
public class rq_pvp_spot_join : XProtocol
{
  public int enemyCharID;
  public byte battleType;

  public rq_pvp_spot_join()
  {
    this.m_Protocol = (short) -9213;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.enemyCharID);
    this.Sync(ref this.battleType);
    this.SyncEnd(true);
  }
}
