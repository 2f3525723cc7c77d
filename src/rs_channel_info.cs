/*
 * Message with identifier -9175 that syncs two int lists, uid then userCount, each passed whole by
 * reference.
 */
using System.Collections.Generic;

public class rs_channel_info : XProtocol
{
  public List<int> uid;
  public List<int> userCount;

  public rs_channel_info()
  {
    this.m_Protocol = (short) -9175;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.uid);
    this.Sync(ref this.userCount);
    this.SyncEnd(true);
  }
}
