/// <summary>
/// Message with identifier -9172 that syncs a single message string by reference.
/// </summary>
public class rq_send_chat : XProtocol
{
  public string message;

  public rq_send_chat()
  {
    this.m_Protocol = (short) -9172;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.message);
    this.SyncEnd(true);
  }
}
