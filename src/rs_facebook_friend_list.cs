/*
 * Message with identifier -9156 that syncs a page index, then nine lists passed whole in declared
 * order. The lists are user serials, Facebook IDs, nicknames, last login times, three leader
 * monster lists, remaining helper times and last present times.
 */
using System.Collections.Generic;

public class rs_facebook_friend_list : XProtocol
{
  public int pageIndex;
  public List<long> userSerial;
  public List<long> facebookID;
  /// <summary>
  /// This is the only string list in the message; the other lists hold long or int values.
  /// </summary>
  public List<string> nickName;
  public List<long> lastLoginTime;
  public List<int> leaderMonsterIndex;
  public List<int> leaderMonsterElement;
  public List<int> leaderMonsterLevel;
  public List<long> remainHelperTime;
  public List<long> lastPresentTime;

  public rs_facebook_friend_list()
  {
    this.m_Protocol = (short) -9156;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.pageIndex);
    this.Sync(ref this.userSerial);
    this.Sync(ref this.facebookID);
    this.Sync(ref this.nickName);
    this.Sync(ref this.lastLoginTime);
    this.Sync(ref this.leaderMonsterIndex);
    this.Sync(ref this.leaderMonsterElement);
    this.Sync(ref this.leaderMonsterLevel);
    this.Sync(ref this.remainHelperTime);
    this.Sync(ref this.lastPresentTime);
    this.SyncEnd(true);
  }
}
