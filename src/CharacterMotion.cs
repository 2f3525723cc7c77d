using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the character's motions on the model's Animation and tells the manager when each ends.
/// Between motions the default motions play in turn (e.g. two idles), without end notices.
/// </summary>
public sealed class CharacterMotion : MonoBehaviour
{
    private Animation animationComponent;
    private AnimationEventReceiver receiver;
    private CharacterMotionManager manager;
    private List<CharacterAnimationClip> defaultList = new List<CharacterAnimationClip>();
    private int defaultIndex = 0;
    private int playCount = 0;

    private void OnDestroy()
    {
        if (receiver != null)
        {
            receiver.Event -= ReceiveAnimationEvent;
        }
    }

    /// <summary>
    /// False when the model has no Animation; a second call keeps the first manager.
    /// </summary>
    public bool Create(CharacterMotionManager manager)
    {
        if (animationComponent == null)
        {
            // The Animation sits on the model objects under this character.
            for (int i = 0; i < transform.childCount && animationComponent == null; ++i)
            {
                animationComponent = transform.GetChild(i).GetComponentInChildren<Animation>();
            }
            if (animationComponent != null)
            {
                this.manager = manager;
                receiver = gameObject.GetComponentInChildren<AnimationEventReceiver>();
                if (receiver != null)
                {
                    receiver.Event += ReceiveAnimationEvent;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Re-enabling stops coroutines, so pending notices are dropped and the default motion restarts.
    /// </summary>
    public void Reset()
    {
        playCount++;
        defaultIndex = 0;
        PlayDefault();
    }

    public bool SetDefaultAnimation(CharacterAnimationClip clip)
    {
        defaultList.Clear();
        defaultIndex = 0;
        return AddDefaultAnimation(clip) && PlayDefault();
    }

    public bool AddDefaultAnimation(CharacterAnimationClip clip)
    {
        if (FindAnimation(clip) != null)
        {
            defaultList.Add(clip);
            return true;
        }
        return false;
    }

    public bool PlayAnimation(CharacterAnimationClip clip)
    {
        AnimationClip animationClip = FindAnimation(clip);
        if (animationClip != null)
        {
            Play(animationClip);
            StartCoroutine(NotifyAnimationEnd(clip, animationClip, true));
            return true;
        }
        return false;
    }

    public bool StopAnimation()
    {
        if (animationComponent != null)
        {
            playCount++;
            animationComponent.Stop();
            animationComponent.Rewind();
            return true;
        }
        return false;
    }

    public bool IsCurrentAnimation(CharacterAnimationClip clip)
    {
        AnimationClip animationClip = FindAnimation(clip);
        return animationClip != null && animationComponent.clip != null && animationComponent.clip.Equals(animationClip);
    }

    public String[] GetAnimations()
    {
        if (animationComponent != null)
        {
            List<String> animations = new List<String>();
            foreach (AnimationState item in animationComponent)
            {
                animations.Add(item.name);
            }
            return animations.ToArray();
        }
        return null;
    }

    private AnimationClip FindAnimation(CharacterAnimationClip clip)
    {
        return (animationComponent != null && clip != null) ? animationComponent.GetClip(clip.Label) : null;
    }

    private bool PlayDefault()
    {
        if (defaultList.Count > 0)
        {
            CharacterAnimationClip clip = defaultList[defaultIndex % defaultList.Count];
            defaultIndex++;
            AnimationClip animationClip = FindAnimation(clip);
            if (animationClip != null)
            {
                Play(animationClip);
                StartCoroutine(NotifyAnimationEnd(clip, animationClip, false));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A different clip fades in over a playing one; the same clip restarts from its start.
    /// </summary>
    private void Play(AnimationClip clip)
    {
        if (animationComponent.isPlaying && !clip.Equals(animationComponent.clip))
        {
            animationComponent.clip = clip;
            animationComponent.CrossFade(clip.name);
        }
        else
        {
            animationComponent.Stop();
            animationComponent.clip = clip;
            animationComponent.Play(clip.name);
        }
        animationComponent.wrapMode = clip.wrapMode;
    }

    private void ReceiveAnimationEvent(GameObject sender, string message)
    {
        if (manager != null)
        {
            manager.ReceiveMotionEvent(message);
        }
    }

    /// <summary>
    /// A looping clip never ends. When a clip ends and nothing newer has started, the next default
    /// motion plays.
    /// </summary>
    private IEnumerator NotifyAnimationEnd(CharacterAnimationClip clip, AnimationClip animationClip, bool notify)
    {
        int lastCount = ++playCount;
        if (animationClip.wrapMode == WrapMode.Loop || animationClip.wrapMode == WrapMode.PingPong)
        {
            yield break;
        }
        yield return new WaitForSeconds(animationClip.length);
        if (notify && manager != null)
        {
            manager.ReceiveMotionEnd(clip);
        }
        if (lastCount == playCount)
        {
            PlayDefault();
        }
    }
}
