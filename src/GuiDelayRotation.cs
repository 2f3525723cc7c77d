/*
 * Spins the sprite named "2.DelayImage ( Sprite )" as a busy indicator. It uses unscaled real
 * time, so a paused time scale does not stop it. The first non-null caller of Play owns the
 * spinner and shows the first child, and only that caller's Stop halts and hides it.
 */
using UnityEngine;

public class GuiDelayRotation : IgnoreTimeScale {
   
    public float timeIntalval                       = 0.01f;
    public float angleIntalval                      = 6.0f;

    UISprite sprite;
	object callScript								= null;
	
    float deltaTime                                 = 0.0f;
    float angle                                     = 0.0f;

    bool updateSwitch = false;

	public void Play(object script)
    {
        if (callScript == null && script != null)
        {
            callScript  = script;
            updateSwitch = true;

            gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        { 
        }
    }
	public void Stop(object script)
    {
		if (callScript == script)
        {
            callScript = null;
            updateSwitch = false;
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
	}

    void Awake()
    {
        sprite = AssetObject.FindComponent<UISprite>(this.gameObject, "2.DelayImage ( Sprite )");
    }

    void Update()
    {
        if (updateSwitch == true)
        {
            deltaTime += UpdateRealTimeDelta();
            // At most one 6-degree step happens per frame, because the accumulator is reset to
            // zero. At 60 frames per second, one full turn of 60 steps takes one second.
            if (deltaTime >= timeIntalval)
            {
                deltaTime = 0.0f;
                angle += angleIntalval;
                if (angle >= 360.0f)
                    angle = 0;
                sprite.transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle);
            }
        }
    }
}
