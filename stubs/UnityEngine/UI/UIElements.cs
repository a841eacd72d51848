// Stand-in for UnityEngine.UIElements: the namespace that CameraManager.cs imports; nothing in it is called.
namespace UnityEngine.UIElements
{
    public class VisualElement
    {
    }
}
