/// <summary>
/// Message with identifier -9215 that syncs one int piece index by reference.
/// </summary>
public class rq_piece_have_char_search : XProtocol
{
  public int pieceIndex;

  public rq_piece_have_char_search()
  {
    this.m_Protocol = (short) -9215;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.pieceIndex);
    this.SyncEnd(true);
  }
}
