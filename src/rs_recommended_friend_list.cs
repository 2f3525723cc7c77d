/*
 * Message with identifier -9193 that syncs six lists in declared order: user serials, nicknames,
 * last login times and three leader monster lists. Unlike the other friend list messages here, it
 * has no page index.
 */
using System.Collections.Generic;

public class rs_recommended_friend_list : XProtocol
{
  public List<long> userSerial;
  public List<string> nickName;
  public List<long> lastLoginTime;
  public List<int> leaderMonsterIndex;
  public List<int> leaderMonsterElement;
  public List<int> leaderMonsterLevel;

  public rs_recommended_friend_list()
  {
    this.m_Protocol = (short) -9193;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.userSerial);
    this.Sync(ref this.nickName);
    this.Sync(ref this.lastLoginTime);
    this.Sync(ref this.leaderMonsterIndex);
    this.Sync(ref this.leaderMonsterElement);
    this.Sync(ref this.leaderMonsterLevel);
    this.SyncEnd(true);
  }
}
