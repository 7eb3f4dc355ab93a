/*
 * Shows a draggable quick-time button beside a clicked sushi and, when that button succeeds, has
 * the drag creator tool validate a new sushi. Each click starts a SushiCreatorOperation coroutine.
 * The coroutine launches the button, points the tool at the sushi and repositions the button every
 * frame while it runs. On success it calls back into CreateSushi. The operation is dropped from
 * the shared list only when its coroutine ends. Drags on the button feed the tool's cursor, while
 * destruction events, drags on the sushi, clicks on another sushi and CancelInteraction cancel
 * operations through that same list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts;
using TalreLin.School.Utilities.QuickTimeButton;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.ContextualActions
{
    public class SushiContextualCreator : MonoBehaviour, SushiContextualActionsManager.ISushiClickHandler, SushiContextualActionsManager.ISushiDragHandler, SushiContextualActionsManager.ICancelWhenAnotherInteractionSucceeds,
        SushiContextualActionsManager.IInteractionController
    {
        [SerializeField][Header("Dependencies")] private QuickTimeButtonDrag contextualButtonPrefab;
        [SerializeField] private Transform contextualButtonContainer;
        [SerializeField] private Sprite iconSprite;
        [SerializeField] private SushiDragCreatorTool sushiCreatorDragingTool;
        /// <summary>
        /// Chooses which side of the sushi the button sits on; read by every operation's
        /// UpdatePosition.
        /// </summary>
        [SerializeField] private ContextualAnchor anchor;

        public enum ContextualAnchor
        {
            UP,
            DOWN,
            RIGHT,
            LEFT
        }

        /// <summary>
        /// Holds operations still inside their coroutine, including ones whose button has left Run
        /// but are waiting on validation; entries are removed only when StartSliceOperation
        /// finishes.
        /// </summary>
        private List<SushiCreatorOperation> operations = new List<SushiCreatorOperation>();
        
        private List<ISushiDestructor> sushiDestructors;

        public event SushiContextualActionsManager.InteractionEvent OnInteractionSuccess;

        private void Awake()
        {
            // Scans every MonoBehaviour in the scene once, so only destructors present at Awake
            // get subscribed.
            sushiDestructors = FindObjectsOfType<MonoBehaviour>().OfType<ISushiDestructor>().ToList();

            foreach (var sushiDestructor in sushiDestructors)
                sushiDestructor.OnSushiDestroyed += OnSushiDestroyed;
        }

        private void CancelOperationsForOtherSushis(Sushi sushi)
        {
            foreach (var op in operations)
                if (op.Sushi != sushi)
                    op.Cancel();
        }

        public void OnSushiClick(Sushi sushi)
        {
            // A button already running for this sushi is relaunched rather than duplicated.
            var activeOperation = FindRunningOperation(sushi);
            
            if (activeOperation != null)
            {
                activeOperation.Restart();
                return;
            }

            // Blocks a new button while any operation still holds this sushi, for example during
            // validation, or while a DOTween tween is moving its transform.
            if (IsOperating(sushi))
                return;

            // Only one sushi shows a creator button at a time, so other sushis' operations are
            // cancelled first.
            CancelOperationsForOtherSushis(sushi);

            StartCoroutine(StartSliceOperation(sushi));
        }

        public void OnSushiDrag(Sushi sushi)
        {
            var runningSushiOperation = FindRunningOperation(sushi);
            // Dragging the sushi itself dismisses its running button; nothing happens if none is
            // running.
            runningSushiOperation?.Cancel();
        }

        private IEnumerator CreateSushi()
        {
            // Raised before validation; the tool's sushi is cleared only after the Validate
            // enumerator completes.
            OnInteractionSuccess?.Invoke(this);
            
            yield return sushiCreatorDragingTool.Validate();

            sushiCreatorDragingTool.SetSushi(null);
        }

        private IEnumerator StartSliceOperation(Sushi sushi)
        {
            // create operation
            var button = Instantiate(contextualButtonPrefab, contextualButtonContainer);
            // The prefab needs a child named Icon carrying an Image component for this lookup to
            // succeed.
            button.transform.Find("Icon").GetComponent<Image>().sprite = iconSprite;
            
            var operation = new SushiCreatorOperation(
                sushiCreatorDragingTool, 
                this, 
                sushi, 
                button
            );
            operations.Add(operation);

            // apply operation
            yield return operation.Operation();

            // remove operation
            operations.Remove(operation);
        }

        private bool IsOperating(Sushi sushi)
        {
            foreach (var comp in operations)
                if (comp.Contains(sushi))
                    return true;

            // Prevent opening a creator button when sushi is moving
            bool sushiIsMoving = DOTween.IsTweening(sushi.transform);

            return sushiIsMoving;
        }

        private SushiCreatorOperation FindRunningOperation(Sushi sushi)
        {
            foreach (var operation in operations)
                if (operation.IsAlreadyShowingButton(sushi))
                    return operation;

            return null;
        }

        public void CancelInteraction()
        {
            operations.ForEach(o =>
            {
                o.Cancel();
            });

            sushiCreatorDragingTool.SetSushi(null);
        }

        private void OnSushiDestroyed(Sushi sushi)
        {
            foreach (var operation in operations)
                if (operation.Contains(sushi))
                    operation.Cancel();
        }

        public class SushiCreatorOperation
        {
            private SushiContextualCreator creatorContextual;
            private QuickTimeButtonDrag button;
            private Sushi sushi;

            private SushiDragCreatorTool sushiCreatorDragingTool;

            public Sushi Sushi => sushi;

            public SushiCreatorOperation(SushiDragCreatorTool sushiCreatorDragingTool, SushiContextualCreator creatorContextual, Sushi sushi, QuickTimeButtonDrag button)
            {
                this.sushi = sushi;
                this.creatorContextual = creatorContextual;
                this.button = button;
                this.sushiCreatorDragingTool = sushiCreatorDragingTool;

                // Unsubscribed both in Cancel and at the end of Operation; removing a handler that
                // is not attached does nothing in C#, so both paths may run.
                button.OnDragEvent += OnDrag;
            }

            public bool Contains(Sushi sushi)
            {
                return this.sushi == sushi;
            }

            void OnDrag(Vector3 position)
            {
                sushiCreatorDragingTool.SetCursorPosition(position);
            }

            public void UpdatePosition()
            {
                button.gameObject.SetActive(true);

                button.transform.position = sushi.transform.position;

                // Offsets are world units added to the sushi's position, e.g. UP with Multiplicand
                // 4 and Multiplier 3 adds (4 * 0.5 - 0.5, 3 + 1, 0) = (1.5, 4, 0).
                switch (creatorContextual.anchor)
                {
                    case ContextualAnchor.UP:
                        button.transform.position += new Vector3(sushi.Multiplicand * 0.5f - 0.5f, sushi.Multiplier + 1, 0);
                        break;
                    case ContextualAnchor.DOWN:
                        button.transform.position += new Vector3(sushi.Multiplicand * 0.5f - 0.5f, -0.5f, 0);
                        break;
                    case ContextualAnchor.RIGHT:
                        button.transform.position += new Vector3(sushi.Multiplicand, sushi.Multiplier * 0.5f, 0);
                        break;
                    case ContextualAnchor.LEFT:
                        button.transform.position += new Vector3(-1, sushi.Multiplier * 0.5f, 0);
                        break;
                }

                // Zeroes local z after the world move so the button stays in its container's
                // plane.
                var pos = button.transform.localPosition;
                pos.z = 0;
                button.transform.localPosition = pos;
            }

            public IEnumerator Operation()
            {
                button.Launch();
                // The tool follows this sushi while the button is shown; the success path and
                // CancelInteraction reset it to null.
                sushiCreatorDragingTool.SetSushi(sushi);

                // Polls once per frame, tracking the sushi as it moves, until the button leaves
                // Run.
                while (button.State == QuickTimeState.Run)
                {
                    UpdatePosition();
                    yield return null;
                }

                if (button.State == QuickTimeState.Success)
                {
                    // Waits for CreateSushi, and so the tool's Validate, before finishing;
                    // meanwhile the operation stays in the list and IsOperating rejects new clicks
                    // on this sushi.
                    yield return creatorContextual.CreateSushi();
                }
                
                button.OnDragEvent -= OnDrag;
            }
            
            public void Restart()
            {
                // Relaunches the same button; used when the sushi is clicked again while its
                // button runs.
                button.Launch();
            }

            public void Cancel()
            {
                button.Cancel();
                button.OnDragEvent -= OnDrag;
            }

            public bool IsAlreadyShowingButton(Sushi sushi)
            {
                // True only while the button is in Run, so an operation waiting on validation is
                // not restarted.
                return this.sushi == sushi && button.State == QuickTimeState.Run;
            }
        }
    }
}
