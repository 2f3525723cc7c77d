/*
 * Message with identifier -9189 that syncs a page index, then seven lists in declared order. The
 * lists are user serials, nicknames, last login times, three leader monster lists and remaining
 * helper times.
 */
using System.Collections.Generic;

public class rs_helper_list : XProtocol
{
  public int pageIndex;
  public List<long> userSerial;
  public List<string> nickName;
  public List<long> lastLoginTime;
  public List<int> leaderMonsterIndex;
  public List<int> leaderMonsterElement;
  public List<int> leaderMonsterLevel;
  /// <summary>
  /// This field is capitalised, unlike its siblings, but it is still synced last, after the leader
  /// monster lists.
  /// </summary>
  public List<long> RemainHelperTime;

  public rs_helper_list()
  {
    this.m_Protocol = (short) -9189;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.pageIndex);
    this.Sync(ref this.userSerial);
    this.Sync(ref this.nickName);
    this.Sync(ref this.lastLoginTime);
    this.Sync(ref this.leaderMonsterIndex);
    this.Sync(ref this.leaderMonsterElement);
    this.Sync(ref this.leaderMonsterLevel);
    this.Sync(ref this.RemainHelperTime);
    this.SyncEnd(true);
  }
}
