/*
 * Message with identifier -9161 that syncs an alarm type and index, then an int argument list and
 * a string argument list.
 */
using System.Collections.Generic;

public class rs_send_alarm : XProtocol
{
  public int alarmType;
  public int alarmIndex;
  public List<int> intArgs;
  public List<string> strArgs;

  public rs_send_alarm()
  {
    this.m_Protocol = (short) -9161;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.alarmType);
    this.Sync(ref this.alarmIndex);
    this.Sync(ref this.intArgs);
    this.Sync(ref this.strArgs);
    this.SyncEnd(true);
  }
}
