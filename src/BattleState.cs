/// <summary>
/// Holds a battle's current state plus the one before it, allowing a single step back.
/// </summary>
public sealed class BattleState
{
    public enum StateTypes
    {
        Standing,
        WaitingPet,
        Running,
        ChangePet,
        ChangeHelper,

        WaitingBattle,
        Battle,
        GameOver,

        LevelUp,
        DropItem,
        DropItemDelay,

        GameClear,
        GameWin,
        GameExit,
        GameEnd,

        Block,
    }

    public StateTypes CurrentState { get; private set; }
    private StateTypes beforeState;

    public BattleState()
    {
        this.beforeState = StateTypes.Standing;
        this.CurrentState = StateTypes.Standing;
    }

    ~BattleState()
    {
    }

    /// <summary>
    /// Steps back once: after Standing, then Battle, then LevelUp, a revert returns to Battle and
    /// gives true. A second revert gives false, because both fields are then Battle.
    /// </summary>
    public bool RevertState()
    {
        if (this.beforeState != this.CurrentState)
        {
            this.CurrentState = this.beforeState;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same-state calls are ignored, so beforeState is kept.
    /// </summary>
    public void ChangeState(StateTypes stateType)
    {
        if (this.CurrentState != stateType)
        {
            this.beforeState = this.CurrentState;
            this.CurrentState = stateType;
        }
    }
}
