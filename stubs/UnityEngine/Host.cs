// Stand-in for the Unity engine's player loop (UnityEngine): scenes, the frame loop the host calls, MonoBehaviour
// messages, coroutines, destruction and Instantiate's copy of serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What Unity itself does; the host program (example/, tests) drives it.</summary>
    public static class Host
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static int building;
        private static string sceneToLoad;
        private static int frame;

        public static float TimeStep = 1 / 60f;
        public static bool QuitRequested { get; internal set; }
        public static Scene ActiveScene { get; private set; }

        /// <summary>Registers a scene under its name; registering a name again replaces its build.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(t => t.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Every GameObject that is in a scene and not destroyed, templates too.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(t => !t.destroyed).ToList(); } }

        /// <summary>Active, in a scene, not a template and not destroyed.</summary>
        public static bool IsLive(GameObject go) { return go.IsLive; }

        /// <summary>Marks a template (a prefab): it and its children are never awakened or updated.</summary>
        public static GameObject Prefab(GameObject template)
        {
            template.isPrefab = true;
            return template;
        }

        /// <summary>Destroys every object and routine and resets time, input and scenes' requests.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList())
                if (go.transform.parent == null)
                    destroyNow(go);
            objects.Clear();
            routines.Clear();
            destroyQueue.Clear();
            sceneToLoad = null;
            ActiveScene = default(Scene);
            QuitRequested = false;
            Time.time = 0;
            Input.Reset();
        }

        public static void RunFor(float seconds)
        {
            for (float t = 0; t < seconds - TimeStep / 2 && !QuitRequested; t += TimeStep)
                Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = TimeStep;
            Time.time += TimeStep;
            foreach (var behaviour in liveBehaviours().Where(t => !t.started && t.enabled).ToList())
                if (behaviour.gameObject.IsLive)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            foreach (var behaviour in liveBehaviours().Where(t => t.started).ToList())
                if (behaviour.gameObject.IsLive && behaviour.enabled)
                    Send(behaviour, "Update");
            foreach (var routine in routines.ToList())
                if (!routine.done && routine.Ready(frame))
                    routine.Step(frame);
            routines.RemoveAll(t => t.done);
            // Physics moves once per frame, after Update and coroutines. Unity runs it on a fixed
            // timestep before Update, and neither FixedUpdate nor LateUpdate is ever sent here.
            Physics2D.Step(objects.Where(t => t.IsLive).ToList());
            if (sceneToLoad != null)
                loadNow();
            flushDestroyed();
            Input.EndFrame();
        }

        private static IEnumerable<MonoBehaviour> liveBehaviours()
        {
            return objects.Where(t => t.IsLive).SelectMany(t => t.components.OfType<MonoBehaviour>())
                .Where(t => t.awoken && !t.destroyed);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void RequestScene(string name)
        {
            // An unknown scene throws ArgumentException here, while Unity logs an error that the
            // scene is not in the build settings and carries on.
            if (scenes.All(t => t.Key != name))
                throw new ArgumentException("Scene '" + name + "' is not registered");
            sceneToLoad = name;
        }

        internal static string SceneName(int index) { return scenes[index].Key; }

        private static void loadNow()
        {
            var name = sceneToLoad;
            sceneToLoad = null;
            foreach (var go in objects.Where(t => t.transform.parent == null && !t.dontDestroyOnLoad).ToList())
                destroyNow(go);
            ActiveScene = new Scene(name, scenes.FindIndex(t => t.Key == name));
            Debug.Log("[Scene] " + name);
            int first = objects.Count;
            building++;
            try { scenes.First(t => t.Key == name).Value(); }
            finally { building--; }
            foreach (var go in objects.Skip(first).ToList())
                if (go.IsLive)
                    awaken(go);
        }

        /// <summary>Awake then OnEnable for each behaviour of an object that just became active, children too.</summary>
        internal static void Activated(GameObject go)
        {
            if (building > 0 || !go.IsLive)
                return;
            awaken(go);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Activated(child.gameObject);
        }

        private static void awaken(GameObject go)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
                if (go.IsLive && !behaviour.destroyed)
                    wake(behaviour);
        }

        private static void wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.IsLive && !behaviour.onEnableSent)
                SendEnabled(behaviour, true);
        }

        internal static void Added(MonoBehaviour behaviour)
        {
            if (building == 0 && behaviour.gameObject.IsLive)
                wake(behaviour);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>())
                if (behaviour.onEnableSent)
                    SendEnabled(behaviour, false);
            routines.ForEach(t => { if (t.owner.gameObject == go) t.done = true; });
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Deactivated(child.gameObject);
        }

        internal static void SendEnabled(MonoBehaviour behaviour, bool enabled)
        {
            behaviour.onEnableSent = enabled;
            Send(behaviour, enabled ? "OnEnable" : "OnDisable");
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!(obj is null))
                destroyQueue.Add(obj);
        }

        private static void flushDestroyed()
        {
            var queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var obj in queue.Where(t => !t.destroyed))
            {
                if (obj is GameObject go)
                    destroyNow(go);
                else if (obj is Component component)
                    destroyComponent(component);
            }
        }

        private static void destroyNow(GameObject go)
        {
            foreach (var child in go.transform.children.ToList())
                destroyNow(child.gameObject);
            foreach (var component in go.components.ToList())
                destroyComponent(component);
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        private static void destroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (behaviour.onEnableSent)
                    SendEnabled(behaviour, false);
                if (behaviour.awoken)
                    Send(behaviour, "OnDestroy");
                routines.ForEach(t => { if (t.owner == behaviour) t.done = true; });
            }
            component.destroyed = true;
        }

        /// <summary>Calls OnApplicationQuit on every live behaviour.</summary>
        internal static void Quit()
        {
            foreach (var behaviour in liveBehaviours().ToList())
                Send(behaviour, "OnApplicationQuit");
            QuitRequested = true;
        }

        internal static MethodInfo FindMessage(Type type, string name, int arguments)
        {
            var key = type.FullName + "." + name + "/" + arguments;
            if (messages.TryGetValue(key, out var found))
                return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
            return messages[key] = found;
        }

        /// <summary>Calls a message by name, at any visibility; an exception is logged, as Unity does.</summary>
        internal static void Send(MonoBehaviour behaviour, string name, object argument = null)
        {
            var method = FindMessage(behaviour.GetType(), name, argument == null ? 0 : 1);
            if (method == null)
                return;
            try
            {
                var result = method.Invoke(behaviour, argument == null ? null : new[] { argument });
                if (result is IEnumerator routine)
                    StartCoroutine(behaviour, routine, name);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator enumerator, string name)
        {
            if (!owner.gameObject.IsLive)
            {
                // Unity reports this same case as an error rather than a warning.
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
                return null;
            }
            var routine = new Routine { owner = owner, name = name };
            routine.stack.Push(enumerator);
            routines.Add(routine);
            routine.Step(frame);
            return new Coroutine(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            routines.ForEach(t => { if (t.owner == owner && (name == null || t.name == name)) t.done = true; });
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float resumeAt;
            public int yieldFrame;
            public bool done;

            public bool Ready(int now)
            {
                if (now <= yieldFrame)
                    return false;
                if (wait is WaitForSeconds)
                    return Time.time >= resumeAt - 1e-4f;
                if (wait is WWW www)
                    return www.isDone;
                if (wait is Coroutine coroutine)
                    return coroutine.routine.done;
                return true;
            }

            public void Step(int now)
            {
                while (!done)
                {
                    var top = stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { Debug.LogException(e); done = true; return; }
                    if (!moved)
                    {
                        stack.Pop();
                        done = stack.Count == 0;
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    wait = top.Current;
                    yieldFrame = now;
                    if (wait is WaitForSeconds seconds)
                        resumeAt = Time.time + seconds.seconds;
                    return;
                }
            }
        }
    }

    internal static class Serialization
    {
        /// <summary>Copies the fields Unity serializes (public or [SerializeField]); references into the copied
        /// objects point at their copies, lists and serializable classes are copied too.</summary>
        public static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (var type = source.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsNotSerialized && !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                        field.SetValue(target, copy(field.GetValue(source), map));
        }

        private static object copy(object value, Dictionary<object, object> map)
        {
            // Delegates stay the same instance on the copy, while Unity does not serialize plain
            // delegate fields, so its Instantiate leaves them as the new object's constructor sets
            // them. Structs are copied whole without walking their fields, so an Object reference
            // inside a struct keeps pointing at the original, unlike Unity's serializer.
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
                return value;
            if (value is Object obj)
                return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            if (value is Array array)
            {
                var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(copy(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    result.Add(copy(item, map));
                return result;
            }
            if (!value.GetType().IsSerializable)
                return value;
            var clone = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, clone, map);
            return clone;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Host.Routine routine;
        internal Coroutine(Host.Routine routine) { this.routine = routine; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// The host sets this to its fixed TimeStep each frame, so it never varies as Unity's frame
        /// time does, and there is no timeScale to pause or slow it.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
        /// <summary>
        /// A build index out of range throws here from the scene list, while Unity logs an error
        /// and loads nothing.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(Host.SceneName(sceneBuildIndex)); }
        public static Scene GetActiveScene() { return Host.ActiveScene; }
    }
}
