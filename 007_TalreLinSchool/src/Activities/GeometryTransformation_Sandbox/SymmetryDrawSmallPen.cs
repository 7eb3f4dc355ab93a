/*
 * Draws capsule strokes between consecutive pointer positions on a colour image and repeats each
 * stroke under the chosen symmetry. Both ends of a stroke go through the same mirror, rotation
 * about the centre, or 4×4 tiling, so each copy keeps the stroke's shape. The overload without a
 * width uses DefaultPenWidth.
 */
using UnityEngine;
using VALROVIA.Core;
using VALROVIA.Geometry;

namespace TalreLin.School.Activities.GeometryTransformation_Sandbox
{
    public class SymmetryDrawSmallPen
    {
        #region Fields
        /// <summary>
        /// Static, and used by every call of the shorter DrawPnt overload.
        /// </summary>
        static float DefaultPenWidth = 2.1f;
        #endregion

        #region Public Methods
        public static void DrawPnt(P2i PntPrev, P2i Pnt, SgSignal<Color> _Image, Color _c, SymmetryType.Type _SymType)
        {
            DrawPnt(PntPrev, Pnt, DefaultPenWidth, _Image, _c, _SymType);
        }

        public static void DrawPnt(P2i PntPrev, P2i Pnt, float penWidth, SgSignal<Color> _Image, Color _c, SymmetryType.Type _SymType)
        {
            _Image.SetCapsule(PntPrev, Pnt, penWidth, _c);

            // Mirror coordinates for both ends are computed once and combined per case below.
            // InvertX maps 0 to width − 1.
            int InvPntX = SymmetryType.InvertX(Pnt.x, _Image);
            int InvPntY = SymmetryType.InvertY(Pnt.y, _Image);
            int InvPntPrevX = SymmetryType.InvertX(PntPrev.x, _Image);
            int InvPntPrevY = SymmetryType.InvertY(PntPrev.y, _Image);

            // BothVH enters all three mirror blocks, so one stroke becomes four.
            if ((_SymType == SymmetryType.Type.Center) || (_SymType == SymmetryType.Type.BothVH))
            {
                P2i InvPntPrev = new P2i(InvPntPrevX, InvPntPrevY);
                P2i InvPnt = new P2i(InvPntX, InvPntY);

                _Image.SetCapsule(InvPntPrev, InvPnt, penWidth, _c);
            }

            if ((_SymType == SymmetryType.Type.Horizontal) || (_SymType == SymmetryType.Type.BothVH))
            {
                P2i InvPntPrev = new P2i(InvPntPrevX, PntPrev.y);
                P2i InvPnt = new P2i(InvPntX, Pnt.y);

                _Image.SetCapsule(InvPntPrev, InvPnt, penWidth, _c);
            }

            if ((_SymType == SymmetryType.Type.Vertical) || (_SymType == SymmetryType.Type.BothVH))
            {
                P2i InvPntPrev = new P2i(PntPrev.x, InvPntPrevY);
                P2i InvPnt = new P2i(Pnt.x, InvPntY);

                _Image.SetCapsule(InvPntPrev, InvPnt, penWidth, _c);
            }

            if ((_SymType == SymmetryType.Type.Rotation6) || (_SymType == SymmetryType.Type.Rotation12))
            {
                int NbRot0 = (_SymType == SymmetryType.Type.Rotation6) ? 6 : 12;

                // Angle zero reproduces the original stroke, so for rotation types that stroke is
                // drawn twice.
                for (int Rot0 = 0; Rot0 < NbRot0; Rot0++)
                {
                    float Alpha = Rot0 * 2.0f * Mathf.PI / NbRot0;

                    P2i PntPrevRot = SymmetryType.Rotate(PntPrev, Alpha, _Image);
                    P2i PntRot = SymmetryType.Rotate(Pnt, Alpha, _Image);

                    _Image.SetCapsule(PntPrevRot, PntRot, penWidth, _c);
                }
            }

            if (_SymType == SymmetryType.Type.SquarePaving)
            {
                // Only the current point sets the tile start. PntTo holds the offset back to the
                // previous point and is added to each copy, so every copy keeps the stroke's
                // direction and length. Example: previous (98,50) and current (100,50) on a
                // 256-wide image give offset (−2,0) and copies from x 34 to 36, 98 to 100, and so
                // on.
                P2i PntFrom = SymmetryType.GetPavageStartFromPnt(Pnt, _Image, 4);
                P2i PntTo = PntPrev - Pnt;
                P2i Step0 = SymmetryType.GetPavageVector(_Image, 4);

                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 4; j++)
                    {
                        P2i CurPnt = new P2i(PntFrom.x + i * Step0.x, PntFrom.y + j * Step0.y);
                        P2i CurPntPrev = CurPnt + PntTo;

                        _Image.SetCapsule(CurPntPrev, CurPnt, penWidth, _c);
                    }
            }
        }
        #endregion
    }
}
