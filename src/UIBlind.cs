/*
 * A full-screen blocker whose object is hidden in Start and shown on demand. FadeOut fades the
 * child widget from clear to opaque and leaves the object active. FadeIn fades from opaque to
 * clear and deactivates the object once the time has passed. Lock shows it at a fixed alpha with
 * no fade, and Unlock and Clear hide it.
 */
using UnityEngine;
using System.Collections;

public sealed class UIBlind : MonoBehaviour
{

    public bool IsFadeOut { get; private set; }

    void Start()
    {
        IsFadeOut = false;
        gameObject.SetActive(false);
    }

    public float FadeIn()
    {
        // Uses a default fade length of 0.1 seconds.
        return ShowBlackPanel(false, 0.1f);
    }

    public float FadeIn(float time)
    {
        return ShowBlackPanel(false, time);
    }

    public float FadeOut()
    {
        return ShowBlackPanel(true, 0.1f);
    }

    public float FadeOut(float time)
    {
        return ShowBlackPanel(true, time);
    }

    public void Lock()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(true);
            // Alpha 0 leaves the screen visible while the active object still blocks input behind
            // it.
            gameObject.GetComponentInChildren<UIWidget>().alpha = 0.0f;
        }
    }
	
	public void Lock(float alpha)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(true);
            gameObject.GetComponentInChildren<UIWidget>().alpha = alpha;
        }
    }

    public void Unlock()
    {
        Clear();
    }

    public void Clear()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }

    private float ShowBlackPanel(bool show, float playTime)
    {
        if (gameObject != null)
        {
            IsFadeOut = show;
            
            gameObject.SetActive(true);
            // Sets the starting alpha opposite to the target so each fade plays its full range.
            gameObject.GetComponentInChildren<UIWidget>().alpha = (show) ? 0 : 1;
            iTween.FadeTo(gameObject, (show) ? 1 : 0, playTime);

            StartCoroutine(ActiveBlackPanel(show, playTime));
        }
        
        // Returns the fade length so callers can wait for the same time.
        return playTime;
    }

    private IEnumerator ActiveBlackPanel(bool active, float time)
    {
        yield return new WaitForSeconds(time);
        // After the fade, the active state matches the end state: on after FadeOut and off after
        // FadeIn.
        gameObject.SetActive(active);
    }
}
