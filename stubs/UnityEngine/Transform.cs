// Stand-in for UnityEngine.Transform (and RectTransform): the hierarchy and position, rotation and
// scale, local and world.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform parentRef;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentRef;
            set => SetParent(value, true);
        }
        public Transform root => parentRef == null ? this : parentRef.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            parentRef?.children.Remove(this);
            parentRef = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.ParentChanged(gameObject, wasActive);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Vector3 position
        {
            get => parentRef == null ? localPosition : parentRef.TransformPoint(localPosition);
            set => localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentRef == null ? localRotation : parentRef.rotation * localRotation;
            set => localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }
        public Vector3 lossyScale => parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale);
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        public void Translate(Vector3 t) => Translate(t, Space.Self);
        public void Translate(Vector3 t, Space relativeTo)
        {
            if (relativeTo == Space.World) position += t;
            else position += rotation * t;
        }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                cur = cur.children.FirstOrDefault(c => c.gameObject.name == part);
                if (cur == null) return null;
            }
            return cur;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }
        public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !gameObject.activeInHierarchy && !gameObject.isAsset) return new T[0];
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeSelf) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (var c in t.children) Collect(c, includeInactive, list);
        }
        /// <summary>
        /// Inactive parents are searched too, unlike Unity's GetComponentInParent, which by default
        /// skips inactive objects.
        /// </summary>
        public new T GetComponentInParent<T>()
        {
            for (var t = this; t != null; t = t.parentRef)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        // bottom-left, top-left, top-right, bottom-right, around the centre
        public void GetWorldCorners(Vector3[] corners)
        {
            // sizeDelta is taken as the whole rect, with the pivot at its centre. In Unity that
            // holds only when the anchors meet at one point and the pivot is centred.
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            corners[0] = TransformPoint(new Vector3(-w, -h, 0));
            corners[1] = TransformPoint(new Vector3(-w, h, 0));
            corners[2] = TransformPoint(new Vector3(w, h, 0));
            corners[3] = TransformPoint(new Vector3(w, -h, 0));
        }
    }
}
