// Stand-in of HOTween's Tweener (Holoville.HOTween): moves Vector3 properties of its target, found
// by name, from their values at the first update to the given ones, then calls OnComplete.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener
    {
        readonly object target;
        readonly float duration;
        readonly TweenDelegate.TweenCallback onComplete;
        readonly List<PropertyInfo> properties = new List<PropertyInfo>();
        readonly List<Vector3> startValues = new List<Vector3>();
        readonly List<Vector3> endValues = new List<Vector3>();
        float elapsed;
        bool started;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            onComplete = parms.onComplete;
            foreach (KeyValuePair<string, object> prop in parms.props)
            {
                PropertyInfo p = target.GetType().GetProperty(prop.Key, BindingFlags.Instance | BindingFlags.Public);
                if (p == null || p.PropertyType != typeof(Vector3) || !(prop.Value is Vector3))
                {
                    // HOTween skips a property it cannot tween.
                    Debug.LogError("HOTween : no Vector3 property \"" + prop.Key + "\" on " + target.GetType().Name);
                    continue;
                }
                properties.Add(p);
                endValues.Add((Vector3)prop.Value);
            }
        }

        // Moves the tween by dt; false once it has completed or its target is destroyed.
        internal bool Advance(float dt)
        {
            if (target is UnityEngine.Object o && o == null)
                return false;
            if (!started)
            {
                started = true;
                foreach (PropertyInfo p in properties)
                    startValues.Add((Vector3)p.GetValue(target, null));
            }
            elapsed = Math.Min(elapsed + dt, duration);
            // Linear is the only ease.
            float t = duration > 0 ? elapsed / duration : 1;
            for (int i = 0; i < properties.Count; i++)
                properties[i].SetValue(target, Vector3.Lerp(startValues[i], endValues[i], t), null);
            if (elapsed < duration)
                return true;
            onComplete?.Invoke();
            return false;
        }
    }
}
