/// <summary>
/// Message with identifier -11772 that syncs six ints in order: total probability, selected
/// probability, selected index, selected minimum, selected maximum and selected rate. It uses no
/// lists.
/// </summary>
public class rs_statistics_goldpot : XProtocol
{
  public int totalProb;
  public int selectedProb;
  public int selectedIndex;
  public int selectedMin;
  public int selectedMax;
  public int selectedRate;

  public rs_statistics_goldpot()
  {
    this.m_Protocol = (short) -11772;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.totalProb);
    this.Sync(ref this.selectedProb);
    this.Sync(ref this.selectedIndex);
    this.Sync(ref this.selectedMin);
    this.Sync(ref this.selectedMax);
    this.Sync(ref this.selectedRate);
    this.SyncEnd(true);
  }
}
