// Stand-in for Unity's 4D vector (Vector4).
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine
{
    // Serialized as Unity does: fields only.
    [Serializable, JsonObject(MemberSerialization.Fields)]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        /// <summary>
        /// Unlike Unity, nothing converts a Vector4 back to Vector3.
        /// </summary>
        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator Vector4(Vector3 v) => new Vector4(v.x, v.y, v.z, 0f);
        public static implicit operator Vector4(Vector2 v) => new Vector4(v.x, v.y, 0f, 0f);

        public override string ToString()
        {
            var c = CultureInfo.InvariantCulture;
            return "(" + x.ToString("F2", c) + ", " + y.ToString("F2", c) + ", " + z.ToString("F2", c) + ", " + w.ToString("F2", c) + ")";
        }
    }
}
