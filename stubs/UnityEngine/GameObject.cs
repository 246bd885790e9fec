// Stand-in of the Unity engine: GameObject with its components, active state, lookups and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        // A prefab or other asset: not in the scene, its scripts do not run.
        internal bool isAsset;
        // A blank stand-in for a missing scene reference or art.
        internal bool isPlaceholder;
        bool active = true;

        /// <summary>
        /// Any string is kept as the tag in this stub, unlike Unity, whose setter throws for a tag
        /// that is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept as the layer here, whereas Unity reports an error when a layer outside 0
        /// to 31 is set.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object carries a RectTransform, as Unity's UI objects do, so UI code finds one
            // on any object; other code sees it as a Transform.
            transform = (Transform)AttachNew(typeof(RectTransform));
            if (!asset)
                EngineHost.Register(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && !isAsset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy)
                EngineHost.ActiveChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
                return transform;
            Component c = AttachNew(type);
            EngineHost.Added(c);
            return c;
        }

        Component AttachNew(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.name = name;
            c.gameObject = this;
            components.Add(c);
            EngineHost.FillReferences(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return (T)(object)BlankComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed) ?? BlankComponent(type);
        }

        // A blank placeholder asked for an engine or plug-in component answers with a blank one
        // (the art it stands for would carry it); game scripts are never made up.
        Component BlankComponent(Type type)
        {
            if (!isPlaceholder || destroyed || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                return null;
            if (type.Assembly != typeof(Component).Assembly && (EngineHost.GameAssembly == null || type.Assembly == EngineHost.GameAssembly))
                return null;
            return AddComponent(type);
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeSelf)
                return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children)
                Collect(child, includeInactive, found);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.activeInHierarchy && go.transform.parent == null)
                {
                    if (go.name == name)
                        return go;
                    Transform found = name.Contains("/") ? FindPath(go.transform, name) : FindDeep(go.transform, name);
                    if (found != null && found.gameObject.activeInHierarchy)
                        return found.gameObject;
                }
            return null;
        }

        static Transform FindPath(Transform root, string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            if (parts[0] != root.name)
                return null;
            return parts.Length == 1 ? root : root.Find(string.Join("/", parts.Skip(1)));
        }

        static Transform FindDeep(Transform t, string name)
        {
            foreach (Transform child in t.children)
            {
                if (child.name == name)
                    return child;
                Transform found = FindDeep(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static bool Deliver(GameObject go, string methodName, object value)
        {
            bool any = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = EngineHost.FindMethod(mb.GetType(), methodName);
                if (m == null)
                    continue;
                any = true;
                EngineHost.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        // Copies a hierarchy with its components' fields; references inside it point at the copies.
        internal static GameObject CloneHierarchy(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    Remap(c, map);
            if (parent != null)
                copy.transform.SetParent(parent, false);
            foreach (Transform t in copy.transform.SelfAndDescendants().ToList())
            {
                t.gameObject.isAsset = false;
                EngineHost.Register(t.gameObject);
            }
            foreach (Transform t in copy.transform.SelfAndDescendants().ToList())
                foreach (Component c in t.gameObject.components.ToList())
                    if (!(c is Transform))
                        EngineHost.Added(c);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, true);
            copy.active = original.active;
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.isPlaceholder = original.isPlaceholder;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.CopyLocal(original.transform);
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var cc = (Component)c.CopyFields();
                cc.ResetState();
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
                    else if (v is Events.UnityEventBase ev)
                        f.SetValue(c, ev.CopyWithoutListeners(c.gameObject));
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                                na.SetValue(m, i);
                        f.SetValue(c, na);
                    }
                    else if (v is System.Collections.IList list && v.GetType().IsGenericType && !f.IsInitOnly)
                    {
                        var nl = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list)
                            nl.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        f.SetValue(c, nl);
                    }
                    // Unity serializes no dictionary: a copy has its own, as its field initializer made it.
                    else if (v is System.Collections.IDictionary && !f.IsInitOnly)
                        f.SetValue(c, Activator.CreateInstance(v.GetType()));
                }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
