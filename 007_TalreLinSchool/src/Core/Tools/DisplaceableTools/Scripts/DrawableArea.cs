/*
 * Lets the user draw freehand lines over an area and shows them through a dedicated camera. Start
 * hides the "Draw" layer from every other camera, points that camera at a screen-sized render
 * texture used as the mask material's main texture, and wires the area's drag events and the clear
 * and undo buttons. Each drag sequence creates one LineRenderer under drawParent, so clear and
 * undo act on drawParent's children. LateUpdate keeps the drawing camera matched to the main
 * camera and renders it explicitly every frame.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Tools.Poubelle;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Tools.DisplaceableTools.Scripts
{
    public class DrawableArea : MonoBehaviour
    {
       

        [Inject] private IInstantiator instantiator;
        /// <summary>
        /// When false, StartDraw and Draw return at once; it is set through SetArdoise.
        /// </summary>
        private bool writeEnabled = true;

        [SerializeField, Tooltip("The camera rendering drawed elements.")] private Camera camera;

        [Tooltip("The mask where to display things in xray instead of normal view.")] [SerializeField] private Renderer maskRenderer;

        [Tooltip("The area to draw.")] [SerializeField] private Touchable area;

        [Tooltip("The clear screen button.")] [SerializeField] private Touchable buttonClear;
        [SerializeField] private Touchable buttonUndo;

        [Tooltip("The prefab to use to draw lines.")] [SerializeField] private LineRenderer linePrefab;

        [SerializeField, Tooltip("The GameObject containing every lines.")]
        private GameObject drawParent;

        private LineRenderer currentBrush;
        /// <summary>
        /// Points of the stroke in progress; the whole list is pushed to currentBrush on every Draw
        /// call.
        /// </summary>
        private List<Vector3> points = new List<Vector3>();
        private RenderTexture renderTexture;
        
        private void Start()
        {
            foreach (var cam in FindObjectsOfType<Camera>())
            {
                if (cam != camera)
                {
                    cam.cullingMask &= ~(1 << LayerMask.NameToLayer("Draw"));
                }
            }

            // The texture is sized from the screen once, here; a depth of 0 means it has no depth
            // buffer.
            renderTexture = new RenderTexture(Screen.width, Screen.height, 0);
            camera.targetTexture = renderTexture;
            maskRenderer.GetMat().mainTexture = renderTexture;
            
            area.m_DraggedStart += StartDraw;
            area.m_Dragged += Draw;
            area.m_DraggedEnd += EndDraw;
            buttonClear.m_TouchDown += HandleEraserButtonPressed;
            buttonUndo.m_TouchDown += HandleUndoButtonPressed;
            buttonUndo.gameObject.SetActive(false);
        }

        private void HandleEraserButtonPressed()
        {
            drawParent.ClearAllChild();
            buttonUndo.gameObject.SetActive(false);
        }

        private void HandleUndoButtonPressed()
        {
            // When only one stroke remains, undo hides its button before removing that stroke, so
            // the button shows only while something can be undone; Draw shows it again.
            if (drawParent.transform.childCount == 1) buttonUndo.gameObject.SetActive(false);
            if (drawParent.transform.childCount > 0)  Destroy(drawParent.transform.GetChild(drawParent.transform.childCount - 1).gameObject);
        }

        private void LateUpdate()
        {
            // Copying the main camera's position and size keeps the drawn lines aligned with the
            // rest of the scene before the camera is rendered into the texture.
            camera.transform.position = Camera.main.transform.position;
            camera.orthographicSize = Camera.main.orthographicSize;
            UpdateViewport();
            RenderTexture.active = renderTexture;
            camera.Render();
            RenderTexture.active = null;
        }

        private void UpdateViewport()
        {
            Vector2 pos = transform.position;

            Vector2 camSize = new Vector2();
            camSize.y = Camera.main.orthographicSize * 2;
            camSize.x = camSize.y * Camera.main.aspect;

            Vector2 scale = maskRenderer.transform.localScale;
            // Texture scale is the mask's size as a fraction of the main camera's view. Example:
            // orthographic size 5 and aspect 2 give a 20 x 10 view, so a mask scaled 4 x 2 gets
            // texture scale (0.2, 0.2).
            scale.x /= camSize.x;
            scale.y /= camSize.y;

            Vector2 camMins = Camera.main.transform.position;
            camMins.x -= camSize.x * .5F;
            camMins.y -= camSize.y * .5F;

            // Offset is this object's position measured from the view's bottom-left corner, also
            // as a fraction: with the camera at the origin the corner is (-10, -5), so an object
            // at the origin gets offset (0.5, 0.5).
            Vector2 offset = pos - camMins;
            offset.x /= camSize.x;
            offset.y /= camSize.y;

            maskRenderer.GetMat().mainTextureScale = scale;
            maskRenderer.GetMat().mainTextureOffset = offset;
        }

        private void StartDraw()
        {
            if (!writeEnabled)
                return;
            currentBrush = instantiator.InstantiatePrefabForComponent<LineRenderer>(linePrefab);
            // Parenting under drawParent makes each stroke one child that undo and clear can
            // remove; the Draw layer keeps it visible only to the drawing camera.
            currentBrush.transform.parent = drawParent.transform;
            currentBrush.transform.position = Vector3.zero;
            currentBrush.gameObject.layer = LayerMask.NameToLayer("Draw");
            points.Clear();
            points.Add(GetPosition());
        }

        private void Draw()
        {
            if (!writeEnabled)
                return;
            // A drag that began while writing was disabled, or that continues after ClearScreen,
            // has no brush yet, so one is started here.
            if (currentBrush == null)
                StartDraw();
            points.Add(GetPosition());
            currentBrush.positionCount = points.Count;
            currentBrush.SetPositions(points.ToArray());
            buttonUndo.gameObject.SetActive(true);
        }

        private void EndDraw()
        {
            // Clearing the brush makes the next Draw that comes without a StartDraw begin a new
            // stroke.
            currentBrush = null;
        }

        private Vector3 GetPosition()
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Depth is set to 0.5 below the area's z, so every point keeps the same depth relative
            // to the area whatever depth the screen-to-world conversion returns.
            position.z = area.transform.position.z - 0.5f;
            return position;
        }

        public void ClearScreen()
        {
            drawParent.ClearAllChild();
            points.Clear();
            currentBrush = null;
        }

        public void SetArdoise(bool _value)
        {
            writeEnabled = _value;
            // Disabling also turns off the area component and drops the stroke in progress, so
            // after re-enabling, the next drag starts a new stroke.
            area.enabled = _value;
            if (!_value)
            {
                points.Clear();
                currentBrush = null;
            }
        }
    }
}
