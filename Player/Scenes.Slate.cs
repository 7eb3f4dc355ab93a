using TalreLin.School.Core.Tools.DisplaceableTools.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static partial class Scenes
    {
        private static void RegisterSlate()
        {
            SceneTable.Register("ScToolSlate", ToolSlate);
        }

        /// <summary>The slate as an activity places it: its bottom-left corner at -4,-3 (Slate), an 8 x 6 board (Slate/Board,
        /// touched through its collider: a drag draws a stroke under Slate/Strokes, seen through the board's mask texture
        /// that the slate's own camera renders), its clear and undo buttons (Slate/Clear, Slate/Undo), its lever (Slate/Lever,
        /// clicked, it turns the slate's writing off and on).</summary>
        private static void ToolSlate(Scene scene)
        {
            SceneContext();
            Camera();
            Canvas();
            var holder = new GameObject("Slate");
            holder.SetActive(false);
            holder.transform.position = new Vector3(-4, -3, 0);
            var slate = holder.AddComponent<DrawableArea>();
            GameObject Child(string name, float x, float y)
            {
                var child = new GameObject(name);
                child.transform.SetParent(holder.transform, false);
                child.transform.localPosition = new Vector3(x, y, 0);
                return child;
            }
            var drawCamera = Child("DrawCamera", 0, 0).AddComponent<Camera>();
            drawCamera.orthographic = true;
            var board = Child("Board", 4, 3).AddComponent<MeshRenderer>();
            board.transform.localScale = new Vector3(8, 6, 1);
            board.gameObject.AddComponent<BoxCollider>();
            Set(Set(Set(slate, "camera", drawCamera), "maskRenderer", board), "area", board.gameObject.AddComponent<Touchable>());
            Set(slate, "buttonClear", Child("Clear", 10, 5).AddComponent<BoxCollider>().gameObject.AddComponent<Touchable>());
            Set(slate, "buttonUndo", Child("Undo", 10, 3).AddComponent<BoxCollider>().gameObject.AddComponent<Touchable>());
            var line = new GameObject("Line").AddComponent<LineRenderer>();
            line.transform.SetParent(Prefabs().transform);
            Set(Set(slate, "linePrefab", line), "drawParent", Child("Strokes", 0, 0));

            var lever = Child("Lever", 10, 1).AddComponent<BoxCollider2D>().gameObject.AddComponent<InteractableStick>();
            var pivot = new GameObject("Pivot");
            pivot.transform.SetParent(lever.transform, false);
            Set(Set(Set(lever, "stickPivot", pivot), "stick", Sprite("Stick", pivot.transform).GetComponent<Renderer>()), "stickTip", Sprite("Tip", pivot.transform).GetComponent<Renderer>());
            lever.SetTo(true);
            lever.OnSwitch += slate.SetArdoise;

            holder.SetActive(true);
        }
    }
}
