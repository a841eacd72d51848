// Stand-in for Unity's Transform (local TRS, parent/child hierarchy, world math), RectTransform and Space.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = new Vector3(1f, 1f, 1f);
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        // ---- Hierarchy ----

        public Transform parent
        {
            get => parentValue;
            set => SetParent(value, true);
        }

        public Transform root => parentValue == null ? this : parentValue.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue)
            {
                return;
            }
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("Cannot make a transform a child of itself or of its own child.");
                return;
            }
            Vector3 pos = position, scl = lossyScale;
            Quaternion rot = rotation;
            bool before = go.activeInHierarchy;
            SceneManagement.SceneData formerScene = root.gameObject.sceneData;
            LinkParent(p);
            if (p == null)
            {
                go.sceneData = formerScene;
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
                localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
            }
            World.ActivationChanged(go, before);
        }

        internal void LinkParent(Transform p)
        {
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
        }

        public bool IsChildOf(Transform p) => this == p || (parentValue != null && parentValue.IsChildOf(p));

        // Path of child names ("a/b"); inactive children are found too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t?.children.Find(c => c.name == part && !c.destroyed);
            }
            return t;
        }

        public int GetSiblingIndex()
        {
            if (parentValue != null)
            {
                return parentValue.children.IndexOf(this);
            }
            return World.objects.FindAll(g => g.transform.parentValue == null && g.sceneData == go.sceneData).IndexOf(go);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform, one with no parent, is left unchanged. Unity instead moves a root
            // object within its scene's root order, which is the order GetSiblingIndex reads.
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
                parentValue.children.Insert(Math.Max(0, Math.Min(index, parentValue.children.Count)), this);
            }
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // Swaps this transform for another kind (RectTransform), keeping values, parent and children.
        internal void ReplaceWith(Transform t)
        {
            t.go = go;
            t.localPos = localPos;
            t.localRot = localRot;
            t.localScl = localScl;
            t.parentValue = parentValue;
            if (parentValue != null)
            {
                parentValue.children[parentValue.children.IndexOf(this)] = t;
            }
            foreach (Transform c in children)
            {
                c.parentValue = t;
                t.children.Add(c);
            }
            children.Clear();
            parentValue = null;
            go.components[0] = t;
            destroyed = true;
        }

        // ---- Local and world values ----

        public Vector3 localPosition
        {
            get => localPos;
            set => localPos = value;
        }

        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value;
        }

        public Vector3 localScale
        {
            get => localScl;
            set => localScl = value;
        }

        public Vector3 localEulerAngles
        {
            get => localRot.eulerAngles;
            set => localRot = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => parentValue == null ? localPos : parentValue.TransformPoint(localPos);
            set => localPos = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRot : parentValue.rotation * localRot;
            set => localRot = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// This multiplies the parent chain's local scales one axis at a time and ignores rotation.
        /// Under a rotated parent with non-uniform scale, Unity's lossyScale can differ from this
        /// value.
        /// </summary>
        public Vector3 lossyScale => parentValue == null ? localScl : Vector3.Scale(parentValue.lossyScale, localScl);

        public Vector3 right => rotation * new Vector3(1f, 0f, 0f);

        public Vector3 up => rotation * new Vector3(0f, 1f, 0f);

        public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localRot * Vector3.Scale(localScl, p) + localPos;
            return parentValue == null ? v : parentValue.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRot) * ((parentValue == null ? p : parentValue.InverseTransformPoint(p)) - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        // ---- Movement ----

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.Self ? TransformDirection(translation) : translation;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);

        public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRot = localRot * Quaternion.Euler(eulers);
            }
            else
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
        }

        public void LookAt(Transform target) => LookAt(target.position);

        // Forward towards the point, world up kept up (no roll).
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 f = worldPosition - position;
            if (f.sqrMagnitude > 1e-12f)
            {
                f = f.normalized;
                float pitch = -(float)Math.Asin(Math.Max(-1f, Math.Min(1f, f.y))) * Mathf.Rad2Deg;
                float yaw = (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg;
                rotation = Quaternion.Euler(pitch, yaw, 0f);
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>
        /// The rect is built from sizeDelta and pivot alone. In Unity, when anchorMin and anchorMax
        /// differ, rect also depends on the anchors and the parent's size, so this matches Unity
        /// only when the two anchors coincide.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
