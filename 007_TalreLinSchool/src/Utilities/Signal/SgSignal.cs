using System;

/// <summary>
/// A width x height grid of values (a bitmap when T is a colour), stored row by row from the bottom-left.
/// </summary>
public class SgSignal<T>
{
    private readonly int width;
    private readonly int height;
    private T[] values;

    public SgSignal(int w, int h)
    {
        width = w;
        height = h;
        values = new T[w * h];
    }

    public int GetWidth()
    {
        return width;
    }

    public int GetHeight()
    {
        return height;
    }

    public T Get(int x, int y)
    {
        return values[y * width + x];
    }

    /// <summary>
    /// Sets every value; with a mask, only where the mask is true.
    /// </summary>
    public void SetAll(T value, SgSignal<bool> mask)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (mask == null || mask.values[i])
            {
                values[i] = value;
            }
        }
    }

    /// <summary>
    /// Copies these values into target (same size).
    /// </summary>
    public void Copy(ref SgSignal<T> target)
    {
        Array.Copy(values, target.values, values.Length);
    }

    /// <summary>
    /// Sets the values whose pixel centre lies within radius of center; the parts outside the grid are skipped.
    /// </summary>
    public void SetDisk(P2i center, float radius, T value)
    {
        int r = (int)Math.Ceiling(radius);
        for (int y = Math.Max(0, center.y - r); y <= Math.Min(height - 1, center.y + r); y++)
        {
            for (int x = Math.Max(0, center.x - r); x <= Math.Min(width - 1, center.x + r); x++)
            {
                float dx = x - center.x;
                float dy = y - center.y;
                if (dx * dx + dy * dy <= radius * radius)
                {
                    values[y * width + x] = value;
                }
            }
        }
    }

    /// <summary>
    /// Sets the values inside the rectangle (x, y from the bottom-left, width x height); the parts outside the grid are skipped.
    /// </summary>
    public void SetRect(UnityEngine.Rect rect, T value)
    {
        for (int y = Math.Max(0, (int)rect.y); y < Math.Min(height, (int)(rect.y + rect.height)); y++)
        {
            for (int x = Math.Max(0, (int)rect.x); x < Math.Min(width, (int)(rect.x + rect.width)); x++)
            {
                values[y * width + x] = value;
            }
        }
    }

    /// <summary>
    /// Sets the values whose pixel centre lies within width/2 of the segment a-b (a stroke with round ends); the parts
    /// outside the grid are skipped.
    /// </summary>
    public void SetCapsule(P2i a, P2i b, float lineWidth, T value)
    {
        float radius = lineWidth / 2;
        int r = (int)Math.Ceiling(radius);
        float abx = b.x - a.x;
        float aby = b.y - a.y;
        float length2 = abx * abx + aby * aby;
        for (int y = Math.Max(0, Math.Min(a.y, b.y) - r); y <= Math.Min(height - 1, Math.Max(a.y, b.y) + r); y++)
        {
            for (int x = Math.Max(0, Math.Min(a.x, b.x) - r); x <= Math.Min(width - 1, Math.Max(a.x, b.x) + r); x++)
            {
                float t = length2 == 0 ? 0 : Math.Clamp(((x - a.x) * abx + (y - a.y) * aby) / length2, 0, 1);
                float dx = x - (a.x + t * abx);
                float dy = y - (a.y + t * aby);
                if (dx * dx + dy * dy <= radius * radius)
                {
                    values[y * width + x] = value;
                }
            }
        }
    }
}
