/*
 * Follows the same click, drag and destroy flow as the rotator, but its button can be dragged, and
 * drag positions move the cursor of a SushiScissorDraggingTool. Each SushiSlicerOperation
 * subscribes to its button's drag event in the constructor and unsubscribes when cancelled or when
 * its Operation ends. The tool holds one sushi at a time: it is set when an operation starts and
 * cleared after a cut or on CancelInteraction. On success the tool's Cut coroutine runs to
 * completion before the operation is removed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TalreLin.School.Core.Tools.PlaceValueCube.View;
using TalreLin.School.Core.Utilities;
using TalreLin.School.Utilities.QuickTimeButton;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Random = UnityEngine.Random;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.ContextualActions
{
    public class SushiContextualSlicer : MonoBehaviour, SushiContextualActionsManager.ISushiClickHandler,
        SushiContextualActionsManager.ISushiDragHandler, SushiContextualActionsManager.ICancelWhenAnotherInteractionSucceeds, SushiContextualActionsManager.IInteractionController
    {
        [SerializeField, Header("Dependencies")] private QuickTimeButtonDrag contextualButtonPrefab;
        [SerializeField] private Transform contextualButtonContainer;

        public class SushiSlicerOperation
        {
            private SushiContextualSlicer slicer;
            private QuickTimeButtonDrag button;
            private Sushi sushi;
            public Sushi Sushi => sushi;
            private SushiScissorDraggingTool _sushiScissorDraggingTool;

            public SushiSlicerOperation(SushiScissorDraggingTool sushiScissorDraggingTool,
                SushiContextualSlicer slicer, Sushi sushi,
                QuickTimeButtonDrag button)
            {
                this.sushi = sushi;
                this.slicer = slicer;
                this.button = button;
                _sushiScissorDraggingTool = sushiScissorDraggingTool;
                // The subscription made here is removed in Cancel and at the end of Operation.
                button.OnDragEvent += OnDrag;
            }

            public bool Contains(Sushi sushi)
            {
                return this.sushi == sushi;
            }

            private void OnDrag(Vector3 position)
            {
                _sushiScissorDraggingTool.SetCursor(position);
            }

            /// <summary>
            /// The offset does not depend on orientation: one unit left and Multiplier plus 0.5 up,
            /// so Multiplier 3 gives (-1, 3.5).
            /// </summary>
            public void UpdatePosition()
            {
                button.gameObject.SetActive(true);
                button.transform.position = sushi.transform.position;
                
                Vector3 sushiSize = new Vector3(-1, sushi.Multiplier + 0.5f);
                button.transform.position += new Vector3(sushiSize.x,
                    sushiSize.y);

                Vector3 localPos = button.transform.localPosition;
                localPos.z = 0;
                button.transform.localPosition = localPos;
            }

            public IEnumerator Operation()
            {
                button.Launch();
                // Hands the sushi to the scissor tool as soon as the button starts, so drags can
                // move the cursor over it.
                _sushiScissorDraggingTool.SetSushi(sushi);
                while (button.State == QuickTimeState.Run)
                {
                    UpdatePosition();
                    yield return 0;
                }

                if (button.State == QuickTimeState.Success)
                {
                    // Yielding the cut keeps this operation listed until cutting ends, so
                    // IsSlicing ignores clicks on that sushi meanwhile.
                    yield return slicer.SliceSushi();
                }
                button.OnDragEvent -= OnDrag;
            }
           
            public void Restart()
            {
                button.Launch();
            }

            public void Cancel()
            {
                button.Cancel();
                button.OnDragEvent -= OnDrag;
            }

            public bool IsAlreadyShowingButton(Sushi sushi)
            {
                return this.sushi == sushi && button.State == QuickTimeState.Run;
            }
        }

        public event SushiContextualActionsManager.InteractionEvent OnInteractionSuccess;

        private List<SushiSlicerOperation> operations = new List<SushiSlicerOperation>();
        [SerializeField] private Sprite iconSprite;
        [SerializeField] private SushiScissorDraggingTool sushiScissorDraggingTool;
        
        private List<ISushiDestructor> sushiDestructors;

        private void Awake()
        {
            sushiDestructors = FindObjectsOfType<MonoBehaviour>().OfType<ISushiDestructor>().ToList();
            foreach (ISushiDestructor sushiDestructor in sushiDestructors)
            {
                sushiDestructor.OnSushiDestroyed += OnSushiDestroyed;
            }
        }

        private void CancelOperationsForOtherSushis(Sushi sushi)
        {
            foreach (var operation in operations)
            {
                if (operation.Sushi != sushi)
                {
                    operation.Cancel();
                }
            }
        }

        /// <summary>
        /// Uses the same order as the rotator: restart a live button, ignore a busy sushi,
        /// otherwise cancel other sushis' buttons and start a new operation.
        /// </summary>
        public void OnSushiClick(Sushi sushi)
        {
            SushiSlicerOperation runningOperation = FindRunningOperation(sushi);
            if (runningOperation != null)
            {
                runningOperation.Restart();
                return;
            }

            if (IsSlicing(sushi))
            {
                return;
            }

            CancelOperationsForOtherSushis(sushi);
            StartCoroutine(StartSliceOperation(sushi));
        }

        public void OnSushiDrag(Sushi sushi)
        {
            SushiSlicerOperation runningOperation = FindRunningOperation(sushi);
            if (runningOperation != null)
            {
                runningOperation.Cancel();
            }
        }

        /// <summary>
        /// Raises OnInteractionSuccess before the cut starts, then clears the tool's sushi once Cut
        /// has finished.
        /// </summary>
        private IEnumerator SliceSushi()
        {
            OnInteractionSuccess?.Invoke(this);
            yield return sushiScissorDraggingTool.Cut();
            sushiScissorDraggingTool.SetSushi(null);
        }

        private IEnumerator StartSliceOperation(Sushi sushi)
        {
            // Creates one button per operation, and the prefab needs an Icon child with an Image.
            QuickTimeButtonDrag button = Instantiate(contextualButtonPrefab, contextualButtonContainer);
            button.transform.Find("Icon").GetComponent<Image>().sprite = iconSprite;
            SushiSlicerOperation operation = new SushiSlicerOperation(sushiScissorDraggingTool,this, sushi, button);
            operations.Add(operation);

            yield return operation.Operation();
            operations.Remove(operation);
        }

        private bool IsSlicing(Sushi sushi)
        {
            foreach (var o in operations)
            {
                if (o.Contains(sushi))
                {
                    return true;
                }
            }

            // Also treats the sushi as busy while its transform is tweening.
            return DOTween.IsTweening(sushi.transform);
        }

        private SushiSlicerOperation FindRunningOperation(Sushi sushi)
        {
            foreach (var operation in operations)
            {
                if (operation.IsAlreadyShowingButton(sushi))
                {
                    return operation;
                }
            }

            return null;
        }

        /// <summary>
        /// Besides cancelling every button, it detaches the sushi from the scissor tool.
        /// </summary>
        public void CancelInteraction()
        {
            operations.ForEach(o => o.Cancel());
            sushiScissorDraggingTool.SetSushi(null);
        }

        /// <summary>
        /// Cancels the destroyed sushi's operation, then CancelInteraction cancels every other
        /// operation too, so destroying any sushi ends all slice buttons.
        /// </summary>
        private void OnSushiDestroyed(Sushi sushi)
        {
            foreach (var operation in operations)
            {
                if (operation.Contains(sushi))
                {
                    operation.Cancel();
                }
            }
            CancelInteraction();
        }
    }
}
