// Stand-in for the render pipeline's components (UnityEngine.Rendering Volume, URP camera data): values kept.
namespace UnityEngine.Rendering
{
    public class Volume : Behaviour
    {
        public float weight = 1f;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public enum AntialiasingMode
    {
        None = 0,
        FastApproximateAntialiasing = 1,
        SubpixelMorphologicalAntiAliasing = 2
    }

    public class UniversalAdditionalCameraData : Behaviour
    {
        public AntialiasingMode antialiasing { get; set; }
    }
}
