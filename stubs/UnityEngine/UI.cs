// Stand-in of the Unity engine: uGUI widgets that keep their state, RectTransform, Canvas and UnityEvent.
// Nothing is drawn; the host reads texts and presses buttons through them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    // Anchors and pivot stay at the parent's centre, so the anchored position is the local one.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }

        internal override void CopyLocal(Transform other)
        {
            base.CopyLocal(other);
            if (other is RectTransform r)
                sizeDelta = r.sizeDelta;
        }
    }

    public static class RectTransformUtility
    {
        // Without a camera (an overlay canvas) screen pixels are world units; with one, the screen
        // point's ray meets the rectangle's plane.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                if (!new Plane(rect.rotation * -Vector3.forward, rect.position).Raycast(ray, out float enter))
                    return false;
                world = ray.GetPoint(enter);
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Listeners set in the editor (here: by a scene or prefab list): a method name, with its fixed
        // argument or null, called on the nearest script from the event's object up.
        internal readonly List<KeyValuePair<string, object>> persistent = new List<KeyValuePair<string, object>>();
        internal GameObject owner;

        // Instantiate copies an event without the listeners added at run time; the editor's stay,
        // now on the copy's object.
        internal UnityEventBase CopyWithoutListeners(GameObject newOwner)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent.AddRange(persistent);
            copy.owner = newOwner;
            return copy;
        }

        protected void InvokePersistent(object value)
        {
            foreach (var call in persistent.ToList())
                EngineHost.CallUp(owner, call.Key, call.Value ?? value);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction a in listeners.ToList())
                a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> a in listeners.ToList())
                a(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        static Material defaultMaterial;
        Material assignedMaterial;

        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        // None assigned (or null) reads as the shared default UI material.
        public virtual Material material
        {
            get { return assignedMaterial ?? (defaultMaterial ?? (defaultMaterial = new Material { name = "Default UI Material" })); }
            set { assignedMaterial = value; }
        }

        public virtual void SetNativeSize()
        {
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        Sprite assignedOverride;
        float fill = 1f;

        public Sprite sprite { get; set; }

        // Reads the sprite shown: the override if one is set, else the sprite.
        public Sprite overrideSprite
        {
            get { return assignedOverride ?? sprite; }
            set { assignedOverride = value; }
        }

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        // The rectangle takes the shown sprite's size.
        public override void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            if (shown != null)
                rectTransform.sizeDelta = shown.size;
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        Image targetImage;

        public bool interactable { get; set; } = true;

        // The target graphic: the Image on the same object unless one was assigned.
        public Image image
        {
            get { return targetImage ?? (targetImage = GetComponent<Image>() ?? gameObject.AddComponent<Image>()); }
            set { targetImage = value; }
        }

        public virtual bool IsInteractable()
        {
            return interactable;
        }

        // A press only changes the look of the widget.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on;
        ToggleGroup toggleGroup;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // Joining a group while on turns the group's other toggles off.
        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                toggleGroup = value;
                if (on && value != null && IsActive())
                    value.NotifyToggleOn(this);
            }
        }

        // In an active group the last toggle on stays on.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                if (toggleGroup != null && IsActive())
                {
                    if (on || !toggleGroup.AnyTogglesOn())
                    {
                        on = true;
                        toggleGroup.NotifyToggleOn(this);
                    }
                }
                onValueChanged.Invoke(on);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        // The active toggles that name this group.
        IEnumerable<Toggle> Toggles
        {
            get { return FindObjectsOfType<Toggle>().Where(t => t.group == this && t.IsActive()); }
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in Toggles.ToList())
                if (other != toggle)
                    other.isOn = false;
        }

        internal bool AnyTogglesOn()
        {
            return Toggles.Any(t => t.isOn);
        }
    }

    public class Slider : Selectable
    {
        float current;

        // Between the default limits 0 and 1.
        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp01(value); }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        int current;
        Text caption;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        // The caption label: the child "Label", as Unity's default dropdown has.
        public Text captionText
        {
            get
            {
                if (caption == null)
                {
                    Transform label = transform.Find("Label") ?? EngineHost.BlankChild(transform, "Label");
                    caption = label.GetComponent<Text>() ?? label.gameObject.AddComponent<Text>();
                }
                return caption;
            }
            set { caption = value; }
        }

        // Choosing an option shows its text in the caption and tells the listeners.
        public int value
        {
            get { return current; }
            set
            {
                if (value == current || options.Count == 0)
                    return;
                current = Mathf.Clamp(value, 0, options.Count - 1);
                captionText.text = options[current].text ?? "";
                onValueChanged.Invoke(current);
            }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        string value = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        // The label that shows the typed text.
        public Text textComponent { get; set; }

        public string text
        {
            get { return value; }
            set
            {
                if (this.value == (value ?? ""))
                    return;
                this.value = value ?? "";
                if (textComponent != null)
                    textComponent.text = this.value;
                onValueChanged.Invoke(this.value);
            }
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    // The vertices of a graphic's mesh, as an effect sees them.
    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();

        public int currentVertCount { get { return vertices.Count; } }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            vertices[i] = vertex;
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
