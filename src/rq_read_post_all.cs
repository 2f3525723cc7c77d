/*
 * Message with identifier -9178 that syncs a whole list of long post serials in one call.
 */
using System.Collections.Generic;

public class rq_read_post_all : XProtocol
{
  public List<long> postSerial;

  public rq_read_post_all()
  {
    this.m_Protocol = (short) -9178;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.postSerial);
    this.SyncEnd(true);
  }
}
