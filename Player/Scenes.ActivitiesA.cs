using System.Collections.Generic;
using TalreLin.School.Activities.GeometryTransformation_Sandbox;
using TalreLin.School.Core.Tools.BitmapDrawing.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Player
{
    /// <summary>The scenes of the activities Calligraphy, CardBlitz, CardLine and GeometryTransformation.</summary>
    public static partial class Scenes
    {
        private static void RegisterActivitiesA()
        {
            SceneTable.Register("ScGeometryTransformation_Sandbox", SymmetrySandbox);
        }

        /// <summary>The symmetry drawing, in the profile's context: the drawing (a 256 x 256 bitmap on Drawing, 8 x 8 units at
        /// the centre), the pen buttons (Canvas/Pens/Pen0 large grid squares, Pen1 small grid squares, Pen2 thin strokes), the
        /// symmetry buttons (Canvas/Symmetries/NAME, in SymmetryType.Type's order) and the overlay showing the pen's grid and
        /// the symmetry's axes.</summary>
        private static void SymmetrySandbox(Scene scene)
        {
            var context = new GameObject("SceneContext");
            Camera();
            Transform canvas = Canvas();
            HomeButton(canvas);

            var area = new GameObject("Drawing").AddComponent<MeshRenderer>();
            area.transform.localScale = new Vector3(8, 8, 1);
            area.gameObject.AddComponent<BoxCollider>();
            var detector = area.gameObject.AddComponent<DragClickDetector>();
            var drawingArea = Set(area.gameObject.AddComponent<BitmapDrawingAreaMeshRenderer>(), "areaRenderer", area);
            var draw = area.gameObject.AddComponent<SymmetryDraw>();
            Set(Set(draw, "dragClickDetector", detector), "drawingArea", drawingArea);

            var pen = new GameObject("Pens", typeof(RectTransform)).AddComponent<SymmetryPen>();
            pen.transform.SetParent(canvas);
            for (int i = 0; i < 3; i++)
            {
                int index = i;
                Button("Pen" + i, pen.transform).onClick.AddListener(() => pen.SetCurrentPen(index));
            }
            var type = new GameObject("Symmetries", typeof(RectTransform)).AddComponent<SymmetryType>();
            type.transform.SetParent(canvas);
            foreach (SymmetryType.Type value in System.Enum.GetValues(typeof(SymmetryType.Type)))
            {
                Button(value.ToString(), type.transform).onClick.AddListener(() => type.SetCurrentType((int)value));
            }
            var overlay = new GameObject("Overlay").AddComponent<SymmetryOverlay>();
            foreach (string field in new[] { "m_Grid0", "m_Grid1", "m_Axe0", "m_Axe1", "m_Axe2", "m_Axe3", "m_Axe4", "m_Axe5", "m_Axe6" })
            {
                var renderer = new GameObject(field.Substring(2)).AddComponent<MeshRenderer>();
                renderer.transform.SetParent(overlay.transform);
                Set(overlay, field, renderer);
            }

            Set(context.AddComponent<SymmetryDrawInstaller>(), "symmetryDraw", draw);
            context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
        }
    }
}
