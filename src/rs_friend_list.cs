/*
 * Message with identifier -9204 that syncs a page index, then nine lists in declared order. The
 * lists are user serials, nicknames, last login times, friend types, waiting values, three leader
 * monster lists and last present times.
 */
using System.Collections.Generic;

public class rs_friend_list : XProtocol
{
  public int pageIndex;
  public List<long> userSerial;
  public List<string> nickName;
  public List<long> lastLoginTime;
  public List<int> friendType;
  public List<int> waiting;
  public List<int> leaderMonsterIndex;
  public List<int> leaderMonsterElement;
  public List<int> leaderMonsterLevel;
  public List<long> lastPresentTime;

  public rs_friend_list()
  {
    this.m_Protocol = (short) -9204;
  }

  /// <summary>
  /// Each list is passed whole in one Sync call, all of them inside the single SyncBegin and
  /// SyncEnd pair.
  /// </summary>
  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.pageIndex);
    this.Sync(ref this.userSerial);
    this.Sync(ref this.nickName);
    this.Sync(ref this.lastLoginTime);
    this.Sync(ref this.friendType);
    this.Sync(ref this.waiting);
    this.Sync(ref this.leaderMonsterIndex);
    this.Sync(ref this.leaderMonsterElement);
    this.Sync(ref this.leaderMonsterLevel);
    this.Sync(ref this.lastPresentTime);
    this.SyncEnd(true);
  }
}
