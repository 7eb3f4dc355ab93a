using UnityEngine;

/// <summary>
/// The bank of traceable glyphs: the digits, side by side for a glyph of several.
/// </summary>
public static class NbDrawLetterBk
{
    public static NbrDrawLetter GetLetter(int _digit, float _tutorDist, float _fingerDist)
    {
        return GetLetter_LL(_digit.ToString(), _tutorDist, _fingerDist);
    }

    /// <summary>
    /// A negative finger distance takes the tutor's.
    /// </summary>
    public static NbrDrawLetter GetLetter_LL(string _glyph, float _tutorDist, float _fingerDist)
    {
        var letter = new NbrDrawLetter { m_TutorDist = _tutorDist, m_FingerDist = _fingerDist < 0 ? _tutorDist : _fingerDist };
        float scale = 1f / _glyph.Length;
        for (int d = 0; d < _glyph.Length; d++)
        {
            float x = (d + 0.5f) * scale - 0.5f;
            foreach (var p in NbrDrawMgr.s_Digits[_glyph[d] - '0'])
            {
                letter.m_Strokes.Add(new Vector2(x + p.x * scale, p.y * scale));
            }
        }
        return letter;
    }
}
