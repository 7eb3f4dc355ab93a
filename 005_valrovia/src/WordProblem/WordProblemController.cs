/*
 * Routes pointer input each frame to drag and slice actions: the mouse on desktop, touches on
 * Android and iOS. A press on a spawner creates a tile or bracket and starts dragging it. A press
 * on a draggable drags that object, and a press on empty space hides the editors. While the
 * pointer is held, the dragged object follows it; with nothing dragged, the pointer draws a slice
 * trail, and a quick vertical stroke across a ValueTile starts SliceCoroutine, which replaces the
 * tile with two halves. Releasing ends the drag and resets the slice state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalreLin.Core;

namespace VALROVIA.WordProblem
{
    public class WordProblemController : MonoBehaviour
    {
        [SerializeField] Transform tileSpawner;
        [SerializeField] Transform bracketSpawner;

        [SerializeField] SliceTrail sliceTrail;
        [SerializeField] float maxSliceDelay = 1f;

        Transform mainCanvas;
        WorldProblemMain main;
        SoundMain soundMain;

        /// <summary>
        /// A single drag target shared by the mouse and every touch; it is set on press and cleared
        /// in OnDragEnd.
        /// </summary>
        IDraggableObject dragginObj;
        ValueTile sliceTargetTile;
        Vector2 startSlicePos;
        /// <summary>
        /// Counts the seconds since a slice target was picked, checked against maxSliceDelay; reset
        /// on release.
        /// </summary>
        float sliceTimer;
        /// <summary>
        /// Limits each stroke to one slice attempt until the pointer is released.
        /// </summary>
        bool isSliced;

        /// <summary>
        /// Non-null while a slice is in progress, which blocks starting another one.
        /// </summary>
        Coroutine sliceCoroutine;

        void Start()
        {
            mainCanvas = FindObjectOfType<WorldProblemUI>().transform;
            main = GetComponent<WorldProblemMain>();
            soundMain = GetComponent<SoundMain>();
        }

        void Update()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    TouchController();
                    break;
                default:
                    MouseController();
                    break;
            }
        }

        public Vector3 WorldPoint { get; private set; }

        void MouseController()
        {
            WorldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero-length raycast with no direction is a point query for the collider under the
            // cursor.
            var hit = Physics2D.Raycast(WorldPoint, Vector2.zero, 0f);

            // On the press frame GetMouseButton is also true, so the new drag immediately gets a
            // Move and a slice check.
            if (Input.GetMouseButtonDown(0))
                OnInputTouchCollider(hit.collider, 0, WorldPoint);

            if (Input.GetMouseButton(0))
            {
                OnDraggingObject(0, WorldPoint);
                OnSlicing(hit.collider, WorldPoint);
            }

            if (Input.GetMouseButtonUp(0))
                OnDragEnd();
        }

        void TouchController()
        {
            if (Input.touchCount <= 0)
            {
                return;
            }
            
            for (var i = 0; i < Input.touchCount; i++)
            {
                var touch = Input.GetTouch(i);
                WorldPoint = Camera.main.ScreenToWorldPoint(touch.position);
                // Each touch overwrites WorldPoint, so after the loop it holds the last touch
                // processed.
                var hit = Physics2D.Raycast(WorldPoint, Vector2.zero);

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        OnInputTouchCollider(hit.collider, touch.fingerId, WorldPoint);
                        OnDraggingObject(touch.fingerId, WorldPoint);
                        break;
                    case TouchPhase.Stationary:
                    case TouchPhase.Moved:
                        OnDraggingObject(touch.fingerId, WorldPoint);
                        OnSlicing(hit.collider, WorldPoint);
                        break;
                    case TouchPhase.Ended:
                        OnDragEnd();
                        break;
                }
            }
        }

        void OnInputTouchCollider(Collider2D collider, int id, Vector2 pos)
        {
            // The trail starts emitting on any press, even one on empty space.
            sliceTrail.SetEmit(true);

            if (collider == null)
            {
                main.HideAllEditor();
                return;
            }
            
            if (collider.transform == tileSpawner || collider.transform == bracketSpawner)
            {
                ValueTileBase tile = null;

                if (collider.transform == tileSpawner)
                {
                    tile = main.SpawnTile();
                    // Moves the new tile onto the spawner in x and y but keeps its own z depth.
                    tile.transform.position = new Vector3(tileSpawner.position.x, tileSpawner.position.y, tile.transform.position.z);
                }
                else
                {
                    tile = main.SpawnBracket();
                    tile.transform.position = new Vector3(bracketSpawner.position.x, bracketSpawner.position.y, tile.transform.position.z);
                }

                tile.SpawnFeedback();
                dragginObj = tile;
                dragginObj.StartMove(pos);
            }
            else if (collider.GetComponent<IDraggableObject>() != null)
            {
                dragginObj = collider.GetComponent<IDraggableObject>();
                dragginObj.StartMove(pos);
                soundMain.Click();
            }
        }

        void OnDraggingObject(int id, Vector2 pos)
        {
            if (dragginObj == null)
                return;
            dragginObj.Move(pos);
        }

        void OnSlicing(Collider2D collider, Vector2 pos)
        {
            // Slicing is checked only while nothing is being dragged.
            if (dragginObj != null)
                return;

            sliceTrail.transform.position = pos;

            if (collider != null && collider.GetComponent<ValueTile>() != null)
            {
                sliceTrail.PlaySpark();

                // The first ValueTile crossed becomes the target; other tiles are ignored until
                // release.
                if (sliceTargetTile == null)
                {
                    var tile = collider.GetComponent<ValueTile>();
                    if (tile != sliceTargetTile)
                    {
                        sliceTargetTile = tile;
                        // Positions are kept in canvas-local space, so the distance is measured in
                        // the same units as SizeDelta.
                        startSlicePos = mainCanvas.InverseTransformPoint(pos);
                    }
                }
            }
            else
            {
                sliceTrail.StopSpark();
            }

            if (sliceTargetTile != null && !isSliced)
            {
                var point = mainCanvas.InverseTransformPoint(pos);

                // Example: with SizeDelta.y 80 and a start y of 100, the stroke qualifies once it
                // passes y 180 or falls below 20.
                if (Mathf.Abs((point.y - startSlicePos.y)) > sliceTargetTile.SizeDelta.y)
                {
                    isSliced = true;
                    // A stroke that took too long still sets isSliced, so no slice happens until
                    // release.
                    if (sliceTimer < maxSliceDelay && sliceCoroutine == null)
                    {
                        //Miro hasta qu?? punto cort??:
                        var wxPos = startSlicePos.x + (point.x - startSlicePos.x) / 2;

                        sliceCoroutine = StartCoroutine(SliceCoroutine(wxPos));
                    }
                }
                // Advances only while a target is held and no slice has been tried yet.
                sliceTimer += Time.deltaTime;
            }
        }

        void OnDragEnd()
        {
            sliceTrail.SetEmit(false);
            sliceTrail.StopSpark();

            if (dragginObj != null)
                dragginObj.EndMove();
            dragginObj = null;

            sliceTargetTile = null;
            sliceTimer = 0;
            isSliced = false;
        }

        IEnumerator SliceCoroutine(float xPos)
        {
            sliceTrail.Slice();
            // The target is captured here because OnDragEnd can clear sliceTargetTile during the
            // frames this coroutine waits.
            var targetTile = sliceTargetTile;

            var sizeL = Mathf.Abs(xPos - targetTile.LeftPoint.x);
            var sizeR = Mathf.Abs(targetTile.RightPoint.x - xPos);

            // A cut within 30 units of either edge is abandoned, e.g. for a tile spanning 0 to
            // 200, a cut at 20 gives sizeL 20.
            if (sizeL < 30f || sizeR < 30f)
            {
                // Waits a frame so the handle StartCoroutine returns is stored before it is
                // cleared; cleared at once, it would be stored after and block every later slice.
                yield return null;
                sliceCoroutine = null;
                yield break;
            }

            var tileL = main.SpawnTile();
            var tileR = main.SpawnTile();

            // Each half is centered on its own side of the cut, e.g. left point 0 with sizeL 80
            // gives center 40, and both keep the original anchor's y.
            tileL.Resize(sizeL, new Vector2(targetTile.LeftPoint.x + sizeL / 2, targetTile.AnchorPos.y), 0);
            tileR.Resize(sizeR, new Vector2(targetTile.RightPoint.x - sizeR / 2, targetTile.AnchorPos.y), 0);

            tileL.SpawnFeedback();
            tileR.SpawnFeedback();

            var newTiles = new[] { tileL, tileR };

            foreach (var tile in newTiles)
                tile.SetColor(targetTile.CurrentColor);

            // This wait also ensures the handle from StartCoroutine is stored before
            // sliceCoroutine is cleared below.
            yield return null;
            if (targetTile.CurrentGroup != null)
            {
                // A grouped tile is replaced inside its group; an ungrouped one gets a new group
                // with tileR linked on tileL's right.
                targetTile.CurrentGroup.Slice(targetTile, newTiles);
            }
            else
            {
                var group = main.SpawnTileGroup();
                var linkData = new LinkTarget();
                linkData.ApplySizes(tileR, LinkTileSide.Right);
                group.Init(tileL, linkData, false);
            }

            main.HideAllEditor();
            // The original tile is trashed only after both halves exist and are grouped.
            targetTile.Trash();

            sliceCoroutine = null;
        }
    }
}
