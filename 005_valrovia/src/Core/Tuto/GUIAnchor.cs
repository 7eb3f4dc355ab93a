using UnityEngine;

/// <summary>
/// Keeps its object at a viewport position of a camera (the main camera unless one is set):
/// x and y from 0 to 1 across the view, z the distance in front of the camera.
/// </summary>
public class GUIAnchor : MonoBehaviour
{
    public Vector3 m_ViewportPosition = new Vector3(0.5f, 0.5f, 1f);
    private Camera m_Camera;

    /// <summary>
    /// The main camera unless another one is set.
    /// </summary>
    public Camera m_Cam
    {
        get { return m_Camera != null ? m_Camera : Camera.main; }
        set { m_Camera = value; }
    }

    void Awake()
    {
        RefreshPos();
    }

    void LateUpdate()
    {
        RefreshPos();
    }

    public void RefreshPos()
    {
        Camera cam = m_Cam;
        if (cam != null)
        {
            transform.position = cam.ViewportToWorldPoint(m_ViewportPosition);
        }
    }
}
