// Stand-in for UnityEngine.Component (Unity engine): a part of a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject GameObjectRef;
        [NonSerialized] internal bool Awoken;

        /// <summary>
        /// Still returns the object after the component is destroyed; Unity throws
        /// MissingReferenceException there.
        /// </summary>
        public GameObject gameObject => GameObjectRef;

        public Transform transform => GameObjectRef.transform;

        public string tag
        {
            get { return GameObjectRef.tag; }
            set { GameObjectRef.tag = value; }
        }

        public override string name
        {
            get { return GameObjectRef.name; }
            set { GameObjectRef.name = value; }
        }

        public T GetComponent<T>()
        {
            return GameObjectRef.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return GameObjectRef.GetComponent(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GameObjectRef.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GameObjectRef.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            return GameObjectRef.GetComponentInParent<T>(includeInactive);
        }
    }
}
