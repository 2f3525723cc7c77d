/*
 * Message with identifier -9184 that syncs a page index, then eleven lists in declared order. The
 * lists are post serials, sender serials and nicknames, messages, leader monster indices, item
 * type, index, amount and element, post types, and long expiry dates.
 */
using System.Collections.Generic;

public class rs_post_list : XProtocol
{
  public int pageIndex;
  public List<long> postSerial;
  public List<long> fromSerial;
  /// <summary>
  /// The two string lists, nicknames and messages, sit between the long lists and the int lists.
  /// </summary>
  public List<string> fromNickName;
  public List<string> message;
  public List<int> leaderMonsterIndex;
  public List<int> itemType;
  public List<int> itemIndex;
  public List<int> itemAmount;
  public List<int> itemElement;
  public List<int> postType;
  public List<long> expireDate;

  public rs_post_list()
  {
    this.m_Protocol = (short) -9184;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.pageIndex);
    this.Sync(ref this.postSerial);
    this.Sync(ref this.fromSerial);
    this.Sync(ref this.fromNickName);
    this.Sync(ref this.message);
    this.Sync(ref this.leaderMonsterIndex);
    this.Sync(ref this.itemType);
    this.Sync(ref this.itemIndex);
    this.Sync(ref this.itemAmount);
    this.Sync(ref this.itemElement);
    this.Sync(ref this.postType);
    this.Sync(ref this.expireDate);
    this.SyncEnd(true);
  }
}
