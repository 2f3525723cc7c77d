/*
 * Message with identifier -9146 that syncs an int character ID, then a whole int list of extra
 * stats.
 */
using System.Collections.Generic;

public class rs_update_extra_stat : XProtocol
{
  public int charID;
  public List<int> extraStat;

  public rs_update_extra_stat()
  {
    this.m_Protocol = (short) -9146;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.charID);
    this.Sync(ref this.extraStat);
    this.SyncEnd(true);
  }
}
