// Stand-in of HOTween (Holoville.HOTween): the hidden "HOTween" object, made by Init (or the first
// To) and kept across scenes, whose Update advances every tween by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween : MonoBehaviour
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static HOTween instance;

        public static void Init()
        {
            if (instance != null)
                return;
            // A new instance means a new run of the player: tweens of the old one are dropped.
            tweens.Clear();
            var go = new GameObject("HOTween");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<HOTween>();
        }

        // Tweens the named properties of p_target to the values in p_parms over p_duration seconds.
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            Init();
            var tweener = new Tweener(p_target, p_duration, p_parms);
            tweens.Add(tweener);
            return tweener;
        }

        void Update()
        {
            foreach (Tweener t in tweens.ToArray())
                if (!t.Advance(Time.deltaTime))
                    tweens.Remove(t);
        }
    }
}
