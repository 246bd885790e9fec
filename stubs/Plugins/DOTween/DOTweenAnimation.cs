// Stand-in of DOTween Pro's DOTweenAnimation (DG.Tweening): an animation set up in the inspector and
// played forward or backward. Only the local-move kind is stood in: it moves the object's
// localPosition by endValueV3 over duration.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public Vector3 endValueV3;

        Tweener tween;

        public void DOPlayForward()
        {
            Tween().isBackwards = false;
            Play();
        }

        public void DOPlayBackwards()
        {
            Tween().isBackwards = true;
            Play();
        }

        // Made on first play, paused at its start, and kept after it ends so it can play both ways.
        Tweener Tween()
        {
            if (tween == null)
            {
                Transform t = transform;
                tween = new Tweener(t, () => t.localPosition, v => t.localPosition = v,
                    (start, relative) => start + endValueV3, duration, false);
                tween.autoKill = false;
                tween.isPlaying = false;
            }
            return tween;
        }

        void Play()
        {
            tween.isPlaying = true;
            DG.Tweening.Core.DOTweenComponent.Add(tween);
        }
    }
}
