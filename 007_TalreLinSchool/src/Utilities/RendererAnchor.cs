using UnityEngine;

/// <summary>
/// Lays out the renderers under it so that the point m_Anchor of their joint bounds (0 to 1 on
/// each axis; the centre by default) sits on this object's position. Compute after changing
/// what is under it.
/// </summary>
public class RendererAnchor : MonoBehaviour
{
    public Vector2 m_Anchor = new Vector2(0.5f, 0.5f);

    public void Compute()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        if (renderers.Length == 0)
        {
            return;
        }
        Vector3 min = renderers[0].bounds.min;
        Vector3 max = renderers[0].bounds.max;
        foreach (var r in renderers)
        {
            min = Vector3.Min(min, r.bounds.min);
            max = Vector3.Max(max, r.bounds.max);
        }
        Vector3 anchor = new Vector3(Mathf.Lerp(min.x, max.x, m_Anchor.x), Mathf.Lerp(min.y, max.y, m_Anchor.y), transform.position.z);
        Vector3 delta = transform.position - anchor;
        foreach (Transform child in transform)
        {
            child.position += delta;
        }
    }
}
