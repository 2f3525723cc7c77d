/*
 * Moves a character to an event's target position over its move time. The constructor starts a
 * vector interpolation from the character's current position. Update advances it by the frame time
 * and places the character at the world's ground height, and the completion callback ends the
 * event through OnDone. OnPlay, OnPause and OnStop pass straight to the interpolation.
 */
using UnityEngine;

public class GameEvent_Direction_CharacterMove : GameEvent
{
    BaseCharacter _BaseCharacter;
    DirectionCharacter_Event _ChracterEvent;

    Transformer_Scalar3 _Pos = new Transformer_Scalar3(Vector3.zero);

    public GameEvent_Direction_CharacterMove(BaseCharacter baseCharacter, DirectionCharacter_Event CharacterEvent)
    {
        _eGameEventType = eGameEventType.eGameEvent_Direction_CharacterMove;

        _BaseCharacter = baseCharacter;
        _ChracterEvent = CharacterEvent;

        Vector3 _StartPos   = baseCharacter.gameObject.transform.position;
        Vector3 _EndPos     = CharacterEvent._CharacterPosition;

        // Replaces the zero-vector instance from the field initializer so interpolation starts
        // where the character currently stands.
        _Pos = new Transformer_Scalar3(_StartPos);

        TransformerEvent_Scalar3 _Event = null;
        _Event = new TransformerEvent_Scalar3(CharacterEvent._MoveTime, _EndPos);
        _Pos.AddEvent(_Event);

        _Pos.SetCallback(new CharacterMove_Callback(this));

        _Pos.OnPlay();
    }

    public override void Update()
    {
        _Pos.Update(Time.deltaTime);

        Vector3 curPosition = _Pos.GetCurScalar3();

        // The y written to the character is whatever GetWorldHeight returns for the interpolated
        // point, not the interpolated y itself.
        curPosition.y = DirectionWorld.Instance.GetWorldHeight(curPosition.x, curPosition.y, curPosition.z);

        if (_BaseCharacter != null && _BaseCharacter.gameObject != null)
        {
            _BaseCharacter.gameObject.transform.position = curPosition;
        }
    }

    public void OnDone_Move()
    {
        OnDone();
    }

    public override void OnDestroy()
    {
    }

    public void OnPlay()
    {
        _Pos.OnPlay();
    }

    public void OnPause()
    {
        _Pos.OnPause();
    }

    public void OnStop()
    {
        _Pos.OnStop();
    }

    public class CharacterMove_Callback : Transformer_Callback
    {
        private GameEvent_Direction_CharacterMove _GameEvent;

        public CharacterMove_Callback(GameEvent_Direction_CharacterMove gameEvent)
        {
            _GameEvent = gameEvent;
        }

        public override void OnCompleteEventDone(TransformerEvent eventValue)
        {
            _GameEvent.OnDone_Move();
        }
    }
}
