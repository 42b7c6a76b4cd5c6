// Stand-in for the Unity engine's player loop (engine not available here): object registry, the life
// cycle (Awake, OnEnable, Start, Update, coroutines, Invoke, LateUpdate, Destroy), scene loading and
// Instantiate's clone. The host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly HashSet<Object> destroyQueue = new HashSet<Object>();
        static readonly List<KeyValuePair<float, Object>> destroyTimers = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = "", pendingScene;
        static int hold;
        static float fixedAccumulator;
        static GameObject prefabHolder;

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> Objects() { return objects.Where(o => !o.destroyed && o.components.Count > 0).ToArray(); }
        internal static int RootIndex(Transform t) { return objects.Where(o => o.components.Count > 0 && o.transform.parent == null).ToList().IndexOf(t.gameObject); }

        internal static GameObject PrefabHolder
        {
            get
            {
                if (prefabHolder == null) { prefabHolder = new GameObject("Prefabs"); prefabHolder.SetActive(false); }
                return prefabHolder;
            }
        }

        // ---- life cycle ----
        internal static void Hold() { hold++; }
        internal static void Release()
        {
            if (--hold > 0) return;
            var roots = pending.Where(g => !g.destroyed && g.components.Count > 0).Select(g => g.transform.root.gameObject).Distinct().ToList();
            pending.Clear();
            foreach (GameObject root in objects.Where(roots.Contains).ToArray()) RefreshTree(root);
        }
        internal static void Refresh(GameObject go)
        {
            if (hold > 0) { pending.Add(go); return; }
            if (!go.destroyed) RefreshTree(go);
        }
        static void RefreshTree(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (active && go.activeInHierarchy)
                {
                    if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour) Call(c, "Awake"); }
                    if (c.destroyed || !go.activeInHierarchy) continue;
                    bool en = c.IsEnabledFlag;
                    if (en && !c.onEnableCalled) { c.onEnableCalled = true; if (c is MonoBehaviour) Call(c, "OnEnable"); }
                    else if (!en && c.onEnableCalled) { c.onEnableCalled = false; if (c is MonoBehaviour) Call(c, "OnDisable"); }
                }
                else
                {
                    if (c.onEnableCalled) { c.onEnableCalled = false; if (c is MonoBehaviour) Call(c, "OnDisable"); }
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        static MethodInfo Find(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[key] = m;
        }
        internal static bool Has(Component c, string name) { return Find(c.GetType(), name) != null; }
        internal static bool Call(Component c, string name) { return Call(c, name, null, false); }
        internal static bool Call(Component c, string name, object value, bool withValue)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
                m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value)) ?? m;
            try { Run(c, m, value); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
            return true;
        }
        static object Run(Component c, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object arg = ps.Length == 1 ? (value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null)) : null;
            try { return m.Invoke(c, ps.Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
        internal static object Invoke(Component c, string name, object value)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) { Debug.LogError("Method '" + name + "' not found on " + c.GetType().Name); return null; }
            try { return Run(c, m, value); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        // ---- the frame ----
        internal static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
            StartPending();
            fixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Broadcast("Update");
            foreach (MonoBehaviour mb in Behaviours())
            {
                foreach (var inv in mb.invokes.Where(i => i.Key <= Time.time).ToArray())
                {
                    mb.invokes.Remove(inv);
                    if (!mb.destroyed) Call(mb, inv.Value);
                }
                foreach (Coroutine co in mb.coroutines.ToArray()) co.Step();
            }
            Broadcast("LateUpdate");
            foreach (var t in destroyTimers.Where(d => d.Key <= Time.time).ToArray()) { destroyTimers.Remove(t); destroyQueue.Add(t.Value); }
            EndOfFrame();
        }
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in Objects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
        }
        static void StartPending()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = Behaviours().Where(b => !b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy).ToList();
                if (todo.Count == 0) return;
                foreach (MonoBehaviour mb in todo)
                    if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
            }
        }
        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message);
        }
        internal static void BroadcastAll(string message, object value)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList()) if (!mb.destroyed) Call(mb, message, value, value != null);
        }

        // ---- destroy ----
        internal static void MarkDestroy(Object obj) { destroyQueue.Add(obj); }
        internal static void DestroyLater(Object obj, float time) { destroyTimers.Add(new KeyValuePair<float, Object>(time, obj)); }
        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) if (!o.destroyed) DestroyNow(o);
            }
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                // As in Unity, every script's OnDisable/OnDestroy still sees its sibling components.
                Component[] all = go.components.ToArray();
                foreach (Component c in all) DestroyComponent(c, false);
                foreach (Component c in all) c.destroyed = true;
                go.destroyed = true;
                Transform p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool mark = true)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.invokes.Clear();
                if (c.onEnableCalled) Call(c, "OnDisable");
                if (c.awoken) Call(c, "OnDestroy");
            }
            c.onEnableCalled = false;
            c.destroyed = mark;
        }

        // ---- scenes ----
        internal static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.Where(o => !o.destroyed && o.components.Count > 0 && o.transform.parent == null && !o.dontDestroyOnLoad).ToArray())
                DestroyNow(go);
            destroyQueue.Clear();
            destroyTimers.Clear();
            activeScene = name;
            Time.levelLoadTime = Time.time;
            Hold();
            try { build(); }
            finally { Release(); }
        }
        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed) DestroyNow(go);
            objects.Clear(); pending.Clear(); destroyQueue.Clear(); destroyTimers.Clear();
            hold = 0; fixedAccumulator = 0f; activeScene = ""; pendingScene = null; prefabHolder = null;
        }

        // ---- the inspector's serialized defaults ----
        static bool IsUserType(Type t) { return t.Assembly != typeof(Engine).Assembly; }
        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }
        static IEnumerable<FieldInfo> Fields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
        static bool SerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && !typeof(IDictionary).IsAssignableFrom(t) && t != typeof(string);
        }
        internal static void SerializedDefaults(Component c)
        {
            if (c is MonoBehaviour && IsUserType(c.GetType())) FillDefaults(c, typeof(MonoBehaviour), 0);
        }
        static void FillDefaults(object obj, Type stop, int depth)
        {
            foreach (FieldInfo f in Fields(obj.GetType(), stop))
            {
                if (!Serialized(f) || f.GetValue(obj) != null) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(obj, "");
                else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
                else if (depth < 7 && SerializableClass(ft))
                {
                    object inner = Activator.CreateInstance(ft, true);
                    FillDefaults(inner, null, depth + 1);
                    f.SetValue(obj, inner);
                }
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(), typeof(Object), false, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Hold();
            try
            {
                var map = new Dictionary<object, object>();
                GameObject clone = CloneObject(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        var to = (Component)pair.Value;
                        CopyFields(from, to, map, IsUserType(from.GetType()) ? typeof(MonoBehaviour) : typeof(Component), IsUserType(from.GetType()), 0);
                        if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
                    }
                if (parent != null) clone.transform.SetParent(parent, false);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
                return original is GameObject ? clone : (Object)map[original];
            }
            finally { Release(); }
        }
        static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name, source.transform.GetType());
            clone.layer = source.layer; clone.tag = source.tag;
            if (!source.activeSelf) clone.SetActive(false);
            map[source] = clone; map[source.transform] = clone.transform;
            Transform st = source.transform, ct = clone.transform;
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            if (st is RectTransform sr) { var cr = (RectTransform)ct; cr.sizeDelta = sr.sizeDelta; cr.anchorMin = sr.anchorMin; cr.anchorMax = sr.anchorMax; cr.pivot = sr.pivot; }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
                CloneObject(child.gameObject, map).transform.SetParent(ct, false);
            return clone;
        }
        static void CopyFields(object from, object to, Dictionary<object, object> map, Type stop, bool userRules, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType(), stop))
            {
                if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) continue;
                if (userRules && !Serialized(f)) continue;
                f.SetValue(to, CloneValue(f.GetValue(from), map, userRules, depth));
            }
        }
        static object CloneValue(object v, Dictionary<object, object> map, bool userRules, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                    result = Delegate.Combine(result, part.Target is Object t && map.TryGetValue(t, out object nt)
                        ? Delegate.CreateDelegate(part.GetType(), nt, part.Method) : part);
                return result;
            }
            if (depth > 8) return v;
            Type type = v.GetType();
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, userRules, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && (v is IList || v is IDictionary))
            {
                object copy = Activator.CreateInstance(type);
                if (v is IList list) foreach (object item in list) ((IList)copy).Add(CloneValue(item, map, userRules, depth + 1));
                else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)copy)[CloneValue(e.Key, map, userRules, depth + 1)] = CloneValue(e.Value, map, userRules, depth + 1);
                return copy;
            }
            if (type.IsValueType || !type.IsSerializable || type.Namespace == "System" || type.Namespace?.StartsWith("System.") == true) return v;
            object inner = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, inner, map, null, userRules, depth + 1);
            return inner;
        }
    }
}
