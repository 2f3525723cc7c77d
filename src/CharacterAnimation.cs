/*
 * Wraps the Animation component found under this object and serves a CharacterAnimationManager
 * that must be attached through Register. Clips are played by label: a clip that is current or
 * already playing is restarted, another clip cross-fades over a running one, and otherwise it
 * simply plays. Every successful play starts a coroutine that waits the clip's length and then
 * reports the end to the manager. The shared playCount stamp lets only the latest play mark the
 * component empty and restore its wrap mode. Messages from an AnimationEventReceiver under the
 * same object are forwarded to the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class CharacterAnimation : MonoBehaviour
{
    private void Awake()
    {
    }

    /// <summary>
    /// Unsubscribes so the receiver no longer calls into this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        if (receiver != null)
        {
            receiver.Event -= ReceiveAnimationEvent;
        }
    }

    /// <summary>
    /// Only the first call that finds an Animation succeeds and stores the manager. Later calls
    /// return false and keep the first manager.
    /// </summary>
    public bool Register(CharacterAnimationManager manager)
    {
        if (animationComponent == null)
        {
            animationComponent = gameObject.GetComponentInChildren<Animation>();

            if (animationComponent != null)
            {
                this.manager = manager;

                RegisterAnimationEventReceiveFunction();

                return true;
            }
        }

        return false;
    }

    private void RegisterAnimationEventReceiveFunction()
    {
        if (receiver == null)
        {
            receiver = gameObject.GetComponentInChildren<AnimationEventReceiver>();

            if (receiver != null)
            {
                receiver.Event += ReceiveAnimationEvent;
            }
        }
    }

    /// <summary>
    /// True before any play, and again once the latest play's wait has run out with no newer play
    /// started.
    /// </summary>
    public bool IsEmpty()
    {
        return isEmpty;
    }

    public bool IsPlaying()
    {
        if (animationComponent != null)
        {
            return animationComponent.isPlaying;
        }

        return false;
    }

    /// <summary>
    /// ClampForever counts as looping here along with Loop and PingPong, because such a clip holds
    /// its last frame instead of ending.
    /// </summary>
    public bool IsLooping()
    {
        if (animationComponent != null && animationComponent.clip != null)
        {
            return IsLooping(animationComponent.clip);
        }

        return false;
    }

    /// <summary>
    /// Same test as IsLooping but on the component's own wrap mode, which PlayClip and
    /// CrossFadeClip overwrite.
    /// </summary>
    public bool IsLoopingMode()
    {
        return IsLoopingModeEx();
    }

    public bool IsCurrentAnimation(CharacterAnimationClip characterAnimationClip)
    {
        if (animationComponent != null)
        {
            AnimationClip clip = animationComponent.GetClip(characterAnimationClip.Label);

            if (clip != null)
            {
                return IsCurrent(clip);
            }
        }

        return false;
    }

    /// <summary>
    /// The clip is looked up by the label as its name. Each successful call starts its own
    /// end-notification coroutine, even when an earlier one is still waiting.
    /// </summary>
    public bool PlayAnimation(CharacterAnimationClip characterAnimationClip)
    {
        if (animationComponent != null)
        {
            AnimationClip clip = animationComponent.GetClip(characterAnimationClip.Label);

            if (clip != null)
            {
                PlayAnimation(clip);
                StartCoroutine(NotifyAnimationEnd(characterAnimationClip, clip));

                return true;
            }
        }

        return false;
    }    

    public bool StopAnimation()
    {
        if (animationComponent != null)
        {
            animationComponent.Stop();
            // Rewinding after Stop returns the states to time zero, so the restart in
            // PlayAnimation begins from the first frame.
            animationComponent.Rewind();

            return true;
        }

        return false;
    }

    public AnimationClip FindAnimation(string name)
    {
        if (animationComponent != null)
        {
            return animationComponent.GetClip(name);
        }

        return null;
    }

    /// <summary>
    /// Enumerating the Animation yields one AnimationState per clip. Without a component this
    /// returns null rather than an empty array.
    /// </summary>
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

    private bool IsCurrent(AnimationClip clip)
    {        
        if (animationComponent != null && animationComponent.clip != null)
        {
            // The component's default clip is set on every play, so "current" means most recently
            // started, not necessarily still playing.
            return (animationComponent.clip.Equals(clip));
        }

        return false;
    }

    private bool IsPlaying(AnimationClip clip)
    {
        if (animationComponent != null)
        {
            return animationComponent.IsPlaying(clip.name);
        }

        return false;
    }

    private bool IsLooping(AnimationClip clip)
    {
        if (clip != null)
        {
            if (clip.wrapMode == WrapMode.Loop)
            {
                return true;
            }
            else if (clip.wrapMode == WrapMode.PingPong)
            {
                return true;
            }
            else if (clip.wrapMode == WrapMode.ClampForever)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsLoopingModeEx()
    {
        if (animationComponent != null)
        {
            if (animationComponent.wrapMode == WrapMode.Loop)
            {
                return true;
            }
            else if (animationComponent.wrapMode == WrapMode.PingPong)
            {
                return true;
            }
            else if (animationComponent.wrapMode == WrapMode.ClampForever)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Example: calling this for the running "Walk" restarts it via stop and rewind. Calling it for
    /// "Run" while "Walk" plays cross-fades. Calling it while nothing plays starts "Run" directly.
    /// </summary>
    private void PlayAnimation(AnimationClip clip)
    {
        if (IsCurrent(clip) == true)
        {
            if (StopAnimation() == true)
            {
                PlayClip(clip);
            }
        }
        else
        {
            if (IsPlaying(clip) == true)
            {
                if (StopAnimation() == true)
                {
                    PlayClip(clip);
                }
            }
            else
            {
                if (animationComponent.isPlaying == true)
                {
                    CrossFadeClip(clip);
                }
                else
                {
                    PlayClip(clip);
                }
            }
        }
    }

    private void PlayClip(AnimationClip clip)
    {
        // The component takes the clip's wrap mode before playing, which IsLoopingMode then
        // reports.
        animationComponent.wrapMode = clip.wrapMode;
        animationComponent.clip = clip;
        animationComponent.Play(clip.name);
    }

    private void CrossFadeClip(AnimationClip clip)
    {
        // When the outgoing clip does not loop, the component's wrap mode is forced to Loop.
        // NotifyAnimationEnd restores the clip's own mode for the latest play.
        if (IsLooping(animationComponent.clip) == false)
        {
            animationComponent.wrapMode = WrapMode.Loop;
        }

        animationComponent.clip = clip;
        animationComponent.CrossFade(clip.name);
    }

    private void ReceiveAnimationEvent(GameObject sender, string message)
    {
        if (manager != null)
        {
            manager.ReceiveAnimationEvent(message);
        }
    }

    private IEnumerator NotifyAnimationEnd(CharacterAnimationClip characterAnimationClip, AnimationClip clip)
    {
        // Example: play A (stamp 1), then B 0.2 s later (stamp 2). When A's wait ends, 1 differs
        // from 2, so the flags are left to B, but the manager still hears that A ended.
        int lastCount = ++playCount;

        isEmpty = false;
        // The wait is one clip length in scaled time whatever the wrap mode, so a looping clip is
        // reported as ended after its first cycle.
        yield return new WaitForSeconds(clip.length);

        if (lastCount == playCount)
        {
            animationComponent.wrapMode = clip.wrapMode;
            isEmpty = true;
        }

        if (manager != null)
        {
            manager.ReceiveAnimationEnd(characterAnimationClip);
        }
    }

    /// <summary>
    /// Incremented once per play, so each coroutine can tell whether a newer play started during
    /// its wait.
    /// </summary>
    int playCount = 0;

    private Animation animationComponent;
    private AnimationEventReceiver receiver;

    CharacterAnimationManager manager;

    private bool isEmpty = true;    
}
