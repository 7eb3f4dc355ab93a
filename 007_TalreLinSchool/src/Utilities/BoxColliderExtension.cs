using System.Collections.Generic;
using UnityEngine;

public static class BoxColliderExtension
{
    /// <summary>
    /// Resizes and recentres the box on the bounds of the renderers of the object.
    /// </summary>
    public static void FitWithRenderer(this BoxCollider _box, GameObject _go)
    {
        _box.FitWithRenderer(new List<GameObject> { _go });
    }

    /// <summary>
    /// Resizes and recentres the box on the joint bounds of the renderers of the objects.
    /// </summary>
    public static void FitWithRenderer(this BoxCollider _box, List<GameObject> _lGo)
    {
        bool any = false;
        Bounds bounds = new Bounds();
        foreach (var go in _lGo)
        {
            Bounds b = go.BoundsRender();
            if (!any)
            {
                bounds = b;
                any = true;
            }
            bounds.Encapsulate(b.min);
            bounds.Encapsulate(b.max);
        }
        if (!any)
        {
            return;
        }
        Vector3 size = _box.transform.InverseTransformVector(bounds.size);
        _box.size = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z));
        _box.center = _box.transform.InverseTransformPoint(bounds.center);
    }
}
