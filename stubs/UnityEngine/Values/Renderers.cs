// Stand-in for Unity's renderers (Renderer, SpriteRenderer, MeshRenderer), Sprite and SortingLayer: values kept, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        Material instance;
        MaterialPropertyBlock block;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(sortingLayerID); }
            set { sortingLayerID = SortingLayer.NameToID(value); }
        }

        // A renderer always has a material; a blank one stands in for the engine's default.
        public Material sharedMaterial
        {
            get { return shared ?? (shared = new Material()); }
            set { shared = value; }
        }

        // Reading gives this renderer its own copy of the shared material, made once.
        public Material material
        {
            get
            {
                if (instance == null || !ReferenceEquals(instance, shared))
                {
                    instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    shared = instance;
                }
                return instance;
            }
            set
            {
                shared = value;
                instance = value;
            }
        }

        public Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = properties == null ? null : properties.Copy();
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
    }

    // Sorting layers by name: "Default" is id 0, other names get the next id (and order value) when first named.
    public struct SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int i = names.IndexOf(name);
            if (i < 0)
            {
                names.Add(name);
                i = names.Count - 1;
            }
            return i;
        }

        public static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "";

        public static int GetLayerValueFromID(int id) => id;
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        // The inner UV rectangle (xMin, yMin, xMax, yMax); a blank sprite covers the whole texture.
        public static Vector4 GetInnerUV(Sprite sprite) => new Vector4(0f, 0f, 1f, 1f);
    }
}
