/*
 * Message with identifier -9214 that syncs seven lists, passed whole in declared order. The
 * character lists come first (IDs, names, classes and levels), then the pet lists (index, element
 * type and level). The message has no scalar fields.
 */
using System.Collections.Generic;

public class rs_piece_have_char_search : XProtocol
{
  public List<int> charID;
  public List<string> charName;
  public List<int> charClass;
  public List<int> charLevel;
  public List<int> petIndex;
  public List<int> petElementType;
  public List<int> petLevel;

  public rs_piece_have_char_search()
  {
    this.m_Protocol = (short) -9214;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.charID);
    this.Sync(ref this.charName);
    this.Sync(ref this.charClass);
    this.Sync(ref this.charLevel);
    this.Sync(ref this.petIndex);
    this.Sync(ref this.petElementType);
    this.Sync(ref this.petLevel);
    this.SyncEnd(true);
  }
}
