/// <summary>
/// Base stats of a job (CharStat.bytes; index = AvatarData.JobType): a Formal index and its
/// "//"-separated constants per stat, evaluated by AbilityCalculator at the character's level.
/// </summary>
public sealed class BS_CHAR_STAT : BS_BASE_DATA
{
	public int					charBaseHpCalc				{ get ; private set ; }
	public string				charBaseHpValue				{ get ; private set ; }
	public int					charBaseMpCalc				{ get ; private set ; }
	public string				charBaseMpValue				{ get ; private set ; }
	public int					charBaseAtkCalc				{ get ; private set ; }
	public string				charBaseAtkValue			{ get ; private set ; }
	public int					charBaseDefCalc				{ get ; private set ; }
	public string				charBaseDefValue			{ get ; private set ; }
	public int					charBaseSkill				{ get ; private set ; }	// basic attack skill
	public int					charBaseCriSkill			{ get ; private set ; }	// critical attack skill

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		charBaseHpCalc				= ReadInt(reader) ;
		charBaseHpValue				= ReadString(reader) ;
		charBaseMpCalc				= ReadInt(reader) ;
		charBaseMpValue				= ReadString(reader) ;
		charBaseAtkCalc				= ReadInt(reader) ;
		charBaseAtkValue			= ReadString(reader) ;
		charBaseDefCalc				= ReadInt(reader) ;
		charBaseDefValue			= ReadString(reader) ;
		charBaseSkill				= ReadInt(reader) ;
		charBaseCriSkill			= ReadInt(reader) ;
		return true ;
	}
}
