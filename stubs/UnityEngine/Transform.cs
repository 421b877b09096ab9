// Stand-in for the Unity engine: the transform hierarchy.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 local;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => local; set => local = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => scale; set => scale = value; }

        public Vector3 lossyScale => parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale);

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, local);
            set
            {
                if (parentTransform == null) { local = value; return; }
                Vector3 s = parentTransform.lossyScale;
                Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                local = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        /// <summary>Keeps the world position, as the engine does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Quaternion worldRot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
            rotation = worldRot;
            foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>(true))
                Host.Sync(b);
        }

        public int childCount => children.Count(c => !c.destroyed);
        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from ElementAt here, whereas
        /// Unity throws a UnityException for an out-of-bounds child.
        /// </summary>
        public Transform GetChild(int index) => children.Where(c => !c.destroyed).ElementAt(index);

        /// <summary>A direct child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(float x, float y, float z) => localRot = localRot * Quaternion.Euler(x, y, z);

        internal void CopyTo(Transform other)
        {
            other.local = local;
            other.localRot = localRot;
            other.scale = scale;
            other.parentTransform = parentTransform;
            other.children.AddRange(children);
            if (parentTransform != null)
                parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            foreach (Transform child in children)
                child.parentTransform = other;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
