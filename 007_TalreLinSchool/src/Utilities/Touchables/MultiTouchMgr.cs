using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the fingers (or the mouse when no finger is down) each frame, finds the touchable under
/// the first finger through the main camera (3D colliders first, then 2D ones) and tells it what
/// the finger does. There is one for the whole run; it is made when first needed.
/// </summary>
public class MultiTouchMgr : MonoBehaviour
{
    /// <summary>
    /// Idle: no finger. DOWN: a finger came down this frame. Presing: held still. MOVE: the held
    /// finger has just moved far enough to drag. Dragging: the following frames of that drag.
    /// UP: the last finger left this frame.
    /// </summary>
    public enum TouchState { Idle, DOWN, Presing, MOVE, Dragging, UP }

    /// <summary>
    /// While set, a new touch reaches no touchable.
    /// </summary>
    public bool m_BlockInput;

    public TouchState CurrentState { get; private set; }

    /// <summary>
    /// The touchable held by the first finger, or null.
    /// </summary>
    public Touchable CurrentTouchable { get; private set; }

    private static MultiTouchMgr s_Instance;
    private readonly List<Touchable> m_LTouchable = new List<Touchable>();
    private readonly List<Vector3> m_LTouchPos = new List<Vector3>();
    private Vector3 m_DownPos;
    private bool m_Held;

    /// <summary>
    /// The finger must travel this share of the screen height before a press becomes a drag.
    /// </summary>
    private const float DragThreshold = 0.01f;

    public static MultiTouchMgr Instance
    {
        get
        {
            if (s_Instance == null)
            {
                var go = new GameObject("MultiTouchMgr");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<MultiTouchMgr>();
            }
            return s_Instance;
        }
    }

    public int GetTouchCount()
    {
        return m_LTouchPos.Count;
    }

    /// <summary>
    /// Screen position of the finger of that index.
    /// </summary>
    public Vector3 GetTouchPosFromIdx(int _idx)
    {
        return m_LTouchPos[_idx];
    }

    /// <summary>
    /// Screen position of the first finger (or of the mouse).
    /// </summary>
    public Vector3 MousePosition()
    {
        return m_LTouchPos.Count > 0 ? m_LTouchPos[0] : Input.mousePosition;
    }

    /// <summary>
    /// The first finger in world space, at the main camera's depth.
    /// </summary>
    public Vector3 MouseWorld()
    {
        Camera cam = Camera.main;
        return cam != null ? cam.ScreenToWorldPoint(MousePosition()) : MousePosition();
    }

    /// <summary>
    /// The first finger (or where it came down) in world space, at the depth of a world point.
    /// </summary>
    internal Vector3 TouchWorldAt(Vector3 _worldDepth, bool _whereItCameDown = false)
    {
        Vector3 screen = _whereItCameDown ? m_DownPos : MousePosition();
        Camera cam = Camera.main;
        if (cam == null)
        {
            return screen;
        }
        screen.z = cam.WorldToScreenPoint(_worldDepth).z;
        return cam.ScreenToWorldPoint(screen);
    }

    internal void Register(Touchable _touchable)
    {
        if (!m_LTouchable.Contains(_touchable))
        {
            m_LTouchable.Add(_touchable);
        }
    }

    /// <summary>
    /// Drops the touchable; with release only, just lets go of its touch. Makes no manager.
    /// </summary>
    internal static void Forget(Touchable _touchable, bool _releaseOnly)
    {
        if (s_Instance == null)
        {
            return;
        }
        if (!_releaseOnly)
        {
            s_Instance.m_LTouchable.Remove(_touchable);
        }
        if (s_Instance.CurrentTouchable == _touchable)
        {
            s_Instance.CurrentTouchable = null;
        }
    }

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
    }

    void Update()
    {
        ReadTouches();
        bool held = m_LTouchPos.Count > 0;
        if (held && !m_Held)
        {
            CurrentState = TouchState.DOWN;
            m_DownPos = m_LTouchPos[0];
            CurrentTouchable = m_BlockInput ? null : FindTouchable(m_DownPos);
            if (CurrentTouchable != null)
            {
                CurrentTouchable.TouchDown();
            }
        }
        else if (held)
        {
            if (CurrentState == TouchState.DOWN || CurrentState == TouchState.Presing)
            {
                bool moved = (m_LTouchPos[0] - m_DownPos).magnitude > DragThreshold * Screen.height;
                CurrentState = moved ? TouchState.MOVE : TouchState.Presing;
                if (moved && CurrentTouchable != null)
                {
                    CurrentTouchable.DragStart();
                }
            }
            else
            {
                CurrentState = TouchState.Dragging;
            }
            if ((CurrentState == TouchState.MOVE || CurrentState == TouchState.Dragging) && CurrentTouchable != null)
            {
                CurrentTouchable.Drag();
            }
        }
        else if (m_Held)
        {
            bool dragged = CurrentState == TouchState.MOVE || CurrentState == TouchState.Dragging;
            CurrentState = TouchState.UP;
            Touchable released = CurrentTouchable;
            CurrentTouchable = null;
            if (released != null)
            {
                released.TouchUp(dragged);
            }
        }
        else
        {
            CurrentState = TouchState.Idle;
        }
        m_Held = held;

        foreach (var touchable in m_LTouchable.ToArray())
        {
            if (touchable != null && touchable.enabled)
            {
                touchable.ManualUpdate();
            }
        }
    }

    private void ReadTouches()
    {
        m_LTouchPos.Clear();
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase != TouchPhase.Ended)
                {
                    m_LTouchPos.Add(touch.position);
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            m_LTouchPos.Add(Input.mousePosition);
        }
    }

    private Touchable FindTouchable(Vector3 _screenPos)
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return null;
        }
        RaycastHit hit;
        if (Physics.Raycast(cam.ScreenPointToRay(_screenPos), out hit, 10000f, ~0))
        {
            Touchable touchable = hit.collider.GetComponentInParent<Touchable>();
            if (touchable != null && touchable.enabled)
            {
                return touchable;
            }
        }
        RaycastHit2D hit2D = Physics2D.Raycast(cam.ScreenToWorldPoint(_screenPos), Vector2.zero);
        if (hit2D.collider != null)
        {
            Touchable touchable = hit2D.collider.GetComponentInParent<Touchable>();
            if (touchable != null && touchable.enabled)
            {
                return touchable;
            }
        }
        return null;
    }
}
