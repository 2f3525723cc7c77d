/// <summary>
/// Holds achievement table rows and the Google Play achievement built from them. GooglePlayData
/// copies a row's score, tag and condition values, and maps its numeric type to DataTypes: 1
/// becomes LevelUp, 2 becomes SpotClear, and any other value becomes Unknown. It takes the row's
/// index as it stands. AchievementManager tests entries through the two Check overloads. One
/// overload matches an achievement index and the other matches a gameplay event. Either one sets
/// IsCompleted when it returns true.
/// </summary>
public struct TempTableData
{
    public int index;
    public int type;
    public int value1;
    public int value2;
    public int value3;
    public string tag;
    public int score;

    /// <summary>
    /// index is not a parameter and always starts at 0, so a caller that needs distinct indices
    /// must assign the field after construction; Check(int) matches on it.
    /// </summary>
    public TempTableData(int type, int value1, int value2, int value3, string tag, int score)
    {
        this.index = 0;
        this.type = type;
        this.value1 = value1;
        this.value2 = value2;
        this.value3 = value3;
        this.tag = tag;
        this.score = score;
    }
}

public abstract class AchievementData
{
    public enum DataTypes
    {
        Unknown = 0,
        LevelUp,//전직,레벨달성
        SpotClear,//시공의 탑
    }
    public enum ServiceTypes
    {
        ZenvezaGames,
        Google,
    }

    ///////////////////////////////////////////
    public abstract ServiceTypes ServiceType { get; }

    ///////////////////////////////////////////

    public abstract DataTypes DataType { get; protected set; }

    ///////////////////////////////////////////
    public int Index { get; protected set; }

    public string Description { get; protected set; }

    public int Score { get; protected set; }

    public abstract bool Check(int index);
    /// <summary>
    /// Implementations return true when the event matches the entry; AchievementManager then
    /// forwards or announces that entry.
    /// </summary>
    public abstract bool Check(DataTypes dataType,AvatarData.JobType job,int level,int spotIndex);
}

public sealed class GooglePlayData : AchievementData
{
    /// <summary>
    /// How the conditions are read depends on DataType: for LevelUp, condition1 is a job code and
    /// condition2 a minimum level; for SpotClear, condition1 is a spot index and condition2 a job
    /// code.
    /// </summary>
    private int condition1;
    private int condition2;
    private int condition3;

    public GooglePlayData(bool completed, TempTableData data)
    {
        this.Index = data.index;
        this.Description = null;
        this.Score = data.score;
        this.DataType = this.GetDataTypes(data.type);
        this.IsCompleted = completed;

        this.condition1 = data.value1;
        this.condition2 = data.value2;
        this.condition3 = data.value3;
        this.Tag = data.tag;
    }

    public override ServiceTypes ServiceType {  get { return ServiceTypes.Google; } }

    public override DataTypes DataType { 
        get; protected set; }

    public bool IsCompleted { get; private set; }

    public string Tag {
        get; private set;
    }

    /// <summary>
    /// Matching is by index alone. IsCompleted is set here but never cleared, so a repeated index
    /// returns true again.
    /// </summary>
    public override bool Check(int index)
    {
        if (index == this.Index)
        {
            this.IsCompleted = true;

            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false unless dataType equals this entry's DataType. Example: a LevelUp entry whose
    /// condition2 is 30 completes for level 30 or 35 with the matching job, but not for 29; a
    /// SpotClear entry needs spotIndex to equal condition1 exactly.
    /// </summary>
    public override bool Check(DataTypes dataType, AvatarData.JobType job, int level, int spotIndex)
    {
        if (this.DataType == dataType)
        {
            switch (dataType)
            {
                case DataTypes.LevelUp:                                                                                     {
                    if ((job == AvatarData.GetJobType(this.condition1)) && (level >= this.condition2))
                    {
                        this.IsCompleted = true;

                        return true;
                    }
                } break;
                case DataTypes.SpotClear:
                {
                    if ((job == AvatarData.GetJobType(this.condition2)) && (spotIndex == this.condition1))
                    {
                        this.IsCompleted = true;

                        return true;
                    }
                }break;
                case DataTypes.Unknown:                                                                                    { return false; }

            }
        }

        return false;
    }

    ///////////////////////////////////////////
    private DataTypes GetDataTypes(int index)
    {
        switch (index)
        {
            case 1 : { return DataTypes.LevelUp; }
            case 2 : { return DataTypes.SpotClear; }
            default: { return DataTypes.Unknown; }
        }
    }
}
