using UnityEngine;

/// <summary>
/// A pixel position in a signal: whole x and y.
/// </summary>
public struct P2i
{
    public int x;
    public int y;

    public P2i(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Rounds down to the pixel that holds the point.
    /// </summary>
    public static explicit operator P2i(Vector2 v)
    {
        return new P2i(Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y));
    }

    public static P2i operator +(P2i a, P2i b)
    {
        return new P2i(a.x + b.x, a.y + b.y);
    }

    public static P2i operator -(P2i a, P2i b)
    {
        return new P2i(a.x - b.x, a.y - b.y);
    }

    public static implicit operator Vector2(P2i p)
    {
        return new Vector2(p.x, p.y);
    }
}
