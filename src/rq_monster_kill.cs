/// <summary>
/// Sets m_Protocol to RQ_MONSTER_KILL and syncs thirteen ints by ref: character, spot, monster and
/// battle fields, the wave index and turn count, then five damage values, character first and
/// helper pet last. Sync passes them between SyncBegin(true) and SyncEnd(true).
/// </summary>
public class rq_monster_kill : XProtocol
{
	public int charID;
	public int spotIndex;
	public int monsterIndex;
	public int monsterLevel;
	public int monsterElementType;
	public int battleID;
	public int spotWaveIndex;
	public int turnCount;
	public int charDamage;
	public int leaderPetDamage;
	public int secondPetDamage;
	public int thirdPetDamage;
	public int helperPetDamage;

	public rq_monster_kill() { m_Protocol = (int)EProtocol.RQ_MONSTER_KILL; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref charID);
		Sync(ref spotIndex);
		Sync(ref monsterIndex);
		Sync(ref monsterLevel);
		Sync(ref monsterElementType);
		Sync(ref battleID);
		Sync(ref spotWaveIndex);
		Sync(ref turnCount);
		Sync(ref charDamage);
		Sync(ref leaderPetDamage);
		Sync(ref secondPetDamage);
		Sync(ref thirdPetDamage);
		Sync(ref helperPetDamage);
		SyncEnd(true);
	}
}
