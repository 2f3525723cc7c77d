/*
 * Adds animation events at startup and re-raises them to listeners. On Start, each index of the
 * three public lists gives a clip name, a frame number and a message. For each index, an event is
 * added to that clip on this object's Animation component that calls SendAnimationEvent with the
 * message. SendAnimationEvent passes the message on through Event, with this GameObject as sender.
 * The static clipList records clip instance IDs, so a clip that some receiver has already set up
 * is skipped until Clear runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CharacterAnimation에 연결되어 있어야분별. 같은 AnimationClip을 다른 GameObject에서 쓸때 문제발생.
/// </summary>
public sealed class AnimationEventReceiver : MonoBehaviour
{
    /// <summary>
    /// Empties the shared registry, so the next Start of any receiver adds events again to the
    /// clips it names.
    /// </summary>
    public static void Clear()
    {
        clipList.Clear();
    }

    public delegate void _AnimationEventReceive(GameObject sender, string message);
    public event _AnimationEventReceive Event;

    public void SendAnimationEvent(string message)
    {
        if (Event != null)
        {
            Event(this.gameObject, message);
        }
    }

    void Start()
    {
        Animation Animation = GetComponent<Animation>();

        if (Animation != null)
        {
            int Count = eventAnimName.Count;

            for (int i = 0; i < Count; ++i)
            {
                AnimationClip Clip = Animation.GetClip(eventAnimName[i]);

                if (Clip == null)
                {
                    continue;
                }

                if (eventKeyFrame.Count <= i)
                {
                    continue;
                }

                if (eventMessage.Count <= i)
                {
                    continue;
                }

                // Adding events changes the clip itself, so a clip already registered by any
                // receiver is left alone.
                if (clipList.Contains(Clip.GetInstanceID()) == true)
                {
                    continue;
                }

                AnimationEvent Event = new AnimationEvent();

                Event.functionName = "SendAnimationEvent";
                // Event time is in seconds, so the frame number is divided by the clip's frame
                // rate, e.g. frame 15 at 30 fps gives 0.5 s.
                Event.time = (eventKeyFrame[i] / Clip.frameRate);
                Event.stringParameter = eventMessage[i];
                Clip.AddEvent(Event);
            }

            // IDs are recorded only after the first loop finishes, so one list can add several
            // events to the same clip without its later entries being skipped.
            for (int i = 0; i < Count; ++i)
            {
                AnimationClip Clip = Animation.GetClip(eventAnimName[i]);

                if ((Clip != null) && (clipList.Contains(Clip.GetInstanceID()) == false))
                {
                    clipList.Add(Clip.GetInstanceID());
                }
            }
        }
    }

    /// <summary>
    /// The three lists are matched by index, and an index missing from either of the other lists
    /// adds no event.
    /// </summary>
    public List<string> eventAnimName = new List<string>();
    public List<int> eventKeyFrame = new List<int>();
    public List<string> eventMessage = new List<string>();

    public static List<int> clipList = new List<int>();
};
