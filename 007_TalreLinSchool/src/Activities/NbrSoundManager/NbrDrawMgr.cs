using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The digit-tracing area (a unit square, -0.5..0.5, scaled by its owner): it shows the guide of a number (points spaced by
/// the tutor distance, the tutor trail waiting at its start) and follows the finger (the finger trail); the number is traced
/// once the finger has passed, in order, within m_Sensitivity of every point of its strokes. Its owner updates it.
/// </summary>
public class NbrDrawMgr : MonoBehaviour
{
    public float m_Sensitivity = 0.2f;
    public float m_Tutor_Speed = 1.0f;

    /// <summary>
    /// Each digit's strokes, written as one line in the unit square, from where the pen starts.
    /// </summary>
    internal static readonly Vector2[][] s_Digits =
    {
        new[] { new Vector2(0, 0.45f), new Vector2(-0.3f, 0.25f), new Vector2(-0.3f, -0.25f), new Vector2(0, -0.45f), new Vector2(0.3f, -0.25f), new Vector2(0.3f, 0.25f), new Vector2(0, 0.45f) },
        new[] { new Vector2(0, 0.45f), new Vector2(0, -0.45f) },
        new[] { new Vector2(-0.3f, 0.25f), new Vector2(-0.15f, 0.42f), new Vector2(0.15f, 0.42f), new Vector2(0.3f, 0.25f), new Vector2(0.25f, 0.05f), new Vector2(-0.3f, -0.45f), new Vector2(0.3f, -0.45f) },
        new[] { new Vector2(-0.3f, 0.35f), new Vector2(0, 0.45f), new Vector2(0.3f, 0.3f), new Vector2(0.05f, 0.05f), new Vector2(0.3f, -0.2f), new Vector2(0, -0.45f), new Vector2(-0.3f, -0.35f) },
        new[] { new Vector2(0.15f, -0.45f), new Vector2(0.15f, 0.45f), new Vector2(-0.3f, -0.15f), new Vector2(0.35f, -0.15f) },
        new[] { new Vector2(0.3f, 0.45f), new Vector2(-0.25f, 0.45f), new Vector2(-0.3f, 0.05f), new Vector2(0.2f, 0.05f), new Vector2(0.3f, -0.25f), new Vector2(0, -0.45f), new Vector2(-0.3f, -0.35f) },
        new[] { new Vector2(0.25f, 0.45f), new Vector2(-0.25f, 0), new Vector2(-0.25f, -0.3f), new Vector2(0, -0.45f), new Vector2(0.25f, -0.3f), new Vector2(0.2f, -0.05f), new Vector2(-0.25f, -0.1f) },
        new[] { new Vector2(-0.3f, 0.45f), new Vector2(0.3f, 0.45f), new Vector2(-0.1f, -0.45f) },
        new[] { new Vector2(0, 0), new Vector2(0.25f, 0.25f), new Vector2(0, 0.45f), new Vector2(-0.25f, 0.25f), new Vector2(0, 0), new Vector2(0.3f, -0.22f), new Vector2(0, -0.45f), new Vector2(-0.3f, -0.22f), new Vector2(0, 0) },
        new[] { new Vector2(0.25f, 0.2f), new Vector2(0, 0.45f), new Vector2(-0.25f, 0.2f), new Vector2(0, 0), new Vector2(0.25f, 0.2f), new Vector2(0.15f, -0.45f) },
    };

    private readonly List<Vector2> m_Path = new List<Vector2>();
    private readonly List<Vector2> m_Guide = new List<Vector2>();
    private int m_Progress;
    private bool m_Tracing;
    private bool m_FingerDown;
    private Vector2 m_LastFinger;
    private Transform m_TutorTrail;
    private Transform m_FingerTrail;

    /// <summary>
    /// The guide's points, in the area's units.
    /// </summary>
    public List<Vector2> Guide => m_Guide;

    /// <summary>
    /// The number to trace: its digits side by side, the path sampled every fingerDist and the guide every tutorDist.
    /// </summary>
    public void SetNumber(int _number, float _tutorDist, float _fingerDist)
    {
        string digits = Mathf.Abs(_number).ToString();
        var strokes = new List<Vector2>();
        for (int d = 0; d < digits.Length; d++)
        {
            float scale = 1f / digits.Length;
            float x = (d + 0.5f) * scale - 0.5f;
            foreach (var p in s_Digits[digits[d] - '0'])
            {
                strokes.Add(new Vector2(x + p.x * scale, p.y * scale));
            }
        }
        Sample(strokes, _fingerDist, m_Path);
        Sample(strokes, _tutorDist, m_Guide);
    }

    /// <summary>
    /// The letter to trace, drawn in the colour, moved by the offset (in the area's units); the value is the number it
    /// stands for (e.g. 400 for a 4 in the hundreds), not shown by the area.
    /// </summary>
    public void SetLetter(NbrDrawLetter _letter, Color _color, int _value, float _offsetX, float _offsetY)
    {
        var strokes = _letter.m_Strokes.ConvertAll(p => p + new Vector2(_offsetX, _offsetY));
        Sample(strokes, _letter.m_FingerDist, m_Path);
        Sample(strokes, _letter.m_TutorDist, m_Guide);
        m_Progress = 0;
        m_Tracing = false;
        foreach (var trail in GetComponentsInChildren<ParticleSystem>(true))
        {
            var main = trail.main;
            main.startColor = _color;
        }
    }

    /// <summary>
    /// Shows the area before the tutor starts: the finger is not followed yet, and the tutor trail waits at the start of
    /// the letter, once there is one.
    /// </summary>
    public void StartPreTutor()
    {
        m_TutorTrail = transform.Find("TutorTrailBis");
        m_FingerTrail = transform.Find("FingerTrailBis");
        if (m_Path.Count > 0)
        {
            m_TutorTrail.localPosition = m_Path[0];
        }
        m_Progress = 0;
        m_Tracing = false;
    }

    public void StartTutor()
    {
        m_TutorTrail = transform.Find("TutorTrailBis");
        m_FingerTrail = transform.Find("FingerTrailBis");
        m_TutorTrail.localPosition = m_Path[0];
        m_Progress = 0;
        m_FingerDown = false;
        m_Tracing = true;
    }

    public bool IsComplete()
    {
        return m_Path.Count > 0 && m_Progress == m_Path.Count;
    }

    /// <summary>
    /// Follows the finger for this frame; its owner calls it every frame.
    /// </summary>
    public void ManualUpdate()
    {
        if (!m_Tracing)
        {
            return;
        }
        if (!Input.GetMouseButton(0))
        {
            m_FingerDown = false;
            return;
        }
        Vector2 finger = transform.InverseTransformPoint(FingerWorld());
        Vector2 from = m_FingerDown ? m_LastFinger : finger;
        // The finger is followed in steps finer than the sensitivity, so a quick stroke still passes every point.
        int steps = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(from, finger) / (m_Sensitivity * 0.5f)));
        for (int i = 1; i <= steps; i++)
        {
            Vector2 p = Vector2.Lerp(from, finger, (float)i / steps);
            while (m_Progress < m_Path.Count && Vector2.Distance(p, m_Path[m_Progress]) <= m_Sensitivity)
            {
                m_Progress++;
            }
        }
        m_FingerTrail.localPosition = finger;
        if (m_Progress < m_Path.Count)
        {
            m_TutorTrail.localPosition = m_Path[m_Progress];
        }
        m_LastFinger = finger;
        m_FingerDown = true;
        if (IsComplete())
        {
            m_Tracing = false;
        }
    }

    /// <summary>
    /// The pointer in world units: screen pixels in an overlay canvas, else through the main camera.
    /// </summary>
    private Vector3 FingerWorld()
    {
        var canvas = GetComponentInParent<Canvas>();
        if (canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            return Input.mousePosition;
        }
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return new Vector3(world.x, world.y, transform.position.z);
    }

    private static void Sample(List<Vector2> _strokes, float _dist, List<Vector2> _points)
    {
        _points.Clear();
        _points.Add(_strokes[0]);
        for (int i = 1; i < _strokes.Count; i++)
        {
            Vector2 a = _strokes[i - 1];
            Vector2 b = _strokes[i];
            int n = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(a, b) / _dist));
            for (int k = 1; k <= n; k++)
            {
                _points.Add(Vector2.Lerp(a, b, (float)k / n));
            }
        }
    }
}
