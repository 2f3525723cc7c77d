/*
 * Measures game-time seconds since Start. Elapsed time is refreshed only on reads while playing,
 * so after Stop, GetTime and IsExpired keep the value from the last read before stopping.
 */
using UnityEngine;

public sealed class SimpleTimer
{
    public float time { get { return Time.time; } }
    public bool isPlaying { get; private set; }

    public SimpleTimer()
    {
        isPlaying = false;
    }

    public void Start()
    {
        start = time;
        isPlaying = true;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    public float GetTime()
    {
        Update();

        return current;
    }

    /// <summary>
    /// Expires once the elapsed time reaches the limit, e.g. 2.0 s elapsed with a limit of 2.0
    /// returns true.
    /// </summary>
    public bool IsExpired(float time)
    {
        Update();

        if (current >= time)
        {
            return true;
        }

        return false;
    }

    private void Update()
    {
        if (isPlaying == true)
        {
            current = time - start;
        }
    }

    private float start;
    private float current;
}
