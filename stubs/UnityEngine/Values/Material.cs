// Stand-in for Unity's Material, Shader and MaterialPropertyBlock: property values kept and read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTextureOffset = source.mainTextureOffset;
            enableInstancing = source.enableInstancing;
            foreach (var kv in source.values)
            {
                values[kv.Key] = kv.Value;
            }
        }

        public Shader shader { get; set; }
        public bool enableInstancing { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetVector(string name, Vector4 value) => values[name] = value;

        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public Color GetColor(string name) => values.TryGetValue(name, out object v) && v is Color c ? c : Color.white;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unity's Shader.Find gives null when no shader has that name; this stub never gives null,
        /// returning a new Shader with the name on every call.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class MaterialPropertyBlock
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.clear;

        internal MaterialPropertyBlock Copy()
        {
            var b = new MaterialPropertyBlock();
            b.CopyFrom(this);
            return b;
        }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            colors = other == null ? new Dictionary<string, Color>() : new Dictionary<string, Color>(other.colors);
        }
    }
}
