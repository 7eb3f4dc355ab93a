using UnityEngine;

/// <summary>
/// Set one coordinate of a transform; find a child by name.
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// Direct: the children only. Recursive: at any depth, breadth first.
    /// </summary>
    public enum SearchType { Direct, Recursive }

    public static void SetX(this Transform _t, float _x)
    {
        Vector3 p = _t.position;
        p.x = _x;
        _t.position = p;
    }

    public static void SetY(this Transform _t, float _y)
    {
        Vector3 p = _t.position;
        p.y = _y;
        _t.position = p;
    }

    public static void SetZ(this Transform _t, float _z)
    {
        Vector3 p = _t.position;
        p.z = _z;
        _t.position = p;
    }

    public static void SetLocalX(this Transform _t, float _x)
    {
        Vector3 p = _t.localPosition;
        p.x = _x;
        _t.localPosition = p;
    }

    public static void SetLocalZ(this Transform _t, float _z)
    {
        Vector3 p = _t.localPosition;
        p.z = _z;
        _t.localPosition = p;
    }

    /// <summary>
    /// The first child of that name, or null.
    /// </summary>
    public static Transform FindInChildren(this Transform _t, string _name, SearchType _search)
    {
        foreach (Transform child in _t)
        {
            if (child.name == _name)
            {
                return child;
            }
        }
        if (_search == SearchType.Recursive)
        {
            foreach (Transform child in _t)
            {
                Transform found = child.FindInChildren(_name, _search);
                if (found != null)
                {
                    return found;
                }
            }
        }
        return null;
    }
}
