using UnityEngine;

public static class RendererExtension
{
    /// <summary>
    /// The renderer's own material, to change it without touching the shared one.
    /// </summary>
    public static Material GetMat(this Renderer _renderer)
    {
        return _renderer.material;
    }
}
