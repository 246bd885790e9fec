// Stand-in of DOTween's Tween and Tweener (DG.Tweening): a tween moves a value from its start to its
// end over its duration on the frame clock; DOTweenComponent advances it each frame.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float position;
        internal bool isRelative;
        internal bool isBackwards;
        internal bool isPlaying = true;
        internal bool autoKill = true;
        internal bool startedUp;
        internal bool killed;

        internal abstract void Startup();
        internal abstract void Apply(float t);

        // Moves the tween by dt; false once it is to be dropped (killed, or finished with autoKill).
        internal bool Advance(float dt)
        {
            if (killed || (!ReferenceEquals(target, null) && target == null))
                return false;
            if (!isPlaying)
                return true;
            if (!startedUp)
                Startup();
            position = Mathf.Clamp(position + (isBackwards ? -dt : dt), 0, duration);
            Apply(duration > 0 ? position / duration : (isBackwards ? 0 : 1));
            if (isBackwards ? position <= 0 : position >= duration)
            {
                isPlaying = false;
                if (autoKill)
                {
                    killed = true;
                    return false;
                }
            }
            return true;
        }

        // Plays from the start again (DOTween's Restart).
        internal void Rewind()
        {
            if (killed)
                return;
            if (!startedUp)
                Startup();
            position = 0;
            isBackwards = false;
            isPlaying = true;
            Apply(0);
            DOTweenComponent.Add(this);
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        // The end value from the start value and whether the tween is relative.
        readonly Func<Vector3, bool, Vector3> endFrom;
        readonly bool snapping;
        Vector3 startValue;
        Vector3 endValue;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, bool, Vector3> endFrom, float duration, bool snapping)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endFrom = endFrom;
            this.duration = duration;
            this.snapping = snapping;
            DOTweenComponent.Add(this);
        }

        internal override void Startup()
        {
            startedUp = true;
            startValue = getter();
            endValue = endFrom(startValue, isRelative);
        }

        internal override void Apply(float t)
        {
            Vector3 v = Vector3.Lerp(startValue, endValue, t);
            if (snapping)
                v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            setter(v);
        }
    }
}
