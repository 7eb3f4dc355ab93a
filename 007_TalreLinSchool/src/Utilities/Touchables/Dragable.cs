using System;
using UnityEngine;

/// <summary>
/// A touchable the finger drags around: it keeps the offset from where it was grabbed, keeps its
/// depth, stays inside m_BornBox when one is set, and reports each new position.
/// </summary>
public class Dragable : Touchable
{
    /// <summary>
    /// Set by the spawner, not serialized: without it the drag is free.
    /// </summary>
    public BoxCollider m_BornBox { get; set; }
    public Action<Vector3> m_OnNewPos;

    private Vector3 m_GrabOffset;

    internal override void DragStart()
    {
        // Taken from where the finger came down, so the object stays under the finger.
        m_GrabOffset = transform.position - MultiTouchMgr.Instance.TouchWorldAt(transform.position, true);
        base.DragStart();
    }

    internal override void Drag()
    {
        Vector3 pos = GetMyTouchPosition() + m_GrabOffset;
        pos.z = transform.position.z;
        if (m_BornBox != null)
        {
            Bounds born = m_BornBox.bounds;
            pos.x = Mathf.Clamp(pos.x, born.min.x, born.max.x);
            pos.y = Mathf.Clamp(pos.y, born.min.y, born.max.y);
        }
        transform.position = pos;
        m_OnNewPos?.Invoke(pos);
        base.Drag();
    }
}
