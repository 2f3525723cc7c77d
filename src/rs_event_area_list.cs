/*
 * Message with identifier -9140 that syncs three int lists, event area indices then two buff index
 * lists, each passed whole in this order.
 */
using System.Collections.Generic;

public class rs_event_area_list : XProtocol
{
  public List<int> eventAreaIndex;
  public List<int> buffIndex1;
  public List<int> buffIndex2;

  public rs_event_area_list()
  {
    this.m_Protocol = (short) -9140;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.eventAreaIndex);
    this.Sync(ref this.buffIndex1);
    this.Sync(ref this.buffIndex2);
    this.SyncEnd(true);
  }
}
