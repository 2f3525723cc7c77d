/*
 * Declares camera, event and transformer enums; three end with a _Max member equal to the number
 * of members before it.
 */
using UnityEngine;

public enum eCameraMoveType
{
	eCameraMove_Pos,
	eCameraMove_Target,

	/// <summary>
	/// Value 2, one past eCameraMove_Target.
	/// </summary>
	eCameraMove_Max,
}

public enum eDirectionCharacterEventType
{
	eDirectionCharacterEvent_None,	  
	eDirectionCharacterEvent_Move,
	eDirectionCharacterEvent_Anim,
	eDirectionCharacterEvent_Rotation,
	eDirectionCharacterEvent_Effect,

	/// <summary>
	/// Value 5, since None counts among the five members above.
	/// </summary>
	eDirectionCharacterEvent_Max,
}

public enum eGameEventType
{
	eGameEvent_None,
	eGameEvent_Direction_CharacterMove,
	eGameEvent_Direction_CharacterHide,
	eGameEvent_Max
}

public enum eTransformerState
{
	eTransformerState_Playing,
	eTransformerState_Pause,
	eTransformerState_Stop,
	eTransformerState_Complete,
}

public enum eTransformerType
{
	eTransformerType_Scalar,
	eTransformerType_Scalar3,
}
