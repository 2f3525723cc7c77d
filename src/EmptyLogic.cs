using UnityEngine;

/// <summary>
/// The name differs from the file name. Every callback is a no-op, for use where a player character
/// needs a manager but no reactions.
/// </summary>
public sealed class EmptyLogic : MonoBehaviour, PlayerCharacterManager {
	/// <summary>
	/// 플레이어에서 이벤트 통지.
	/// </summary>
	public void ReceiveAnimationEvent(PlayerCharacter player, string message) {
		// ignored.
	}

	/// <summary>
	/// 플레이어에서 애니메이션 종료 통지.
	/// </summary>
	public void ReceiveAnimationEnd(PlayerCharacter player, CharacterAnimationClip clip) {
		// ignored.
	}

	/// <summary>
	/// 플레이어에서 이벤트 통지.
	/// </summary>
	public void ReceiveDestroyed(PlayerCharacter player) {
		// ignored.
	}

	/// <summary>
	/// 플레이어 체력을 변경.
	/// </summary>
	public void ChangeHealthMana(PlayerCharacter player) {
		// ignored.
	}

	/// <summary>
	/// 플레이어 체력을 변경.
	/// </summary>
	public void UpdateHealthMana(PlayerCharacter player) {
		// ignored.
	}
}
