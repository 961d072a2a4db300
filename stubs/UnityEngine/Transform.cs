// Stand-in for the Unity engine (not a rebuild of it): the transform hierarchy. A world position is the
// parent's world position plus the local position scaled by the parent's world scale; rotation is kept
// as state and does not move children.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// SetParent with worldPositionStays keeps only the world position and scale here and leaves
    /// localRotation as it was, so world rotation changes with the new parent. Unity also keeps the
    /// world rotation.
    /// </summary>
    public class Transform : Component
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }

        public Vector3 lossyScale
        {
            get
            {
                if (parentValue == null) return localScale;
                Vector3 p = parentValue.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentValue == null) return localPosition;
                Vector3 s = parentValue.lossyScale;
                return parentValue.position + new Vector3(s.x * localPosition.x, s.y * localPosition.y, s.z * localPosition.z);
            }
            set
            {
                if (parentValue == null) { localPosition = value; return; }
                Vector3 s = parentValue.lossyScale;
                Vector3 d = value - parentValue.position;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentValue) return;
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Div(worldScale.x, p.x), Div(worldScale.y, p.y), Div(worldScale.z, p.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) Engine.HierarchyActiveChanged(gameObject, isActive);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// LookAt here turns the object only about the z axis, so that its x axis points at the
        /// target in the xy plane. Unity's LookAt turns the forward (z) axis toward the target.
        /// </summary>
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
        }

        // This object and everything below it, parents first.
        internal IEnumerable<GameObject> Walk()
        {
            yield return gameObject;
            foreach (Transform c in children.ToArray())
                foreach (GameObject g in c.Walk()) yield return g;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }
}
