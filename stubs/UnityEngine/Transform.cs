// Stand-in for the Unity engine (not the real engine): Transform and RectTransform as plain local values composed through the parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps local position, rotation, Euler angles and scale as plain fields and derives world
    /// values up the parent chain. SetParent refuses its own descendants, moves the transform
    /// between child lists or the scene root list, and can reset the locals so the world pose
    /// stays.
    /// </summary>
    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 mLocalPosition, mLocalEuler, mLocalScale = Vector3.one;
        internal Quaternion mLocalRotation = Quaternion.identity;

        internal void CopyLocal(Transform o)
        {
            mLocalPosition = o.mLocalPosition; mLocalEuler = o.mLocalEuler; mLocalScale = o.mLocalScale; mLocalRotation = o.mLocalRotation;
            if (this is RectTransform a && o is RectTransform b) a.sizeDelta = b.sizeDelta;
        }

        public Transform parent { get => mParent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t != null; t = t.mParent)
                if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: " + name + " cannot be its own ancestor"); return; }
            var go = mGameObject;
            bool before = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation, oldLocal = mLocalRotation;
            Vector3 oldEuler = mLocalEuler;
            if (mParent != null) mParent.children.Remove(this); else Scene.roots.Remove(go);
            mParent = p;
            // Re-attaching (even to the same parent) makes it the last sibling.
            if (p != null) p.children.Add(this); else if (!go.isAsset) Scene.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var r = mLocalRotation;
                if (r.x == oldLocal.x && r.y == oldLocal.y && r.z == oldLocal.z && r.w == oldLocal.w) mLocalEuler = oldEuler;
                var ps = p == null ? Vector3.one : p.lossyScale;
                mLocalScale = new Vector3(ps.x != 0 ? ws.x / ps.x : mLocalScale.x, ps.y != 0 ? ws.y / ps.y : mLocalScale.y, ps.z != 0 ? ws.z / ps.z : mLocalScale.z);
            }
            Scene.ActiveChanged(go, before);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new System.ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds: " + name + " has " + children.Count + " children");
            return children[index];
        }

        // Path of child names, inactive children included.
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var ch in t.children) if (ch.name == part) { next = ch; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get => mLocalPosition; set => mLocalPosition = value; }
        public Vector3 localScale { get => mLocalScale; set => mLocalScale = value; }
        public Quaternion localRotation { get => mLocalRotation; set { mLocalRotation = value; mLocalEuler = value.eulerAngles; } }
        // The Euler angles that were set are kept and read back (normalised to 0..360).
        public Vector3 localEulerAngles
        {
            get => mLocalEuler;
            set { mLocalEuler = new Vector3(Mathf.Repeat360(value.x), Mathf.Repeat360(value.y), Mathf.Repeat360(value.z)); mLocalRotation = Quaternion.Euler(value); }
        }

        bool ParentUnrotated { get { if (mParent == null) return true; var q = mParent.rotation; return q.x == 0 && q.y == 0 && q.z == 0; } }

        public Vector3 position
        {
            get => mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition);
            set => mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation;
            set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }
        public Vector3 eulerAngles
        {
            get => ParentUnrotated ? mLocalEuler : rotation.eulerAngles;
            set { if (ParentUnrotated) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
        }
        public Vector3 lossyScale => mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        // Space.Self: moves by rotation * v; scale is ignored.
        public void Translate(Vector3 translation) => position += rotation * translation;

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, p);
            return mParent == null ? local : mParent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = mParent == null ? p : mParent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(mLocalRotation) * (local - mLocalPosition);
            var s = mLocalScale;
            return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        /// <summary>
        /// Unity derives rect from anchors and pivot. Here it is always sizeDelta centred on the
        /// origin, which matches Unity only for a centred pivot with anchors that meet.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
