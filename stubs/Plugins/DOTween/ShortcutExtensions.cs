// Stand-in of DOTween's ShortcutExtensions (DG.Tweening): the Transform shortcuts the game calls.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Scales uniformly to endValue.
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v,
                (start, relative) => relative ? start + Vector3.one * endValue : Vector3.one * endValue, duration, false);
        }

        // Moves the world position's y to endValue (by endValue when relative).
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.position,
                v => target.position = new Vector3(target.position.x, v.y, target.position.z),
                (start, relative) => new Vector3(start.x, relative ? start.y + endValue : endValue, start.z), duration, snapping);
        }
    }
}
