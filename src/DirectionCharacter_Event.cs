using UnityEngine;

/// <summary>
/// One cue on a cutscene character's track: move, animation, rotation or effect at _EventTime.
/// </summary>
public class DirectionCharacter_Event
{
	public eDirectionCharacterEventType _EventType = eDirectionCharacterEventType.eDirectionCharacterEvent_None;
	public float _EventTime;
	public string _AssetName = string.Empty;
	public string _AttachTarget = string.Empty;
	public Vector3 _CharacterPosition;
	public float _CharacterRotation;
	public float _MoveTime;
}
