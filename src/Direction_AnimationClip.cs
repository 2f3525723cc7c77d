/// <summary>
/// Animation clip that keeps the name given at construction as its label.
/// </summary>
public class Direction_AnimationClip : CharacterAnimationClip
{
    public Direction_AnimationClip(string name)
    {
        Label = name;
    }

    public string Label { get; private set; }
}
