/*
 * Message with identifier -9210 that syncs two item IDs, then two int lists of used piece item IDs
 * and amounts, each list passed whole in that order.
 */
using System.Collections.Generic;

public class rs_combine_piece : XProtocol
{
  public int getPieceItemID;
  public int combinePetItemID;
  public List<int> usePieceItemID;
  public List<int> usePieceItemAmount;

  public rs_combine_piece()
  {
    this.m_Protocol = (short) -9210;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.getPieceItemID);
    this.Sync(ref this.combinePetItemID);
    this.Sync(ref this.usePieceItemID);
    this.Sync(ref this.usePieceItemAmount);
    this.SyncEnd(true);
  }
}
