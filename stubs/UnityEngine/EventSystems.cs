// Stand-in of the Unity engine: the UI event system. There is no real input: the host presses, drags and
// releases pointers on objects through PointerInput, which sends the handlers the events that Unity's
// input module would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Camera pressEventCamera { get; internal set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem instance;

        // The scene's event system; one is made (and kept across scenes) when none is there.
        public static EventSystem current
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<EventSystem>();
                }
                return instance;
            }
            set { instance = value; }
        }

        // The active graphics under the screen point, topmost first. A canvas without a camera
        // puts screen pixels at world units; a graphic covers its rectangle around its position.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            var hits = new List<GameObject>();
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.activeInHierarchy && go.transform.parent == null)
                    Collect(go.transform, eventData.position, hits);
            hits.Reverse();
            raycastResults.AddRange(hits.Select(g => new RaycastResult { gameObject = g }));
        }

        static void Collect(Transform t, Vector2 point, List<GameObject> hits)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            if (t.gameObject.components.OfType<Graphic>().Any(g => g.IsActive()) && Contains((RectTransform)t, point))
                hits.Add(t.gameObject);
            foreach (Transform child in t.children.ToList())
                Collect(child, point, hits);
        }

        static bool Contains(RectTransform rt, Vector2 point)
        {
            Canvas canvas = PointerInput.CanvasOf(rt.gameObject);
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, point, canvas != null ? canvas.worldCamera : null, out local))
                return false;
            Rect r = rt.rect;
            return local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height;
        }

        // Whether the pointer with that id is pressed on an object.
        public bool IsPointerOverGameObject(int pointerId)
        {
            return PointerInput.IsDown(pointerId);
        }
    }

    // How the host (or a test) touches the screen: presses, moves and releases pointers on objects,
    // and the handlers get what Unity's touch input module sends them:
    //   Down(target, position, id)  IPointerDownHandler on the first handler at or above target;
    //   Move(delta, id)              once the pointer has moved 10 pixels from the press,
    //                                IBeginDragHandler, then IDragHandler on each move;
    //   Up(id)                       IPointerUpHandler, IPointerClickHandler if no drag took it
    //                                away, IEndDragHandler if dragging;
    //   Click(target)                Down and Up at the target's screen point (a tap: buttons click,
    //                                toggles flip);
    //   Drag(target, delta, steps)   Down at the target's screen point, the delta in equal moves,
    //                                then Up, all at once;
    //   ScreenPoint(target)          where the target is on the screen.
    // Between Down and Up the pointer is a touch for Input.touchCount and Input.GetTouch, so the host
    // can hold a drag over several frames. Only active and enabled handlers get events.
    public static class PointerInput
    {
        const float DragThreshold = 10f;

        class Pointer
        {
            public PointerEventData Data;
            public GameObject Target;
            public GameObject Press;
            public GameObject Drag;
            public Vector2 PressPosition;
            public bool Dragging;
            public bool EligibleForClick;
        }

        static readonly SortedDictionary<int, Pointer> pointers = new SortedDictionary<int, Pointer>();

        public static void Down(GameObject target, Vector2 position, int pointerId = 0)
        {
            if (pointers.ContainsKey(pointerId))
                Up(pointerId);
            Canvas canvas = CanvasOf(target);
            var data = new PointerEventData(EventSystem.current)
            {
                pointerId = pointerId,
                position = position,
                delta = Vector2.zero,
                pressEventCamera = canvas != null ? canvas.worldCamera : null
            };
            var p = new Pointer { Data = data, Target = target, PressPosition = position, EligibleForClick = true };
            pointers[pointerId] = p;
            p.Press = ExecuteHierarchy<IPointerDownHandler>(target, data, h => h.OnPointerDown(data)) ?? Handler<IPointerClickHandler>(target);
            p.Drag = Handler<IDragHandler>(target);
        }

        public static void Move(Vector2 delta, int pointerId = 0)
        {
            if (!pointers.TryGetValue(pointerId, out Pointer p))
                return;
            PointerEventData data = p.Data;
            data.delta = delta;
            data.position += delta;
            if (p.Drag == null)
                return;
            if (!p.Dragging && (data.position - p.PressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
            {
                Execute<IBeginDragHandler>(p.Drag, h => h.OnBeginDrag(data));
                p.Dragging = true;
            }
            if (!p.Dragging)
                return;
            if (p.Press != p.Drag)
            {
                Execute<IPointerUpHandler>(p.Press, h => h.OnPointerUp(data));
                p.EligibleForClick = false;
                p.Press = null;
            }
            Execute<IDragHandler>(p.Drag, h => h.OnDrag(data));
        }

        public static void Up(int pointerId = 0)
        {
            if (!pointers.TryGetValue(pointerId, out Pointer p))
                return;
            pointers.Remove(pointerId);
            PointerEventData data = p.Data;
            data.delta = Vector2.zero;
            Execute<IPointerUpHandler>(p.Press, h => h.OnPointerUp(data));
            if (p.Press != null && p.EligibleForClick && p.Press == Handler<IPointerClickHandler>(p.Target))
                Execute<IPointerClickHandler>(p.Press, h => h.OnPointerClick(data));
            if (p.Drag != null && p.Dragging)
                Execute<IEndDragHandler>(p.Drag, h => h.OnEndDrag(data));
        }

        public static void Click(GameObject target)
        {
            Down(target, ScreenPoint(target));
            Up();
        }

        public static void Drag(GameObject target, Vector2 delta, int steps)
        {
            Down(target, ScreenPoint(target));
            steps = Math.Max(1, steps);
            for (int i = 0; i < steps; i++)
                Move(delta / steps);
            Up();
        }

        // A canvas without a camera puts screen pixels at world units; otherwise its camera projects.
        public static Vector2 ScreenPoint(GameObject target)
        {
            Canvas canvas = CanvasOf(target);
            Camera cam = canvas != null ? canvas.worldCamera : null;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(target.transform.position) : (Vector2)target.transform.position;
        }

        internal static bool IsDown(int pointerId)
        {
            return pointers.ContainsKey(pointerId) && pointers[pointerId].Target;
        }

        // The pointers held down, as touches.
        internal static List<Touch> Touches
        {
            get { return pointers.Values.Select(p => new Touch { fingerId = p.Data.pointerId, position = p.Data.position }).ToList(); }
        }

        internal static void Clear()
        {
            pointers.Clear();
        }

        internal static Canvas CanvasOf(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas c = t.gameObject.components.OfType<Canvas>().FirstOrDefault(x => !x.destroyed);
                if (c != null)
                    return c;
            }
            return null;
        }

        // Active and enabled components only, as Unity's ExecuteEvents.
        static List<T> Handlers<T>(GameObject go) where T : class
        {
            if (go == null || !go.activeInHierarchy)
                return new List<T>();
            return go.components.Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled)).OfType<T>().ToList();
        }

        // The first object at or above go with a handler of T.
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0)
                    return t.gameObject;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, PointerEventData data, Action<T> call) where T : class
        {
            GameObject handler = Handler<T>(go);
            Execute(handler, call);
            return handler;
        }

        static void Execute<T>(GameObject go, Action<T> call) where T : class
        {
            foreach (T h in Handlers<T>(go))
            {
                try
                {
                    call(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
