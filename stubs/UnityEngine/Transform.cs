// Stand-in of the Unity engine: Transform (place, rotation, scale, hierarchy) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition
        {
            get => localPos;
            set => localPos = value;
        }

        public Vector3 localScale
        {
            get => localScl;
            set => localScl = value;
        }

        /// <summary>World position.</summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        /// <summary>World rotation.</summary>
        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// Internal in this stub, unlike Unity, where lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        /// <summary>
        /// Internal in this stub, unlike Unity, where root is public.
        /// </summary>
        internal Transform root => parentTransform == null ? this : parentTransform.root;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list in this stub,
        /// unlike Unity, which throws UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        /// <summary>Moves this object under parent (null: to the root), keeping its world place unless told not to.</summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (parent == parentTransform) return;
            for (Transform t = parent; t != null; t = t.parentTransform)
                if (t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of its own descendant " + parent.name);
                    return;
                }
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                localScl = parent == null ? worldScale : Vector3.Divide(worldScale, parent.lossyScale);
                rotation = worldRotation;
                position = worldPosition;
            }
            if (parent != null) World.SetOwner(gameObject, parent.gameObject.owner, parent.gameObject.prefab);
            World.ActivityChanged(gameObject, wasActive);
        }

        /// <summary>
        /// Internal in this stub, unlike Unity, where TransformPoint and InverseTransformPoint are
        /// public.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 local) => position + rotation * Vector3.Scale(lossyScale, local);

        internal Vector3 InverseTransformPoint(Vector3 world) =>
            Vector3.Divide(Quaternion.Inverse(rotation) * (world - position), lossyScale);

        internal void CopyFrom(Transform other)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScl = other.localScl;
            parentTransform = other.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (Transform child in children) child.parentTransform = this;
        }
    }

    /// <summary>The Transform of a UI object; AddComponent&lt;RectTransform&gt;() puts it in the place of the Transform.</summary>
    public class RectTransform : Transform
    {
        internal RectTransform() { }
    }
}
