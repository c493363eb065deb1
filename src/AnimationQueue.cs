/*
 * Plays a configured list of named animations on each GameObject target that the trigger fires at,
 * resuming from where the previous activation stopped. AnimationHolder stores one entry's name,
 * wrap, queue and play mode. Start decides once whether any entry loops or clamps forever.
 * PlayThroughAnimations uses that to choose where each run ends, while animationCounter carries
 * the position from one activation to the next.
 */
using UnityEngine;

[System.Serializable]
public class AnimationHolder
{
    public string animationName;
    public WrapMode animationWrapMode;
    public QueueMode animationQueueMode;
    public PlayMode animationPlayMode;

    public string Name
    {
        set { animationName = value; }
        get { return animationName; }
    }

    public WrapMode WrapMode
    {
        set { animationWrapMode = value; }
        get { return animationWrapMode; }
    }

    public QueueMode QueueMode
    {
        set { animationQueueMode = value; }
        get { return animationQueueMode; }
    }

    public PlayMode PlayMode
    {
        set { animationPlayMode = value; }
        get { return animationPlayMode; }
    }
}

[AddComponentMenu("ESE Animation/Animation Queuer")]
public class AnimationQueue : Trigger
{
    public AnimationHolder[] animations = new AnimationHolder[1];
    /// <summary>
    /// Index of the next entry to play; AddToCounter wraps it to zero after the last entry, so the
    /// position survives between activations.
    /// </summary>
    int animationCounter;
    bool loopAnimations;

    public void Start()
    {
        // Fixed once at start, so changing the entries' wrap modes later does not change how runs
        // end.
        loopAnimations = HasLoopOrClampAnimation();
        base.Start();
    }

    bool HasLoopOrClampAnimation()
    {
        foreach (AnimationHolder animation in animations)
        {
            switch (animation.WrapMode)
            {
                case WrapMode.Loop:
                case WrapMode.ClampForever:
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Targets that are not GameObjects are ignored.
    /// </summary>
    protected override void ActivateTrigger(UnityEngine.Object target)
    {
        GameObject go = target as GameObject;

        if (go)
        {
            PlayThroughAnimations(go);
        }
    }

    public void PlayThroughAnimations(GameObject target)
    {
        WrapMode wrap;

        // With a looping entry present, a run stops right after playing an entry whose wrap is
        // Loop or ClampForever; otherwise it plays until the counter wraps to zero. Example with
        // three entries where only entry 1 loops: the first run plays 0 and 1 and leaves the
        // counter at 2; the next run plays 2, 0, 1.
        do
        {
            AnimationHolder animation = animations[animationCounter];
            wrap = animation.WrapMode;
            AnimationState animationState = target.animation[animation.Name];
            // The entry's wrap mode is written onto the animation state before playing, so it
            // overrides the clip's own setting.
            animationState.wrapMode = animation.WrapMode;

            // PlayNow entries start immediately through Play; every other queue mode goes through
            // PlayQueued.
            if(animation.QueueMode == QueueMode.PlayNow)
            {
                target.animation.Play(animation.Name, animation.PlayMode);
            }
            else
            {
                target.animation.PlayQueued(animation.Name, animation.QueueMode, animation.PlayMode);
            }
            

            AddToCounter();
        }
        while ((loopAnimations && wrap != WrapMode.Loop && wrap != WrapMode.ClampForever) || (!loopAnimations && animationCounter != 0));
    }

    void AddToCounter()
    {
        animationCounter++;
        if (animationCounter == animations.Length)
        {
            animationCounter = 0;
        }
    }
}
