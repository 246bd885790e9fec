// Stand-in of the Unity engine: the player loop that the host drives a frame at a time. It calls the
// scripts' messages, runs coroutines, Invoke, destruction and scene loads, and fills scene references
// that no scene exists to fill with blank placeholders (shared/DESIGN.md, "Scene references").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Scene name -> the game classes that start in it (Unity's build settings and scenes).
        public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>();
        public static Assembly GameAssembly;
        // Called once per fixed step after FixedUpdate: the physics stand-in's trigger pass.
        public static Action PhysicsStep = Physics.Step;
        public static event Action<string> SceneLoaded;
        // The thread that plays the frames.
        internal static System.Threading.Thread MainThread;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeItem> invokes = new List<InvokeItem>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static HashSet<FieldInfo> storedFields;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static float fixedAccumulator;
        static int placeholderDepth;
        // Components whose references wait until a scene or prefab list is built.
        static List<Component> deferred;

        class InvokeItem
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
        }

        // Forgets every object and pending work (a new run of the player).
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            pendingOperation = null;
            fixedAccumulator = 0;
            SceneManager.active = "";
            EventSystems.PointerInput.Clear();
            Time.Reset();
        }

        public static void Frame(float deltaTime)
        {
            MainThread = System.Threading.Thread.CurrentThread;
            Time.BeginFrame(deltaTime);
            LoadPendingScene();
            StartPending();
            fixedAccumulator += Time.deltaTime;
            for (int steps = 0; fixedAccumulator >= Time.fixedDeltaTime && steps < 10; steps++)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                PhysicsStep?.Invoke();
            }
            Broadcast("Update");
            ResumeCoroutines(ReadyAfterUpdate);
            RunInvokes();
            UnityEngine.AI.NavMeshAgent.Step();
            Animator.Step();
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            ResumeCoroutines(co => co.Waiting is WaitForEndOfFrame);
            RunDestroys();
        }

        // Runs frames of the given length until the given time has passed.
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime)
                Frame(deltaTime);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(o => !o.destroyed).ToList();
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue(type, out var table))
                methods[type] = table = new Dictionary<string, MethodInfo>();
            if (table.TryGetValue(name, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsAbstract).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null)
                    break;
            }
            table[name] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args ?? (m.GetParameters().Length == 0 ? null : new object[m.GetParameters().Length]));
                if (result is IEnumerator routine)
                    mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m != null)
                Call(mb, m, null);
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy)
                        Send(mb, message);
            }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy)
                Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled)
                return;
            mb.onEnableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in ActiveTree(go).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive)
                        Wake(mb);
                    else
                    {
                        Disable(mb);
                        StopCoroutines(mb, co => true);
                    }
                }
        }

        static IEnumerable<GameObject> ActiveTree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    foreach (GameObject g in ActiveTree(child.gameObject))
                        yield return g;
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled)
                Wake(mb);
            else
                Disable(mb);
        }

        static void StartPending()
        {
            foreach (GameObject go in objects.ToList())
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour mb && !mb.started && mb.awoken && mb.enabled && !mb.destroyed && go.activeInHierarchy)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.Owner == (object)owner && which(c)).ToList())
            {
                co.Done = true;
                coroutines.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    co.Stack.Clear();
                }
                if (!moved)
                {
                    if (co.Stack.Count > 0)
                        co.Stack.Pop();
                    if (co.Stack.Count == 0)
                    {
                        co.Done = true;
                        coroutines.Remove(co);
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.Stack.Push(nested);
                    continue;
                }
                co.Waiting = current;
                co.YieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait)
                    co.ResumeAt = Time.time + wait.Seconds;
                return;
            }
        }

        static bool ReadyAfterUpdate(Coroutine co)
        {
            switch (co.Waiting)
            {
                case WaitForSeconds wait:
                    return Time.time >= co.ResumeAt;
                case Coroutine other:
                    return other.Done;
                case AsyncOperation op:
                    return op.isDone;
                case WaitForEndOfFrame _:
                    return false;
                default:
                    return co.YieldFrame < Time.frameCount;
            }
        }

        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.Done || !coroutines.Contains(co))
                    continue;
                if (co.Owner.destroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    co.Done = true;
                    continue;
                }
                if (ready(co))
                    Step(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new InvokeItem { Owner = owner, Method = method, At = Time.time + delay });
        }

        static void RunInvokes()
        {
            foreach (InvokeItem item in invokes.ToList())
            {
                if (item.Owner.destroyed)
                {
                    invokes.Remove(item);
                    continue;
                }
                if (Time.time < item.At || !invokes.Contains(item))
                    continue;
                invokes.Remove(item);
                Send(item.Owner, item.Method);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float at)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
        }

        static void RunDestroys()
        {
            foreach (var item in destroyQueue.ToList())
                if (Time.time >= item.Value)
                {
                    destroyQueue.Remove(item);
                    if (item.Key)
                        DestroyNow(item.Key);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    foreach (GameObject g in ActiveTree(go).ToList())
                        foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                            Disable(mb);
                foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                {
                    foreach (Component c in t.gameObject.components.ToList())
                    {
                        if (c is MonoBehaviour mb && mb.awoken)
                            Send(mb, "OnDestroy");
                        c.destroyed = true;
                    }
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.Detach();
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                    return;
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken)
                        Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // ---- scenes ----

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            if (!Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
            pendingOperation = operation;
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null)
                return;
            AsyncOperation op = pendingOperation;
            if (op != null)
            {
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress < 0.9f || !op.allowSceneActivation)
                    return;
            }
            string name = pendingScene;
            pendingScene = null;
            pendingOperation = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList())
                DestroyNow(go);
            SceneManager.active = name;
            Build(null, Scenes[name], "scene " + name);
            if (op != null)
            {
                op.progress = 1f;
                op.isDone = true;
            }
            SceneLoaded?.Invoke(name);
        }

        // Builds a scene (root null) or a prefab from its list, as Unity's scene files and prefabs
        // would hold it. Each line is one of:
        //   "path Class"          the script Class on the object at path
        //   "path.field = other"  a reference: that field (or property) of the components at path holds
        //                         the object at other; "a, b" fills an array or list; true, false, a number
        //                         or "text" is a plain value, an enum by its name, "(x, y, z)" a Vector3
        //   "path -> Method"      the button (or toggle) at path calls Method on the nearest script above
        //                         it; "Method(2)" passes a fixed argument; "other.SetActive(true)" shows
        //                         the object at other
        //   "!path"               the object at path starts inactive
        // A scene's paths begin with a root object's name, and a bare "Class" is a root named after it;
        // a prefab's paths are below its root ("/" is the root), and a bare "Class" is on the root.
        // Parts that the list names and nothing made are blank. Scripts wake once the list is built.
        internal static void Build(GameObject prefab, IEnumerable<string> lines, string where)
        {
            var roots = new List<GameObject>();
            Func<string, Transform> resolve = path =>
            {
                path = path.Trim('/');
                string[] parts = path.Length == 0 ? new string[0] : path.Split('/');
                Transform t = prefab?.transform;
                if (t == null)
                {
                    GameObject root = roots.FirstOrDefault(r => r.name == parts[0]);
                    if (root == null)
                    {
                        roots.Add(root = new GameObject(parts[0]));
                        root.SetActive(false);
                    }
                    t = root.transform;
                    parts = parts.Skip(1).ToArray();
                }
                foreach (string part in parts)
                    t = t.children.FirstOrDefault(c => c.name == part) ?? BlankChild(t, part);
                return t;
            };
            var links = new List<string>();
            var handlers = new List<string>();
            var inactive = new List<string>();
            List<Component> outer = deferred;
            deferred = new List<Component>();
            try
            {
                foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                {
                    if (line.StartsWith("!"))
                        inactive.Add(line.Substring(1));
                    else if (line.Contains(" = "))
                        links.Add(line);
                    else if (line.Contains(" -> "))
                        handlers.Add(line);
                    else
                    {
                        int space = line.LastIndexOf(' ');
                        string className = line.Substring(space + 1);
                        Type type = FindType(className);
                        GameObject go = resolve(space > 0 ? line.Substring(0, space) : prefab == null ? className : "").gameObject;
                        if (type == null)
                            Debug.LogError("The " + where + " names a missing script " + className);
                        else if (go.GetComponent(type) == null)
                            go.AddComponent(type);
                    }
                }
                foreach (string line in links)
                {
                    string left = line.Substring(0, line.IndexOf(" = "));
                    string right = line.Substring(line.IndexOf(" = ") + 3);
                    int dot = left.LastIndexOf('.');
                    GameObject owner = resolve(left.Substring(0, dot)).gameObject;
                    string memberName = left.Substring(dot + 1);
                    Component script = owner.components.FirstOrDefault(c => FindMember(c.GetType(), memberName) != null);
                    if (script == null)
                    {
                        Debug.LogError("The " + where + " links a missing field " + left);
                        continue;
                    }
                    MemberInfo member = FindMember(script.GetType(), memberName);
                    Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                    Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
                    Func<string, Type, object> value = (text, t) =>
                    {
                        if (t == typeof(Vector3))
                        {
                            float[] xyz = text.Trim('(', ')').Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                            return new Vector3(xyz[0], xyz[1], xyz[2]);
                        }
                        if (t.IsEnum)
                            return Enum.Parse(t, text);
                        if (!typeof(Object).IsAssignableFrom(t))
                            return text.StartsWith("\"") ? text.Trim('"') : Convert.ChangeType(text, t, System.Globalization.CultureInfo.InvariantCulture);
                        GameObject go = resolve(text).gameObject;
                        object target = t == typeof(GameObject) ? go : (object)go.GetComponent(t);
                        if (target == null)
                            Debug.LogError("The " + where + " links " + left + " to an object without " + t.Name);
                        return target;
                    };
                    object result;
                    if (element != null)
                    {
                        object[] items = right.Split(',').Select(x => value(x.Trim(), element)).ToArray();
                        var array = Array.CreateInstance(element, items.Length);
                        Array.Copy(items, array, items.Length);
                        result = type.IsArray ? array : Activator.CreateInstance(type, array);
                    }
                    else
                        result = value(right, type);
                    if (member is FieldInfo field)
                        field.SetValue(script, result);
                    else
                        ((PropertyInfo)member).SetValue(script, result);
                }
            }
            finally
            {
                List<Component> built = deferred;
                deferred = outer;
                foreach (Component c in built)
                    FillReferences(c);
            }
            foreach (string line in handlers)
            {
                GameObject go = resolve(line.Substring(0, line.IndexOf(" -> "))).gameObject;
                string method = line.Substring(line.IndexOf(" -> ") + 4);
                object argument = null;
                if (method.EndsWith(")"))
                {
                    string text = method.Substring(method.IndexOf('(') + 1).TrimEnd(')');
                    method = method.Substring(0, method.IndexOf('('));
                    argument = int.TryParse(text, out int number) ? number : bool.TryParse(text, out bool flag) ? flag : (object)text.Trim('"');
                }
                var toggle = go.components.OfType<UnityEngine.UI.Toggle>().FirstOrDefault();
                Events.UnityEventBase ev = toggle != null ? toggle.onValueChanged
                    : (Events.UnityEventBase)(go.components.OfType<UnityEngine.UI.Button>().FirstOrDefault() ?? go.AddComponent<UnityEngine.UI.Button>()).onClick;
                ev.owner = go;
                ev.persistent.Add(new KeyValuePair<string, object>(method, argument));
            }
            foreach (string path in inactive)
                resolve(path).gameObject.SetActive(false);
            foreach (GameObject root in roots)
                root.SetActive(true);
        }

        static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                MemberInfo m = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
                if (m != null)
                    return m;
            }
            return null;
        }

        // A persistent listener: the nearest script from the pressed object up that has the method.
        internal static void CallUp(GameObject pressed, string method, object value)
        {
            // "other.SetActive(true)": GameObject.SetActive on the object at the path other, found below the
            // nearest object up from the pressed one that holds it.
            int dot = method.LastIndexOf('.');
            if (dot > 0)
            {
                string[] path = method.Substring(0, dot).Split('/');
                for (Transform t = pressed.transform; t != null; t = t.parent)
                {
                    Transform target = t;
                    foreach (string part in path)
                        target = target?.children.FirstOrDefault(c => c.name == part);
                    if (target != null)
                    {
                        target.gameObject.SetActive((bool)value);
                        return;
                    }
                }
            }
            for (Transform t = pressed.transform; t != null; t = t.parent)
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    MethodInfo m = FindMethod(mb.GetType(), method);
                    if (m != null)
                    {
                        Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
                        return;
                    }
                }
            Debug.LogError("No script above " + pressed.name + " has " + method);
        }

        public static Type FindType(string className)
        {
            Type t = GameAssembly?.GetType(className);
            if (t != null)
                return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(className);
                if (t != null)
                    return t;
            }
            return null;
        }

        // ---- scene references ----

        internal static void FillReferences(Component c)
        {
            if (deferred != null)
            {
                deferred.Add(c);
                return;
            }
            if (GameAssembly == null || placeholderDepth > 3)
                return;
            placeholderDepth++;
            try
            {
                for (Type t = c.GetType(); t != null && t.Assembly == GameAssembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                            FillField(c, f);
            }
            finally
            {
                placeholderDepth--;
            }
        }

        static void FillField(Component c, FieldInfo f)
        {
            Type type = f.FieldType;
            object value = f.GetValue(c);
            if (type.IsArray)
            {
                if (value == null)
                    f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                return;
            }
            // Unity's serializer makes a null string field empty.
            if (value == null && type == typeof(string))
            {
                f.SetValue(c, "");
                return;
            }
            // Unity's serializer makes an instance of a null list or serializable game class field.
            if (value == null && (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
                || type.Assembly == GameAssembly && type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null))
            {
                f.SetValue(c, Activator.CreateInstance(type));
                return;
            }
            if (value != null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(ScriptableObject).IsAssignableFrom(type))
                return;
            if (IsStored(f))
                return;
            Transform child = c.transform.children.FirstOrDefault(t => t.name == f.Name);
            if (type == typeof(GameObject))
                f.SetValue(c, (child ?? BlankChild(c.transform, f.Name)).gameObject);
            else if (typeof(Component).IsAssignableFrom(type))
            {
                child = child ?? BlankChild(c.transform, f.Name);
                f.SetValue(c, child.GetComponent(type) ?? child.gameObject.AddComponent(type));
            }
            else
            {
                var art = (Object)Activator.CreateInstance(type, true);
                art.name = f.Name;
                f.SetValue(c, art);
            }
        }

        internal static Transform BlankChild(Transform parent, string name)
        {
            var go = new GameObject(name, parent.gameObject.isAsset) { isPlaceholder = true };
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        // Whether any method of the game stores to the field: such a field is the code's to fill.
        static bool IsStored(FieldInfo field)
        {
            if (storedFields == null)
                storedFields = FindStoredFields(GameAssembly);
            return storedFields.Contains(field);
        }

        static HashSet<FieldInfo> FindStoredFields(Assembly assembly)
        {
            var opcodes = new Dictionary<short, OpCode>();
            foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var op = (OpCode)f.GetValue(null);
                opcodes[op.Value] = op;
            }
            var stored = new HashSet<FieldInfo>();
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (Type type in types)
                foreach (MethodBase m in type.GetMethods(all).Cast<MethodBase>().Concat(type.GetConstructors(all)))
                {
                    byte[] il;
                    try
                    {
                        il = m.GetMethodBody()?.GetILAsByteArray();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (il == null)
                        continue;
                    for (int i = 0; i < il.Length;)
                    {
                        short code = il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i];
                        i += il[i] == 0xFE ? 2 : 1;
                        if (!opcodes.TryGetValue(code, out OpCode op))
                            break;
                        if (op == OpCodes.Stfld || op == OpCodes.Stsfld || op == OpCodes.Ldflda || op == OpCodes.Ldsflda)
                        {
                            try
                            {
                                FieldInfo target = m.Module.ResolveField(BitConverter.ToInt32(il, i),
                                    type.IsGenericType ? type.GetGenericArguments() : null, m.IsGenericMethod ? m.GetGenericArguments() : null);
                                stored.Add(target.DeclaringType.IsGenericType
                                    ? target.DeclaringType.GetGenericTypeDefinition().GetField(target.Name, all) ?? target : target);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        i += OperandSize(op, il, i);
                    }
                }
            return stored;
        }

        static int OperandSize(OpCode op, byte[] il, int at)
        {
            switch (op.OperandType)
            {
                case OperandType.InlineNone:
                    return 0;
                case OperandType.ShortInlineBrTarget:
                case OperandType.ShortInlineI:
                case OperandType.ShortInlineVar:
                    return 1;
                case OperandType.InlineVar:
                    return 2;
                case OperandType.InlineI8:
                case OperandType.InlineR:
                    return 8;
                case OperandType.InlineSwitch:
                    return 4 + 4 * BitConverter.ToInt32(il, at);
                default:
                    return 4;
            }
        }
    }
}
