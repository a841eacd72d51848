// Stand-in for Unity's axis-aligned box (Bounds).
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    // Serialized as Unity does: fields only.
    [Serializable, JsonObject(MemberSerialization.Fields)]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size => extents * 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public override string ToString() => "Center: " + center + ", Extents: " + extents;
    }
}
