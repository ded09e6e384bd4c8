// Stand-in for Unity's player loop: the one entry the host calls. Engine.Frame(dt) runs the messages
// of the live behaviours in creation order, coroutines, the body and agent steps, then pending Destroys
// and a scene load. Engine.Prefab keeps an object out of the scene as a template for Instantiate;
// Engine.Reset starts a fresh world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static void Reset()
        {
            objects.Clear(); pendingDestroys.Clear(); coroutines.Clear(); pendingScene = null;
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Random.InitState(0); Physics.Reset();
            SceneManager.loadedScene = null; Application.quitCalled = false; Time.timeScale = 1;
        }

        /// <summary>Takes a new object out of the scene, to serve as a template for Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (var t in Tree(go)) t.inScene = false;
            return go;
        }

        public static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.NewFrame();
            var live = Live().ToList();
            foreach (var b in live.Where(b => !b.started))
                if (b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame with the frame's dt, unlike Unity, which
            // runs it zero or more times per frame at a fixed timestep.
            foreach (var b in live) if (b.isActiveAndEnabled && !b.destroyed) Call(b, "FixedUpdate");
            foreach (var rb in Components<Rigidbody>().Where(r => !r.isKinematic)) rb.Step(Time.deltaTime);
            foreach (var b in live) if (b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            foreach (var agent in Components<NavMeshAgent>().Where(a => a.enabled)) agent.Step(Time.deltaTime);
            foreach (var co in coroutines.ToList())
                if (!co.done && co.resumeFrame <= Time.frameCount && Time.time >= co.waitUntil && (co.waitFor == null || co.waitFor.done)) Step(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var b in live) if (b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
            foreach (var d in pendingDestroys.Where(d => d.time <= Time.time).ToList())
            {
                pendingDestroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                foreach (var go in objects.Where(o => o.inScene && o.transform.parent == null && !o.keepOnLoad).ToList()) DestroyNow(go);
                SceneManager.loadedScene = pendingScene;
                pendingScene = null;
            }
        }

        /// <summary>Runs frames of dt seconds until t seconds have passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.Where(o => o.inScene && !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled).ToList();

        internal static IEnumerable<T> Components<T>() where T : Component =>
            objects.Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(c => !c.destroyed).ToList();

        internal static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject go) =>
            new HashSet<MonoBehaviour>(Tree(go).Where(o => o.inScene).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled && !b.destroyed));

        internal static void NotifyActivation(HashSet<MonoBehaviour> before, HashSet<MonoBehaviour> after)
        {
            foreach (var b in after.Where(b => !before.Contains(b))) Enable(b);
            foreach (var b in before.Where(b => !after.Contains(b))) Call(b, "OnDisable");
        }

        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour b && b.gameObject.inScene && b.isActiveAndEnabled) Enable(b);
            else if (c is AudioSource a && a.playOnAwake && a.clip != null && a.gameObject.inScene && a.isActiveAndEnabled) a.Play();
        }

        static void Enable(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            Call(b, "OnEnable");
        }

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return messages[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour b, string name) => Send(b, name, new object[0]);

        internal static void Send(MonoBehaviour b, string name, object[] args)
        {
            var m = Message(b.GetType(), name);
            if (m == null) return;
            object result;
            try { result = m.Invoke(b, m.GetParameters().Length == 0 ? new object[0] : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) b.StartCoroutine(routine);
        }

        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch { co.done = true; throw; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                co.waitFor = null; co.waitUntil = 0; co.resumeFrame = Time.frameCount + 1;
                switch (top.Current)
                {
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    case Coroutine other: co.waitFor = other; return;
                    default: return;
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                if (go.inScene && go.activeInHierarchy)
                    foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.enabled)) Call(b, "OnDisable");
                foreach (var c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            foreach (var b in Tree(root).SelectMany(o => o.components).ToList()) Awaken(b);
            return root;
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var d = new GameObject(s.name) { layer = s.layer, tag = s.tag };
            d.selfActive = s.selfActive;
            map[s] = d;
            map[s.transform] = d.transform;
            if (parent != null) { d.transform.parent = parent; }
            foreach (var c in s.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = d;
                d.components.Add(n);
                map[c] = n;
            }
            foreach (var child in s.transform.children.ToList()) CopyTree(child.gameObject, d.transform, map);
            return d;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool engineType(Type t) => t.Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            // Arrays get new copies with remapped references, but a List or any other class value
            // is shared by source and clone, unlike Unity, which gives the clone its own copy of
            // each serialized list or serializable class.
            return value;
        }
    }
}
