using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    const float updateInterval = 1.0f;
    float accum = 0f; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeLeft; // Left time for current interval
    int currFrame;
	
	void Start()
	{
        timeLeft = updateInterval;
	}
	
	void Update()
	{
        timeLeft -= Time.deltaTime;
        // Averages the per-frame rates scaled by timeScale. Frames of 0.02s and 0.01s give
        // (50+100)/2 = 75.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // The shown value refreshes about once per second.
        if( timeLeft <= 0.0 )
        {
            currFrame = (int)(accum / (float)frames);
            timeLeft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
	}
	
	void OnGUI()
	{
        GUI.Label( new Rect( 400, 0, 100, 20 ), currFrame.ToString() );
	}
}
