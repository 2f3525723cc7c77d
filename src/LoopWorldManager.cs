/// <summary>
/// Loop world callbacks: the world has stopped, or a BaseCharacter was removed from it.
/// </summary>
public interface LoopWorldManager
{
	void StoppedLoopWorld();

	void RemovedCharacterFromWorld(BaseCharacter character);
}
