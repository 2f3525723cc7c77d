/*
 * Hides a character after a delay. A scalar timer runs for the direction character's time, and
 * when it finishes, the callback deactivates the character's game object and ends this event
 * through OnDone. Update must be called each frame for the timer to advance.
 */
using UnityEngine;

public class GameEvent_Direction_CharacterHide : GameEvent
{
    BaseCharacter _BaseCharacter;
    DirectionCharacter _DirectionCharacter;

    Transformer_Scalar                              _Timer_Hide = new Transformer_Scalar(0.0f);

    public GameEvent_Direction_CharacterHide(BaseCharacter baseCharacter, DirectionCharacter directionCharacter)
    {
        _eGameEventType = eGameEventType.eGameEvent_Direction_CharacterHide;

        _BaseCharacter = baseCharacter;
        _DirectionCharacter = directionCharacter;


        //Hide 처리 Event
        TransformerEvent_Scalar _Event = null;

        // Only the duration matters here; the target 0 equals the start value, so the timer is
        // just a countdown.
        _Event = new TransformerEvent_Scalar(_DirectionCharacter.GetCharacterDirectionTime(), 0.0f);
        _Timer_Hide.AddEvent(_Event);

        _Timer_Hide.SetCallback(new CharacterHide_Callback(this));

        _Timer_Hide.OnPlay();
    }

    public override void Update()
    {
        _Timer_Hide.Update(Time.deltaTime);
    }

    public void OnDon_Hide()
    {
        // The character may already be gone when the timer ends, so it is checked first.
        if (_BaseCharacter != null && _BaseCharacter.gameObject != null)
        {
            _BaseCharacter.gameObject.SetActive(false);
        }

        OnDone();
    }

    public class CharacterHide_Callback : Transformer_Callback
    {
        private GameEvent_Direction_CharacterHide _GameEvent;

        public CharacterHide_Callback(GameEvent_Direction_CharacterHide gameEvent)
        {
            _GameEvent = gameEvent;
        }

        public override void OnCompleteEventDone(TransformerEvent eventValue)
        {
            _GameEvent.OnDon_Hide();
        }
    }
}
