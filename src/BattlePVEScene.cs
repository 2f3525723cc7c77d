/// <summary>
/// Abstract subclass of BattleScene that declares no members of its own, so it only adds a type
/// level between BattleScene and its subclasses.
/// </summary>
public abstract class BattlePVEScene : BattleScene
{
}
