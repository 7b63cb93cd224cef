// Stand-in for UnityEngine (Unity's engine API): Transform with a real parent/child hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT ? parentT.TransformPoint(lp) : lp;
            set => lp = parentT ? parentT.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parentT ? parentT.rotation * lr : lr;
            set => lr = parentT ? Quaternion.Inverse(parentT.rotation) * value : value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = Lossy();
            var rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            if (p != null) { p.children.Add(this); if (p.go.isAsset) go.MakeAsset(); }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                ls = p ? Div(scale, p.Lossy()) : scale;
            }
            go.SyncTree();
        }

        /// <summary>
        /// Multiplies scales axis by axis up the parent chain and ignores rotation. Unity's
        /// lossyScale comes from the world matrix, so the two can differ under a rotated parent
        /// with non-uniform scale.
        /// </summary>
        Vector3 Lossy() => parentT ? Vector3.Scale(parentT.Lossy(), ls) : ls;

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

        public Vector3 TransformPoint(Vector3 position)
        {
            var v = lp + lr * Vector3.Scale(ls, position);
            return parentT ? parentT.TransformPoint(v) : v;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var v = parentT ? parentT.InverseTransformPoint(position) : position;
            return Div(Quaternion.Inverse(lr) * (v - lp), ls);
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            var v = lr * Vector3.Scale(ls, vector);
            return parentT ? parentT.TransformVector(v) : v;
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            var v = parentT ? parentT.InverseTransformVector(vector) : vector;
            return Div(Quaternion.Inverse(lr) * v, ls);
        }
    }
}
