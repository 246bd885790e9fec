// Stand-in of DOTween's DOTweenComponent (DG.Tweening.Core): the hidden "[DOTween]" object, made on
// first use and kept across scenes, whose Update advances every tween by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal class DOTweenComponent : MonoBehaviour
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent instance;

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                // A new runner means a new run of the player: tweens of the old one are dropped.
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            if (!tweens.Contains(t))
                tweens.Add(t);
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.Advance(Time.deltaTime))
                    tweens.Remove(t);
        }
    }
}
