using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One traceable glyph for the tracing area: its strokes as one line in the unit square (from where the pen starts), the
/// spacing of its guide points (tutor) and of the points the finger has to pass (finger).
/// </summary>
public class NbrDrawLetter
{
    public List<Vector2> m_Strokes = new List<Vector2>();
    public float m_TutorDist;
    public float m_FingerDist;
}
