/// <summary>
/// The spot last chosen or played (world, area and spot table indexes), with the helper and the
/// buffs of that battle.
/// </summary>
public sealed class LatestPoint
{
	public int worldIndex;
	public int AreaIndex;
	public int spotIndex;
	public long friendSerial;
	public int expUp;
	public int goldUp;
	public bool speedUp;

	public LatestPoint(int worldIndex, int areaIndex, int spotIndex, long friendSerial)
	{
		this.worldIndex = worldIndex;
		this.AreaIndex = areaIndex;
		this.spotIndex = spotIndex;
		this.friendSerial = friendSerial;
	}

	public void Assign(LatestPoint rhs)
	{
		worldIndex = rhs.worldIndex;
		AreaIndex = rhs.AreaIndex;
		spotIndex = rhs.spotIndex;
		friendSerial = rhs.friendSerial;
		expUp = rhs.expUp;
		goldUp = rhs.goldUp;
		speedUp = rhs.speedUp;
	}
}
