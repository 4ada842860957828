// Stand-in for Unity's engine (not Unity itself): the player loop, messages by name, scenes, input.
// Host is what the host program calls where Unity has no word: register a scene, press a key, run a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Object> DestroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> woken;
        internal static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();
        internal static string PendingLoad;

        internal sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
        }

        /// <summary>True while a scene builder runs: no messages are sent, as in Unity's inspector.</summary>
        public static bool Building { get; private set; }
        static bool Cloning;

        /// <summary>Every object not yet destroyed, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects { get { return Live; } }

        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action builder) { Scenes[name] = builder; }

        // ---- input ----
        static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Holds a key for the next <paramref name="frames"/> frames; the first of them sees it go down.</summary>
        public static void Press(KeyCode key, int frames = 1) { pressed[key] = frames; }

        internal static bool KeyHeld(KeyCode key) { return held.TryGetValue(key, out int n) && n > 0; }
        internal static bool KeyDown(KeyCode key) { return down.Contains(key); }

        // ---- the frame ----
        public static void RunFrame()
        {
            down.Clear();
            foreach (var key in pressed) { held[key.Key] = key.Value; down.Add(key.Key); }
            pressed.Clear();

            Time.frameCount++;
            // Each frame counts as exactly one fixed step, so deltaTime is always fixedDeltaTime
            // scaled by timeScale, while Unity's follows the real time between frames. With
            // fixedDeltaTime 0.02 and timeScale 0.5, every frame here adds 0.01 to Time.time.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame, or not at all when
            // timeScale is 0. Unity runs them as many times as the elapsed time needs, which may
            // be zero or several.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            FlushDestroys();
            RunLoads();

            foreach (KeyCode key in held.Keys.ToList()) held[key]--;
        }

        static void RunStarts()
        {
            foreach (GameObject go in Live.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c.live && !c.started && !c.destroyed)
                    {
                        c.started = true;
                        Send(c, "Start");
                    }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in Live.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c.live && !c.destroyed && c.started) Send(c, message);
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && (!(c is Behaviour b) || b.enabled) && go.activeInHierarchy) Send(c, message, arg);
        }

        internal static void Send(Component c, string message, object arg = null)
        {
            MethodInfo method = Find(c.GetType(), message);
            if (method == null) return;
            try
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception in " + c.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (Methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return Methods[(type, name)] = found;
        }

        // ---- awake, enable, disable ----
        internal static void Created(GameObject go)
        {
            if (Building) woken.Add(go);
        }

        /// <summary>Sends Awake, OnEnable and OnDisable through a subtree whose active or enabled state changed.</summary>
        internal static void Activate(GameObject go)
        {
            if (Building || Cloning || go.destroyed) return;
            Refresh(go);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (go.activeInHierarchy && !c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                bool on = go.activeInHierarchy && (!(c is Behaviour b) || b.enabled) && !c.destroyed;
                if (on && !c.live)
                {
                    c.live = true;
                    Send(c, "OnEnable");
                }
                else if (!on && c.live)
                {
                    c.live = false;
                    Send(c, "OnDisable");
                }
            }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed || DestroyQueue.Contains(obj)) return;
            DestroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            while (DestroyQueue.Count > 0)
            {
                Object obj = DestroyQueue[0];
                DestroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                Live.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c.live)
                {
                    c.live = false;
                    Send(c, "OnDisable");
                }
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                Physics2D.Forget(c);
                Invokes.RemoveAll(i => i.Owner == c);
            }
        }

        // ---- invoke and coroutines ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            Invokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.time + delay });
        }

        static void RunInvokes()
        {
            foreach (Invocation call in Invokes.Where(i => i.Due <= Time.time + 1e-4f).OrderBy(i => i.Due).ToList())
            {
                if (!Invokes.Remove(call) || call.Owner.destroyed) continue;
                MethodInfo method = Find(call.Owner.GetType(), call.Method);
                if (method == null) Debug.Log("Trying to Invoke method: " + call.Owner.GetType().Name + "." + call.Method + " couldn't be called.");
                else Send(call.Owner, call.Method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { Owner = owner, Routine = routine, StartFrame = Time.frameCount };
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log("Exception in coroutine of " + co.Owner.GetType().Name + ": " + e);
                more = false;
            }
            if (!more)
            {
                co.Done = true;
                Coroutines.Remove(co);
            }
            else co.Waiting = co.Routine.Current as Coroutine;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in Coroutines.ToList())
            {
                if (co.Done || co.StartFrame == Time.frameCount) continue;
                if (co.Owner.destroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    Coroutines.Remove(co);
                    continue;
                }
                if (co.Waiting != null && !co.Waiting.Done) continue;
                Step(co);
            }
        }

        // ---- scenes ----
        /// <summary>Loads a scene now: the scene's objects go, the builder runs, the new objects wake in creation order.</summary>
        public static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out Action builder))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in Live.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
                DestroyNow(go);
            ActiveScene = name;
            woken = new List<GameObject>();
            Building = true;
            try
            {
                builder();
            }
            finally
            {
                Building = false;
            }
            foreach (GameObject go in woken)
                if (!go.destroyed) Refresh(go);
        }

        static void RunLoads()
        {
            if (PendingLoad != null)
            {
                string name = PendingLoad;
                PendingLoad = null;
                LoadScene(name);
            }
            foreach (AsyncOperation op in Loads.ToList())
            {
                // Progress here is invented: it climbs by 0.3 a frame up to 0.9, whatever the
                // scene. An operation starting at 0 reads 0.3, 0.6 and 0.9, and activates on the
                // fourth frame at the earliest; in Unity progress follows the real loading work.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    Loads.Remove(op);
                    LoadScene(op.Scene);
                    op.progress = 1f;
                }
            }
        }

        // ---- instantiate ----
        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = CloneObjects(source, parent, map);
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            return clone;
        }

        static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            bool cloning = Cloning;
            Cloning = true;
            var clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = source.tag, layer = source.layer };
            clone.SetActive(source.activeSelf);
            clone.transform.parent = parent;
            map[source] = clone;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component copy = clone.transform;
                if (!(c is Transform))
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = clone;
                    clone.components.Add(copy);
                }
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneObjects(child.gameObject, clone.transform, map);
            Cloning = cloning;
            return clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Namespace?.StartsWith("UnityEngine") == true;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "children" || f.Name == "parentTransform") continue;
                    // As in Unity, a script's private fields are copied only when marked
                    // SerializeField. Unlike Unity, a public field marked NonSerialized is still
                    // copied here, and reference values such as lists and arrays end up shared by
                    // original and clone, where Unity gives the clone its own copies.
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    f.SetValue(to, value);
                }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }
    }

}
