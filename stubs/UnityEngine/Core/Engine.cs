// Stand-in for the Unity engine's player loop (host side): the live world and the frame that runs it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, double>> _destroys = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static string _pendingScene;

        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs one frame of 1/60 s.
        /// </summary>
        public static void Frame()
        {
            Frame(1f / 60f);
        }

        /// <summary>
        /// Runs one frame: Start, FixedUpdate steps and physics, Update, Invokes and coroutines, LateUpdate,
        /// OnPostRender, then end of frame (WaitForEndOfFrame, destroys, a pending scene load).
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            RunStarts();
            while (Time.BeginFixedStep())
            {
                Broadcast("FixedUpdate");
                foreach (Rigidbody body in LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Rigidbody>()))
                {
                    body.Step(Time.fixedDeltaTime);
                }
                Time.EndFixedStep();
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            foreach (GameObject go in LiveObjects().Where(go => go.activeInHierarchy && go.GetComponents<Camera>().Any(c => c.enabled)))
            {
                foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>().Where(b => b.Started && Receives(b)))
                {
                    Call(behaviour, "OnPostRender", null);
                }
            }
            RunCoroutines(true);
            foreach (KeyValuePair<Object, double> entry in _destroys.Where(e => e.Value <= Time.timeAsDouble).ToArray())
            {
                _destroys.Remove(entry);
                DestroyNow(entry.Key);
            }
            if (_pendingScene is not null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                LoadScene(scene);
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Runs frames of 1/60 s until the given time has passed.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60f - 0.001f);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Registers what a scene holds; build runs when the scene loads, before sceneLoaded fires.
        /// </summary>
        public static void Scene(string name, Action build)
        {
            _scenes[name] = build;
        }

        /// <summary>
        /// Builds a live object tree from prefab JSON (the .prefab format), as a scene would hold it.
        /// </summary>
        public static GameObject Build(string json)
        {
            GameObject asset = PrefabLoader.Load(System.Text.Json.Nodes.JsonNode.Parse(json).AsObject(), "GameObject", _ => { });
            GameObject live = Object.Instantiate(asset);
            live.name = asset.name;
            return live;
        }

        /// <summary>
        /// Clears the whole world (objects, scenes, time, input, player prefs cache, loaded assets).
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects)
            {
                go.Destroyed = true;
                go.Components.ForEach(c => c.Destroyed = true);
            }
            _objects.Clear();
            _behaviours.Clear();
            _destroys.Clear();
            _scenes.Clear();
            _pendingScene = null;
            Invokes.Clear();
            Coroutines.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            QualitySettings.Reset();
            RenderTexture.active = null;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return _objects.ToArray();
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void Register(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                _behaviours.Add(behaviour);
            }
        }

        internal static void RequestScene(string name)
        {
            _pendingScene = name;
        }

        /// <summary>
        /// Calls Awake on every not yet awoken component of a live object active in the hierarchy, and below it.
        /// </summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.Live || go.Destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.Components.ToArray())
            {
                if (!component.Awoken && !component.Destroyed)
                {
                    component.Awoken = true;
                    if (component is MonoBehaviour behaviour)
                    {
                        Call(behaviour, "Awake", null);
                    }
                }
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            Invokes.Add(new Invocation { Owner = owner, Method = method, Time = Time.timeAsDouble + time, Repeat = repeat });
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            _destroys.Add(new KeyValuePair<Object, double>(target, Time.timeAsDouble + delay));
        }

        internal static void DestroyNow(Object target)
        {
            // Destroying a Transform is silently ignored here; Unity logs an error instead.
            if (target is null || target.Destroyed || target is Transform)
            {
                return;
            }
            if (target is GameObject go)
            {
                // Only OnDestroy is sent; Unity first sends OnDisable to behaviours that are
                // enabled and active.
                CallOnDestroy(go);
                go.transform.ParentRef?.Children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.Awoken)
                {
                    Call(behaviour, "OnDestroy", null);
                }
                component.gameObject.Components.Remove(component);
                _behaviours.Remove(component as MonoBehaviour);
                component.Destroyed = true;
            }
            else
            {
                target.Destroyed = true;
            }
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>().Where(b => b.Awoken))
            {
                Call(behaviour, "OnDestroy", null);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                CallOnDestroy(child.gameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            _objects.Remove(go);
            go.Destroyed = true;
            foreach (Component component in go.Components)
            {
                _behaviours.Remove(component as MonoBehaviour);
                component.Destroyed = true;
            }
            foreach (Transform child in go.transform.Children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        private static void LoadScene(string name)
        {
            Scene old = SceneManager.GetActiveScene();
            foreach (GameObject go in _objects.Where(o => o.transform.parent is null && !o.KeepOnLoad).ToArray())
            {
                DestroyNow(go);
            }
            if (old.name != "")
            {
                SceneManager.RaiseUnloaded(old);
            }
            SceneManager.SetActive(name);
            if (_scenes.TryGetValue(name, out Action build))
            {
                build();
            }
            SceneManager.RaiseLoaded(SceneManager.GetActiveScene());
        }

        private static bool Receives(MonoBehaviour behaviour)
        {
            return !behaviour.Destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour behaviour in _behaviours.ToArray())
                {
                    if (!behaviour.Started && behaviour.Awoken && Receives(behaviour))
                    {
                        behaviour.Started = true;
                        started = true;
                        Call(behaviour, "Start", null);
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour.Started && Receives(behaviour))
                {
                    Call(behaviour, message, null);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (Invocation invocation in Invokes.ToArray())
            {
                if (!Invokes.Contains(invocation) || invocation.Time > Time.timeAsDouble)
                {
                    continue;
                }
                if (invocation.Repeat > 0f && !invocation.Owner.Destroyed)
                {
                    invocation.Time += invocation.Repeat;
                }
                else
                {
                    Invokes.Remove(invocation);
                }
                if (!invocation.Owner.Destroyed && !Call(invocation.Owner, invocation.Method, null))
                {
                    Debug.LogError("Trying to Invoke method: " + invocation.Owner.GetType().Name + "." + invocation.Method + " couldn't be called.");
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (coroutine.Done || !Coroutines.Contains(coroutine))
                {
                    continue;
                }
                if (coroutine.Owner.Destroyed || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    coroutine.Done = true;
                    Coroutines.Remove(coroutine);
                }
                else if (coroutine.AtEndOfFrame == endOfFrame && coroutine.Ready && (endOfFrame || coroutine.StepFrame < Time.frameCount))
                {
                    coroutine.Step();
                }
            }
        }

        /// <summary>
        /// Calls a method of the behaviour's class (any access, own or inherited) with no or one argument.
        /// Returns false when there is no such method.
        /// </summary>
        internal static bool Call(MonoBehaviour behaviour, string name, object argument)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name);
            if (method is null)
            {
                return false;
            }
            try
            {
                // The return value is dropped, so a message method declared as IEnumerator never
                // runs its body; Unity runs Start written that way as a coroutine.
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (!_methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; found is null && t != typeof(MonoBehaviour) && t is not null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length)
                        .FirstOrDefault();
                }
                _methods[(type, name)] = found;
            }
            return found;
        }

        internal sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Time;
            public float Repeat;
        }
    }
}
