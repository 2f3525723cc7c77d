/*
 * Message with identifier -9159 that syncs a nickname and four leader monster ints (index,
 * element, level and exp). It then syncs two int lists of character types and levels.
 */
using System.Collections.Generic;

public class rs_user_info : XProtocol
{
  public string nickName;
  public int leaderMonsterIndex;
  public int leaderMonsterElement;
  public int leaderMonsterLevel;
  /// <summary>
  /// Unlike the long exp values in other messages here, this exp is an int.
  /// </summary>
  public int leaderMonsterExp;
  public List<int> charType;
  public List<int> charLevel;

  public rs_user_info()
  {
    this.m_Protocol = (short) -9159;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.nickName);
    this.Sync(ref this.leaderMonsterIndex);
    this.Sync(ref this.leaderMonsterElement);
    this.Sync(ref this.leaderMonsterLevel);
    this.Sync(ref this.leaderMonsterExp);
    this.Sync(ref this.charType);
    this.Sync(ref this.charLevel);
    this.SyncEnd(true);
  }
}
