/// <summary>
/// Message with identifier -9211 that carries thirteen ints. The first five are result, battle ID,
/// turn count, combo use count and max combo step. Then come four player damage values and four
/// enemy damage values, each set ordered as character, leader pet, second pet and third pet. Sync
/// passes every field by reference in exactly this declared order, so reordering the calls changes
/// the sequence that Sync walks.
/// </summary>
public class rq_pvp_result : XProtocol
{
  public int result;
  public int battleID;
  public int turnCount;
  public int ComboUseCount;
  public int maxComboStep;
  public int playerCharDamage;
  public int playerLeaderPetDamage;
  public int playerSecondPetDamage;
  public int playerThirdPetDamage;
  public int EnemyCharDamage;
  public int EnemyLeaderPetDamage;
  public int EnemySecondPetDamage;
  public int EnemyThirdPetDamage;

  public rq_pvp_result()
  {
    this.m_Protocol = (short) -9211;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.result);
    this.Sync(ref this.battleID);
    this.Sync(ref this.turnCount);
    this.Sync(ref this.ComboUseCount);
    this.Sync(ref this.maxComboStep);
    this.Sync(ref this.playerCharDamage);
    this.Sync(ref this.playerLeaderPetDamage);
    this.Sync(ref this.playerSecondPetDamage);
    this.Sync(ref this.playerThirdPetDamage);
    this.Sync(ref this.EnemyCharDamage);
    this.Sync(ref this.EnemyLeaderPetDamage);
    this.Sync(ref this.EnemySecondPetDamage);
    this.Sync(ref this.EnemyThirdPetDamage);
    this.SyncEnd(true);
  }
}
