/*
 * Keeps the current symmetry mode in a static field that SymmetryOverlay reads. It also supplies
 * the coordinate maps the pens use: mirror across either axis, rotation about the image centre,
 * and the step and start of a tiling.
 */
using UnityEngine;
using VALROVIA.Core;
using VALROVIA.Geometry;

namespace TalreLin.School.Activities.GeometryTransformation_Sandbox
{

    public class SymmetryType : MonoBehaviour
    {
        #region Public Field
        public enum Type { Nothing, Center, Vertical, Horizontal, BothVH, Rotation6, Rotation12, SquarePaving, };
        public static Type m_CurrentType = Type.Nothing;
        #endregion

        #region Private Methods
        void Start()
        {
            m_CurrentType = Type.Nothing;
        }
        #endregion

        #region Public Methods
        public void SetCurrentType(int i)
        {
            // There is no range check: an int outside the enum matches no mode, so the pens draw
            // only the original and the overlay shows no axis.
            m_CurrentType = (Type)i;
        }

        public static int InvertX(int x, SgSignal<Color> _Image) 		{ return _Image.GetWidth() - 1 - x; }
        public static int InvertY(int y, SgSignal<Color> _Image) 		{ return _Image.GetHeight() - 1 - y; }

        public static P2i Rotate(P2i Src, float alpha, SgSignal<Color> _Signal)
        {
            float cosA = Mathf.Cos(alpha);
            float sinA = Mathf.Sin(alpha);

            P2i Res = new P2i();

            // Example on 256×256: (192,128) rotated by π/2 gives (128,64) after rounding.
            int XfromCentre = Src.x - _Signal.GetWidth() / 2;
            int YfromCentre = Src.y - _Signal.GetHeight() / 2;

            Res.x = Mathf.RoundToInt(cosA * XfromCentre + sinA * YfromCentre) + _Signal.GetWidth() / 2;
            Res.y = Mathf.RoundToInt(-sinA * XfromCentre + cosA * YfromCentre) + _Signal.GetHeight() / 2;

            return Res;
        }

        public static P2i GetPavageVector(SgSignal<Color> _Signal, int _NbSquare)
        {
            return new P2i(_Signal.GetWidth() / _NbSquare, _Signal.GetHeight() / _NbSquare);
        }

        public static P2i GetPavageStartFromPnt(P2i PSrc, SgSignal<Color> _Signal, int _NbSquare)
        {
            P2i Pav = GetPavageVector(_Signal, _NbSquare);

            // C#'s % keeps the sign of the dividend, so a negative coordinate gives a negative
            // start. An image smaller than _NbSquare gives a zero step, and the modulo then throws
            // DivideByZeroException.
            return new P2i(PSrc.x % Pav.x, PSrc.y % Pav.y);
        }
        #endregion
    }
}
