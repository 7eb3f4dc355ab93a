// Stand-in for the Unity UI Extensions package (UnityEngine.UI.Extensions): the canvas a rect transform is drawn in.
namespace UnityEngine.UI.Extensions
{
    public static class RectTransformExtension
    {
        public static Canvas GetParentCanvas(this RectTransform rt)
        {
            return rt.GetComponentInParent<Canvas>();
        }
    }
}
