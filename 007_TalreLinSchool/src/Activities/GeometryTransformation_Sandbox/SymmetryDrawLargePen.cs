/*
 * Stamps square pen marks onto a colour image and repeats each mark under the chosen symmetry:
 * mirrors, rotations about the image centre, or a 4×4 tiling. DrawPnt finds each copy's position
 * with SymmetryType's helpers. DrawOnePnt snaps each position to the pen-width grid and fills one
 * square.
 */
using UnityEngine;
using VALROVIA.Core;
using VALROVIA.Geometry;


namespace TalreLin.School.Activities.GeometryTransformation_Sandbox
{
    public class SymmetryDrawLargePen
    {
        #region Public Methods
        public static void DrawPnt(P2i Pnt, int PenWidth, SgSignal<Color> _Image, Color _c, SymmetryType.Type _SymType)
        {
            DrawOnePnt(Pnt, PenWidth, _Image, _c);

            int InvPntX = SymmetryType.InvertX(Pnt.x, _Image);
            int InvPntY = SymmetryType.InvertY(Pnt.y, _Image);

            // BothVH enters this block and the two single-axis blocks below, giving four marks in
            // all.
            if ((_SymType == SymmetryType.Type.Center) || (_SymType == SymmetryType.Type.BothVH))
                DrawOnePnt(new P2i(InvPntX, InvPntY), PenWidth, _Image, _c);

            if ((_SymType == SymmetryType.Type.Horizontal) || (_SymType == SymmetryType.Type.BothVH))
                DrawOnePnt(new P2i(InvPntX, Pnt.y), PenWidth, _Image, _c);

            if ((_SymType == SymmetryType.Type.Vertical) || (_SymType == SymmetryType.Type.BothVH))
                DrawOnePnt(new P2i(Pnt.x, InvPntY), PenWidth, _Image, _c);

            if ((_SymType == SymmetryType.Type.Rotation6) || (_SymType == SymmetryType.Type.Rotation12))
            {
                int NbRot0 = (_SymType == SymmetryType.Type.Rotation6) ? 6 : 12;

                // Step zero has angle 0, so the original position is stamped a second time.
                for (int Rot0 = 0; Rot0 < NbRot0; Rot0++)
                    DrawOnePnt(SymmetryType.Rotate(Pnt, Rot0 * 2.0f * Mathf.PI / NbRot0, _Image), PenWidth, _Image, _c);
            }

            if (_SymType == SymmetryType.Type.SquarePaving)
            {
                // Example for a 256-wide image: the tile step is 64, and x 100 starts at 36,
                // giving copies at x 36, 100, 164 and 228.
                P2i PntFrom = SymmetryType.GetPavageStartFromPnt(Pnt, _Image, 4);
                P2i PntTo = SymmetryType.GetPavageVector(_Image, 4);

                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 4; j++)
                    {
                        P2i CurPnt = new P2i();

                        CurPnt.x = PntFrom.x + i * PntTo.x;
                        CurPnt.y = PntFrom.y + j * PntTo.y;

                        DrawOnePnt(CurPnt, PenWidth, _Image, _c);
                    }
            }
        }

        private static void DrawOnePnt(P2i Pnt, int PenWidth, SgSignal<Color> _Image, Color _c)
        {
            Rect Rec0;

            Rec0 = new Rect();

            // Integer division drops the remainder: with PenWidth 8, x 13 gives 8, so the square
            // covers 8 to 16.
            Rec0.x = (Pnt.x / PenWidth) * PenWidth;
            Rec0.y = (Pnt.y / PenWidth) * PenWidth;

            Rec0.width = Rec0.height = PenWidth;

            _Image.SetRect(Rec0, _c);
        }
        #endregion
    }
}
