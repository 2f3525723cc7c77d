/*
 * Message with identifier -9177 that syncs an int result list, then a long post serial list, each
 * passed whole.
 */
using System.Collections.Generic;

public class rs_read_post_all : XProtocol
{
  public List<int> result;
  public List<long> postSerial;

  public rs_read_post_all()
  {
    this.m_Protocol = (short) -9177;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.result);
    this.Sync(ref this.postSerial);
    this.SyncEnd(true);
  }
}
