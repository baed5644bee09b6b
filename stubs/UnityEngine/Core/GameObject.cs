// Stand-in for UnityEngine.GameObject (Unity engine): components, tag, activation, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private bool _activeSelf = true;

        internal readonly List<Component> Components = new List<Component>();
        internal bool Live;
        internal bool KeepOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            Components.Add(new Transform { GameObjectRef = this });
            if (live)
            {
                Live = true;
                Engine.Register(this);
            }
        }

        /// <summary>
        /// Any string is accepted as a tag here. Unity throws for a tag not defined in its tag
        /// manager, both when setting it and in FindGameObjectsWithTag, where this stub returns an
        /// empty array.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Transform transform => (Transform)Components[0];

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf != value)
            {
                _activeSelf = value;
                if (value)
                {
                    Engine.Awaken(this);
                }
            }
        }

        internal void SetActiveQuiet(bool value)
        {
            _activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = AddComponentRaw(type);
            if (Live)
            {
                Engine.Register(component);
                Engine.Awaken(this);
            }
            return component;
        }

        /// <summary>
        /// Adds a component without Awake or registration (prefab assets and clones in the making).
        /// </summary>
        internal Component AddComponentRaw(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(require.Type) is null)
                {
                    AddComponent(require.Type);
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!(transform is RectTransform) && type == typeof(RectTransform))
                {
                    transform.ReplaceWith(new RectTransform { GameObjectRef = this });
                }
                return transform;
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.GameObjectRef = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return Components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform node, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !node.gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(node.gameObject.Components.OfType<T>());
            foreach (Transform child in node.Children.ToArray())
            {
                Collect(child, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform node = transform; node is not null; node = node.parent)
            {
                if (includeInactive || node.gameObject.activeInHierarchy)
                {
                    T found = node.gameObject.GetComponent<T>();
                    if (found is not null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToArray())
                {
                    received |= Engine.Call(behaviour, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// The name is compared whole, so a path such as "Parent/Child" matches nothing here.
        /// Unity's Find treats a name containing '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.LiveObjects().FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.LiveObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }
}
