/*
 * Declares five callbacks, each given the PlayerCharacter concerned, covering animation events and
 * ends, its destruction, and health and mana.
 */
using UnityEngine;

public interface PlayerCharacterManager
{
	void ReceiveAnimationEvent(PlayerCharacter player, string message);
	
	void ReceiveAnimationEnd(PlayerCharacter player, CharacterAnimationClip clip);
	
	void ReceiveDestroyed(PlayerCharacter player);
	
	void ChangeHealthMana(PlayerCharacter player);
	
	void UpdateHealthMana(PlayerCharacter player);
}
