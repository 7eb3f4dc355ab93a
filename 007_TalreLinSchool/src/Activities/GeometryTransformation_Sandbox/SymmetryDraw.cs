/*
 * Keeps the drawing in a colour grid sized by the texture fields, and after each change copies it
 * into the texture the drawing area shows. Start builds the grid and hooks the detector, whose
 * begin-drag, drag and click events become strokes between grid points mapped from screen
 * positions.
 */
using TalreLin.School.Core.Tools.BitmapDrawing.Scripts;
using UnityEngine;

namespace TalreLin.School.Activities.GeometryTransformation_Sandbox
{
    /// <summary>
    /// The symmetry drawing: a bitmap drawn by pointer strokes, each point mirrored by the current symmetry type. Pens
    /// 0 and 1 fill squares of the pen grid (SymmetryDrawLargePen); any other pen draws thin joined strokes
    /// (SymmetryDrawSmallPen).
    /// </summary>
    public class SymmetryDraw : MonoBehaviour
    {
        public int textureWidth = 256;
        public int textureHeight = 256;
        public Color penColor = Color.black;
        public Color backgroundColor = Color.white;
        [SerializeField]
        private DragClickDetector dragClickDetector;
        [SerializeField]
        private BitmapDrawingAreaBase drawingArea;

        private SgSignal<Color> pixels;
        private Texture2D texture;
        private Camera mainCamera;
        private P2i lastPoint;

        void Start()
        {
            pixels = new SgSignal<Color>(textureWidth, textureHeight);
            mainCamera = Camera.main;
            // Clear comes first: it passes the still-null texture field by ref to
            // TextureFromColor, before SetTexture hands it on.
            Clear();
            drawingArea.SetTexture(texture);
            dragClickDetector.BeginDrag.AddListener(OnBeginDrag);
            dragClickDetector.Drag.AddListener(OnDrag);
            dragClickDetector.Click.AddListener(OnClick);
        }

        public void Clear()
        {
            pixels.SetAll(backgroundColor, null);
            SgColor.TextureFromColor(ref texture, pixels);
        }

        public SymmetryDrawData GetSymmetryData()
        {
            var data = new SymmetryDrawData { width = pixels.GetWidth(), height = pixels.GetHeight() };
            data.pixels = new Color[data.width * data.height];
            for (int y = 0; y < data.height; y++)
            {
                for (int x = 0; x < data.width; x++)
                {
                    // Row-major: in a 256-wide grid, cell (3, 2) goes to index 2 * 256 + 3 = 515.
                    data.pixels[y * data.width + x] = pixels.Get(x, y);
                }
            }
            return data;
        }

        private void OnBeginDrag(Vector2 screenPosition)
        {
            lastPoint = PointInImage(screenPosition);
            // A zero-length stroke marks the press and seeds lastPoint for OnDrag.
            Draw(lastPoint, lastPoint);
        }

        private void OnDrag(Vector2 screenPosition)
        {
            P2i point = PointInImage(screenPosition);
            Draw(lastPoint, point);
            lastPoint = point;
        }

        private void OnClick(Vector2 screenPosition)
        {
            P2i point = PointInImage(screenPosition);
            Draw(point, point);
        }

        private void Draw(P2i from, P2i to)
        {
            int penSize = SymmetryPen.GetPenSize();
            // Only the small pen joins from the previous point; the large pen stamps at the latest
            // point alone.
            if (penSize > 1)
            {
                SymmetryDrawLargePen.DrawPnt(to, penSize, pixels, penColor, SymmetryType.m_CurrentType);
            }
            else
            {
                SymmetryDrawSmallPen.DrawPnt(from, to, pixels, penColor, SymmetryType.m_CurrentType);
            }
            // The whole grid is recopied into the texture after each stroke.
            SgColor.TextureFromColor(ref texture, pixels);
        }

        private P2i PointInImage(Vector2 screenPosition)
        {
            Vector2 posInImage = (Vector2)mainCamera.ScreenToWorldPoint(screenPosition) - drawingArea.bottomLeft;
            // Offset over area size, times grid size, floored: in a 4-unit-wide area with 256
            // columns, a point 1 unit from the left lands in column 64.
            return new P2i(Mathf.FloorToInt(posInImage.x / drawingArea.size.x * pixels.GetWidth()),
                Mathf.FloorToInt(posInImage.y / drawingArea.size.y * pixels.GetHeight()));
        }

        private void OnDestroy()
        {
            Destroy(texture);
        }
    }
}
