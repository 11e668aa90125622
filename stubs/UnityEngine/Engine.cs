// Stand-in for Unity's player loop: lifecycle messages, coroutines, destruction, cloning and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's player loop. Frame bumps the frame count and clock, then runs Start for new
    /// live behaviours, then Update, then resumes due coroutines, then OnGUI, and EndOfFrame then
    /// flushes queued destruction and any pending level load. Unlike Unity, which calls OnGUI
    /// several times per frame (once per GUI event), Frame calls it once.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loadingAsset;
        internal static string pendingLevel;

        internal static GameObject GameObjectOf(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

        internal static IEnumerable<GameObject> Subtree(GameObject root, bool includeInactive)
        {
            if (root.destroyed || !includeInactive && !root.activeInHierarchy) yield break;
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var o in Subtree(child.gameObject, includeInactive)) yield return o;
        }

        internal static MethodInfo FindMethod(Type type, string name, int maxParameters = 1)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= maxParameters);
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>Calls a message method by name; false when the target has none.</summary>
        internal static bool Call(object target, string name, object arg = null) => Invoke(target, name, arg, out _);

        static bool Invoke(object target, string name, object arg, out object result)
        {
            result = null;
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabledField && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void Activate(List<GameObject> list)
        {
            foreach (var c in list.SelectMany(o => o.components.ToList()).OfType<Behaviour>())
            {
                if (!c.awoken) Awaken(c);
                else if (c.enabledField) Call(c, "OnEnable");
            }
        }

        internal static void Deactivate(List<GameObject> list)
        {
            foreach (var c in list.SelectMany(o => o.components.ToList()).OfType<Behaviour>())
                if (c.awoken && c.enabledField) Call(c, "OnDisable");
            coroutines.RemoveAll(c => list.Contains(c.owner.gameObject));
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabledField && b.gameObject.activeInHierarchy;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.waiting = null;
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                if (!top.MoveNext()) { c.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (top.Current is WaitForSeconds w) c.resumeAt = Time.now + w.seconds - 1e-6;
                c.waiting = top.Current;
                return;
            }
            c.done = true;
        }

        static bool Ready(Coroutine c) => c.waiting switch
        {
            WaitForSeconds _ => Time.now >= c.resumeAt,
            WWW www => www.isDone,
            Coroutine inner => inner.done,
            _ => true,
        };

        internal static IEnumerator Delayed(MonoBehaviour owner, string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Call(owner, methodName);
        }

        internal static void Frame()
        {
            Time.frameCount++;
            Time.now += Time.deltaTime;
            var behaviours = objects.ToList().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.ToList()).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                if (!Live(b)) continue;
                b.started = true;
                if (Invoke(b, "Start", null, out var routine) && routine is IEnumerator e) StartCoroutine(b, e);
            }
            foreach (var b in behaviours) if (b.started && Live(b)) Call(b, "Update");
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (c.lastFrame < Time.frameCount && Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            UnityHost.GuiLabels.Clear();
            foreach (var b in behaviours) if (Live(b)) Call(b, "OnGUI");
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingLevel == null) return;
            var level = pendingLevel;
            pendingLevel = null;
            // Unlike Unity, which builds the new scene's objects here, only the root objects not
            // marked by DontDestroyOnLoad are destroyed and the level name is switched; no scene
            // content is loaded.
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(o);
            Application.loadedLevelName = level;
            UnityHost.RaiseLevelLoaded(level);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go, true).ToList();
                Deactivate(all.Where(o => o.activeInHierarchy).ToList());
                foreach (var b in all.SelectMany(o => o.components).OfType<Behaviour>().Where(b => b.awoken).ToList()) Call(b, "OnDestroy");
                go.transform.parentField?.children.Remove(go.transform);
                go.transform.parentField = null;
                foreach (var o in all)
                {
                    o.destroyed = true;
                    foreach (var c in o.components) c.destroyed = true;
                    objects.Remove(o);
                }
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabledField && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(x => x.owner == c);
            }
            obj.destroyed = true;
        }

        /// <summary>Clones a hierarchy; references inside it are pointed at the clone, events start empty.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(GameObjectOf(original), parent, map);
            root.name += "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            if (root.activeInHierarchy) Activate(Subtree(root, false).ToList());
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var wasLoading = loadingAsset;
            loadingAsset = false;
            var go = new GameObject(src.name) { activeSelfField = src.activeSelfField };
            loadingAsset = wasLoading;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) { go.transform.parentField = parent; parent.children.Add(go.transform); }
            foreach (var comp in src.components.Skip(1))
            {
                var c = (Component)Activator.CreateInstance(comp.GetType(), true);
                c.gameObject = go;
                go.components.Add(c);
                map[comp] = c;
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
            for (var t = src.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, which does not serialize readonly fields, this check lets them
                    // through, so a clone gets the original's readonly values.
                    if (f.IsNotSerialized || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.GetValue(src) is UnityEvent e)
                    {
                        var copy = (UnityEvent)Activator.CreateInstance(f.FieldType);
                        foreach (var p in e.persistent) copy.persistent.Add(new KeyValuePair<Object, string>((Object)Map(p.Key, map), p.Value));
                        f.SetValue(dst, copy);
                        continue;
                    }
                    f.SetValue(dst, Map(f.GetValue(src), map));
                }
            }
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var clone) ? clone : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (var i = 0; i < a.Length; i++) array.SetValue(Map(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Map(item, map));
                    return copy;
                // Unlike Unity, which gives a clone its own deep copy of a serializable plain
                // class, this returns the same reference, so the original and the clone share such
                // objects.
                default: return value;
            }
        }
    }
}
