/*
 * Message with identifier -9171 that syncs a chat type and index, then an int argument list and a
 * string argument list, the same layout as -9161.
 */
using System.Collections.Generic;

public class rs_send_chat : XProtocol
{
  public int chatType;
  public int chatIndex;
  public List<int> intArgs;
  public List<string> strArgs;

  public rs_send_chat()
  {
    this.m_Protocol = (short) -9171;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.chatType);
    this.Sync(ref this.chatIndex);
    this.Sync(ref this.intArgs);
    this.Sync(ref this.strArgs);
    this.SyncEnd(true);
  }
}
