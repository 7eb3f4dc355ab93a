using System;
using UnityEngine;

/// <summary>
/// Something the finger (or the mouse) can touch through one of its colliders. MultiTouchMgr
/// finds it under the finger and tells it: touch down, drag start, drag (every frame the finger
/// is held after moving), drag end and touch up. Subclasses override OnTouchDown/OnTouchUp;
/// others listen to the events. A disabled touchable is not touched.
/// </summary>
public class Touchable : MonoBehaviour
{
    public Action m_TouchDown;
    public Action m_TouchUp;
    public Action m_DraggedStart;
    public Action m_Dragged;
    public Action m_DraggedEnd;

    /// <summary>
    /// Released without having been dragged.
    /// </summary>
    public Action<Touchable> m_ClickedUpTch;
    public Action<Touchable> m_DraggedStartTch;

    public virtual void OnTouchDown()
    {
    }

    public virtual void OnTouchUp()
    {
    }

    /// <summary>
    /// Called by MultiTouchMgr every frame while the touchable is enabled.
    /// </summary>
    public virtual void ManualUpdate()
    {
    }

    /// <summary>
    /// The object this touchable stands for: itself, unless a handle says otherwise.
    /// </summary>
    public virtual GameObject GetRoot()
    {
        return gameObject;
    }

    /// <summary>
    /// Where the finger touches, in world space at this object's depth.
    /// </summary>
    public Vector3 GetMyTouchPosition()
    {
        return MultiTouchMgr.Instance.TouchWorldAt(transform.position);
    }

    /// <summary>
    /// Lets go of the finger now on this touchable: it gets no more events from that touch.
    /// </summary>
    public void Stop()
    {
        MultiTouchMgr.Forget(this, true);
    }

    protected void OnEnable()
    {
        MultiTouchMgr.Instance.Register(this);
    }

    protected void OnDisable()
    {
        MultiTouchMgr.Forget(this, false);
    }

    protected virtual void OnDestroy()
    {
        MultiTouchMgr.Forget(this, false);
    }

    internal void TouchDown()
    {
        OnTouchDown();
        m_TouchDown?.Invoke();
    }

    internal virtual void DragStart()
    {
        m_DraggedStart?.Invoke();
        m_DraggedStartTch?.Invoke(this);
    }

    internal virtual void Drag()
    {
        m_Dragged?.Invoke();
    }

    internal void TouchUp(bool _dragged)
    {
        if (_dragged)
        {
            m_DraggedEnd?.Invoke();
        }
        OnTouchUp();
        m_TouchUp?.Invoke();
        if (!_dragged)
        {
            m_ClickedUpTch?.Invoke(this);
        }
    }
}
