/// <summary>
/// Classifies every LogicCharacter through its Type property as Enemy, Player or Monster.
/// </summary>
public enum LogicCharacterType
{
    Enemy,
    Player,
    Monster,

}
