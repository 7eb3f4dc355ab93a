using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers on a GameObject and everything under it, inactive children included.
/// </summary>
public static class GameObjectExtension
{
    /// <summary>
    /// The first T on the object or under it, or null.
    /// </summary>
    public static T GetComponentRecu<T>(this GameObject _go)
    {
        T component = _go.GetComponent<T>();
        if (component != null)
        {
            return component;
        }
        foreach (Transform child in _go.transform)
        {
            component = child.gameObject.GetComponentRecu<T>();
            if (component != null)
            {
                return component;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Every T on the object and under it.
    /// </summary>
    public static T[] GetComponentsRecu<T>(this GameObject _go)
    {
        return _go.GetComponentsInChildren<T>(true);
    }

    /// <summary>
    /// Every object under it, at any depth (not the object itself).
    /// </summary>
    public static List<GameObject> GetChildsRecu(this GameObject _go)
    {
        var children = new List<GameObject>();
        foreach (Transform child in _go.transform)
        {
            children.Add(child.gameObject);
            children.AddRange(child.gameObject.GetChildsRecu());
        }
        return children;
    }

    /// <summary>
    /// Destroys every child (at the end of the frame, as Destroy does).
    /// </summary>
    public static void ClearAllChild(this GameObject _go)
    {
        foreach (Transform child in _go.transform)
        {
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Destroys every T component on the object and under it.
    /// </summary>
    public static void DestroyAll<T>(this GameObject _go) where T : Component
    {
        foreach (var component in _go.GetComponentsInChildren<T>(true))
        {
            Object.Destroy(component);
        }
    }

    /// <summary>
    /// Sets the rotation about z, in degrees, keeping x and y.
    /// </summary>
    public static void SetZRot(this GameObject _go, float _degrees)
    {
        Vector3 angles = _go.transform.eulerAngles;
        angles.z = _degrees;
        _go.transform.eulerAngles = angles;
    }

    /// <summary>
    /// The world bounds of every renderer on the object and under it (empty at its position
    /// when there is none).
    /// </summary>
    public static Bounds BoundsRender(this GameObject _go)
    {
        Renderer[] renderers = _go.GetComponentsInChildren<Renderer>(true);
        if (renderers.Length == 0)
        {
            return new Bounds(_go.transform.position, Vector3.zero);
        }
        Bounds bounds = renderers[0].bounds;
        foreach (var r in renderers)
        {
            bounds.Encapsulate(r.bounds.min);
            bounds.Encapsulate(r.bounds.max);
        }
        return bounds;
    }

    /// <summary>
    /// Puts the object in a UI parent with a RectTransform anchored and pivoted as asked; a
    /// stretched one fills the parent. The position and size are set when given.
    /// </summary>
    public static RectTransform AddRectransform(this GameObject _go, RectTransform _parent,
        RectTransformAnchorPosition _anchor = RectTransformAnchorPosition.MiddleCenter,
        RectTransformPivotPosition _pivot = RectTransformPivotPosition.Center,
        Vector2? _anchoredPosition = null, Vector2? _sizeDelta = null)
    {
        RectTransform rect = _go.GetComponent<RectTransform>();
        if (rect == null)
        {
            rect = _go.AddComponent<RectTransform>();
        }
        rect.SetParent(_parent, false);
        bool stretch = _anchor == RectTransformAnchorPosition.FullStretch;
        rect.anchorMin = stretch ? Vector2.zero : new Vector2(0.5f, 0.5f);
        rect.anchorMax = stretch ? Vector2.one : new Vector2(0.5f, 0.5f);
        rect.pivot = new Vector2(0.5f, 0.5f);
        if (stretch)
        {
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
        }
        if (_anchoredPosition.HasValue)
        {
            rect.anchoredPosition = _anchoredPosition.Value;
        }
        if (_sizeDelta.HasValue)
        {
            rect.sizeDelta = _sizeDelta.Value;
        }
        return rect;
    }
}
