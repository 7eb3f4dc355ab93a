using UnityEngine;

public static class RectTransformExtension
{
    /// <summary>
    /// A point of a rectangle: its centre, the middle of one side, or (Free) a point given as a
    /// share of its width and height from the bottom-left corner.
    /// </summary>
    public enum AnchorPosition { Center, Top, Bottom, Left, Right, Free }

    /// <summary>
    /// That point of the rectangle in world space; a side point is pushed out from the side by
    /// <paramref name="_decal"/>.
    /// </summary>
    public static Vector2 GetPosition(this RectTransform _rect, AnchorPosition _anchor, float _decal, Vector2 _percentIfFree)
    {
        var corners = new Vector3[4];
        _rect.GetWorldCorners(corners);
        Vector2 min = corners[0];
        Vector2 max = corners[2];
        Vector2 center = (min + max) * 0.5f;
        switch (_anchor)
        {
            case AnchorPosition.Top: return new Vector2(center.x, max.y + _decal);
            case AnchorPosition.Bottom: return new Vector2(center.x, min.y - _decal);
            case AnchorPosition.Left: return new Vector2(min.x - _decal, center.y);
            case AnchorPosition.Right: return new Vector2(max.x + _decal, center.y);
            case AnchorPosition.Free: return new Vector2(Mathf.Lerp(min.x, max.x, _percentIfFree.x), Mathf.Lerp(min.y, max.y, _percentIfFree.y));
            default: return center;
        }
    }
}
