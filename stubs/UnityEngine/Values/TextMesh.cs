// Stand-in for Unity's legacy 3D text (TextMesh) and CustomRenderTexture: values kept, nothing drawn.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class CustomRenderTexture : Object
    {
        public void Initialize()
        {
        }

        // Runs the texture's shader count times; nothing to run here.
        public void Update(int count)
        {
        }
    }
}
