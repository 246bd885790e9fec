// Stand-in of the Unity engine: Input. There is no real input: the touches are the pointers that
// EventSystems.PointerInput holds down.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        public static int touchCount
        {
            get { return PointerInput.Touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            var touches = PointerInput.Touches;
            if (index < 0 || index >= touches.Count)
                throw new ArgumentException("Index out of bounds.");
            return touches[index];
        }
    }
}
