// Stand-in for the Unity engine's UnityEngine.Transform and UnityEngine.RectTransform: the
// hierarchy (parent, children in order, GetChild, childCount, foreach over the children) and plain
// storage of position, scale and sizeDelta; a rotation holds nothing (see Quaternion). Every object
// carries a RectTransform here, so GetComponent<Transform>() and GetComponent<RectTransform>() give
// the same component. World position follows the parent's position; scale is not composed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, world position here is only the sum of local positions up the parent chain.
    /// Parent rotation and scale are ignored.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        private Vector3 local;
        private Vector3 scale = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (ReferenceEquals(value, parentTransform))
                {
                    return;
                }
                Vector3 world = position;
                World.ChangeHierarchy(gameObject, () =>
                {
                    SetParentKeepingLocal(value);
                });
                position = world;
            }
        }

        internal void SetParentKeepingLocal(Transform value)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value != null)
            {
                value.children.Add(this);
                World.SetScene(gameObject, value.gameObject.sceneId);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws its own exception.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion localRotation
        {
            get { return new Quaternion(); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(); }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        internal void CopyValuesFrom(Transform other)
        {
            local = other.local;
            scale = other.scale;
            ((RectTransform)this).sizeDelta = ((RectTransform)other).sizeDelta;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get; set; }
    }
}
