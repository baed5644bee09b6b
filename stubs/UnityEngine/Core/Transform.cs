// Stand-in for UnityEngine.Transform (Unity engine): parent, children and local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform ParentRef;
        [NonSerialized] internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return ParentRef; }
            set { SetParent(value, true); }
        }

        public int childCount => Children.Count;

        public Vector3 position
        {
            get { return ParentRef is null ? localPosition : ParentRef.TransformPoint(localPosition); }
            set { localPosition = ParentRef is null ? value : ParentRef.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ParentRef is null ? localRotation : ParentRef.rotation * localRotation; }
            set { localRotation = ParentRef is null ? value : Quaternion.Inverse(ParentRef.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale => ParentRef is null ? localScale : Vector3.Scale(ParentRef.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Attach(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent is null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
            Engine.Awaken(gameObject);
        }

        internal void Attach(Transform parent)
        {
            ParentRef?.Children.Remove(this);
            ParentRef = parent;
            parent?.Children.Add(this);
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, whereas
        /// Unity throws a UnityException.
        /// </summary>
        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public void SetAsLastSibling()
        {
            // A root transform is left where it is here, whereas Unity also moves a root object to
            // the end of its scene's root objects.
            if (ParentRef is not null)
            {
                ParentRef.Children.Remove(this);
                ParentRef.Children.Add(this);
            }
        }

        public Transform Find(string name)
        {
            Transform node = this;
            foreach (string part in name.Split('/'))
            {
                node = node.Children.Find(c => c.gameObject.name == part);
                if (node is null)
                {
                    return null;
                }
            }
            return node;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return ParentRef is null ? local : ParentRef.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(localRotation) * ((ParentRef is null ? point : ParentRef.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Translate(Vector3 translation)
        {
            position += TransformDirection(translation);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public IEnumerator GetEnumerator()
        {
            return Children.ToArray().GetEnumerator();
        }

        /// <summary>
        /// Puts another transform (a RectTransform) in this one's place, keeping pose, parent and children.
        /// </summary>
        internal void ReplaceWith(Transform other)
        {
            other.localPosition = localPosition;
            other.localRotation = localRotation;
            other.localScale = localScale;
            other.ParentRef = ParentRef;
            if (ParentRef is not null)
            {
                ParentRef.Children[ParentRef.Children.IndexOf(this)] = other;
            }
            foreach (Transform child in Children)
            {
                child.ParentRef = other;
                other.Children.Add(child);
            }
            gameObject.Components[0] = other;
        }
    }
}
