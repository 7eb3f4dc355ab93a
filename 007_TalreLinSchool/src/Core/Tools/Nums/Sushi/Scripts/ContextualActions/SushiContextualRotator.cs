/*
 * Shows a quick-time button beside a clicked sushi and, if the button succeeds, animates a quarter
 * turn that switches the sushi between vertical and horizontal. Each click starts a coroutine that
 * owns one SushiRotateOperation, which stays in operations while it runs. The operation moves its
 * button each frame until the button leaves the Run state, and on success it calls back into
 * RotateSushi. Clicking a sushi that already shows a button restarts that button, while dragging
 * or destroying the sushi cancels it. A new click also cancels the buttons of other sushis.
 * Destruction events come from the ISushiDestructor objects found at Awake and are unsubscribed in
 * OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TalreLin.School.Core.Tools.PlaceValueCube.View;
using TalreLin.School.Utilities.QuickTimeButton;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.ContextualActions
{
    public class SushiContextualRotator : MonoBehaviour, SushiContextualActionsManager.ISushiClickHandler,
        SushiContextualActionsManager.ISushiDragHandler, SushiContextualActionsManager.ICancelWhenAnotherInteractionSucceeds,
        SushiContextualActionsManager.IInteractionController
    {  
        [SerializeField, Header("Dependencies")] private QuickTimeButton contextualButtonPrefab;
        [SerializeField] private Transform contextualButtonContainer;

        [SerializeField] private AudioClip rotateAudioClip;

        /// <summary>
        /// Pairs one sushi with its own button instance and keeps the rotator so it can call
        /// RotateSushi when the button succeeds.
        /// </summary>
        private class SushiRotateOperation
        {
            private SushiContextualRotator rotator;
            private QuickTimeButton button;
            private Sushi sushi;
            public Sushi Sushi => sushi;

            public SushiRotateOperation(SushiContextualRotator rotator, Sushi sushi, QuickTimeButton button)
            {
                this.sushi = sushi;
                this.rotator = rotator;
                this.button = button;
            }

            public void Cancel()
            {
                button.Cancel();
            }

            /// <summary>
            /// Puts the button beyond the sushi's far edge; a horizontal sushi with Multiplier 4
            /// and Multiplicand 2 gets an offset of (3.5, 2), and a vertical one with Multiplicand
            /// 1 and Multiplier 3 gets (1.5, 1.5).
            /// </summary>
            public void UpdatePosition()
            {
                button.gameObject.SetActive(true);
                button.transform.position = sushi.transform.position;
                
                Vector3 sushiSize;
                if (sushi.IsVertical)
                {
                    sushiSize = new Vector3(sushi.Multiplicand - 0.5f, sushi.Multiplier, 0);
                }
                else
                {
                    sushiSize = new Vector3(sushi.Multiplier - 0.5f, sushi.Multiplicand, 0);
                }

                // The 1.5 floor keeps the button clear of very small sushis.
                sushiSize.x = Mathf.Max(1.5f, sushiSize.x);
                sushiSize.y = Mathf.Max(1.5f, sushiSize.y);

                button.transform.position += new Vector3(sushiSize.x,
                    sushi.IsVertical ? sushiSize.y / 2.0f : sushiSize.y);

                // The world offset is taken from the sushi's position, so local z is reset to keep
                // the button on the container's plane.
                Vector3 localPos = button.transform.localPosition;
                localPos.z = 0;
                button.transform.localPosition = localPos;
            }

            public void Restart()
            {
                button.Launch();
            }

            /// <summary>
            /// Waits one frame per loop while the button runs; any state other than Success simply
            /// ends the coroutine without rotating.
            /// </summary>
            public IEnumerator Operation()
            {
                button.Launch();

                while (button.State == QuickTimeState.Run)
                {
                    UpdatePosition();
                    yield return 0;
                }

                if (button.State == QuickTimeState.Success)
                {
                    rotator.RotateSushi(sushi);
                }
            }

            public bool Contains(Sushi sushi)
            {
                return this.sushi == sushi;
            }

            public bool IsAlreadyShowingButton(Sushi sushi)
            {
                return this.sushi == sushi && button.State == QuickTimeState.Run;
            }
        }

        /// <summary>
        /// Raised as soon as a rotation is triggered, before the animation plays.
        /// </summary>
        public event SushiContextualActionsManager.InteractionEvent OnInteractionSuccess;

        /// <summary>
        /// Holds operations whose coroutine has not yet finished; StartRotateOperation removes each
        /// one after its Operation ends.
        /// </summary>
        private List<SushiRotateOperation> operations = new List<SushiRotateOperation>();
        private const float RotateAnimationDuration = 0.35f;
        [SerializeField] private Sprite iconSprite;

        private List<ISushiDestructor> sushiDestructors;

        private void Awake()
        {
            // Only destructors that exist when Awake runs are subscribed.
            sushiDestructors = FindObjectsOfType<MonoBehaviour>().OfType<ISushiDestructor>().ToList();
            foreach (ISushiDestructor sushiDestructor in sushiDestructors)
            {
                sushiDestructor.OnSushiDestroyed += OnSushiDestroyed;
            }
        }

        /// <summary>
        /// Order matters: a live button is restarted first, then the click is ignored while this
        /// sushi still has an operation or tween, and only otherwise are other buttons cancelled
        /// and a new operation started.
        /// </summary>
        public void OnSushiClick(Sushi sushi)
        {
            SushiRotateOperation runningOperation = FindRunningOperation(sushi);
            if (runningOperation != null)
            {
                runningOperation.Restart();
                return;
            }

            if (IsRotating(sushi))
            {
                return;
            }

            CancelOperationsForOtherSushis(sushi);
            StartCoroutine(StartRotateOperation(sushi));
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

        public void OnSushiDrag(Sushi sushi)
        {
            SushiRotateOperation runningOperation = FindRunningOperation(sushi);
            if (runningOperation != null)
            {
                runningOperation.Cancel();
            }
        }

        public void OnSushiDestroyed(Sushi sushi)
        {
            foreach (var operation in operations)
            {
                if (operation.Contains(sushi))
                {
                    operation.Cancel();
                }
            }
        }

        private IEnumerator StartRotateOperation(Sushi sushi)
        {
            // Each operation gets a fresh button under the container, and the prefab must have a
            // child named Icon with an Image.
            QuickTimeButton button = Instantiate(contextualButtonPrefab, contextualButtonContainer);
            button.transform.Find("Icon").GetComponent<Image>().sprite = iconSprite;
            SushiRotateOperation operation = new SushiRotateOperation(this, sushi, button);
            operations.Add(operation);

            // Nesting the Operation coroutine keeps the operation listed until it fully ends,
            // including a rotation trigger.
            yield return operation.Operation();
            operations.Remove(operation);
        }

        private bool IsRotating(Sushi sushi)
        {
            foreach (var o in operations)
            {
                if (o.Contains(sushi))
                {
                    return true;
                }
            }

            // Also counts a sushi as busy while its transform still has a DOTween animation, which
            // covers the turn after its operation has been removed.
            return DOTween.IsTweening(sushi.transform);
        }

        private SushiRotateOperation FindRunningOperation(Sushi sushi)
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
        /// Switches the BoxColliders under the DraggableSushi child so the sushi cannot be dragged
        /// while it is turning.
        /// </summary>
        private void ToggleDragColliders(Sushi sushi, bool value)
        {
            BoxCollider[] colliders = sushi.GetComponentInChildren<DraggableSushi>().GetComponentsInChildren<BoxCollider>();

            foreach (BoxCollider c in colliders)
            {
                c.enabled = value;
            }
        }

        /// <summary>
        /// The move and the rotation run together for 0.35 seconds; a vertical sushi at (0,0) with
        /// Multiplicand 3 slides to (-0.5, 2.5) while turning to -90 degrees.
        /// </summary>
        private void RotateSushi(Sushi sushi)
        {
            OnInteractionSuccess?.Invoke(this);
            SoundMgr.PlaySoundOnCam(rotateAudioClip);
            Vector3 positionBeforeRotation = sushi.transform.position;
            ToggleDragColliders(sushi, false);
            if (sushi.IsVertical)
            {
                sushi.transform.DOMove(new Vector3(positionBeforeRotation.x - 0.5f,
                    positionBeforeRotation.y + sushi.Multiplicand - 0.5f,
                    positionBeforeRotation.z), RotateAnimationDuration).SetEase(Ease.InSine);

                sushi.transform.DORotate(new Vector3(0, 0, -90), RotateAnimationDuration)
                    .OnComplete(() => OnRotationComplete(sushi, positionBeforeRotation)).SetEase(Ease.InSine);
            }
            else
            {
                // A horizontal sushi with Multiplicand 3 at (0,0) slides to (2.5, 0.5) while
                // turning to +90 degrees.
                sushi.transform.DOMove(new Vector3(positionBeforeRotation.x + sushi.Multiplicand - 0.5f,
                    positionBeforeRotation.y + 0.5f,
                    positionBeforeRotation.z), RotateAnimationDuration).SetEase(Ease.InSine);


                sushi.transform.DORotate(new Vector3(0, 0, 90), RotateAnimationDuration)
                    .OnComplete(() => OnRotationComplete(sushi, positionBeforeRotation)).SetEase(Ease.InSine);
            }
        }

        /// <summary>
        /// Called only from the rotate tween: it undoes the visual turn and the slide, then records
        /// the new orientation through SetIsVertical instead of through the transform.
        /// </summary>
        private void OnRotationComplete(Sushi sushi, Vector3 positionBeforeRotation)
        {
            sushi.transform.localRotation = Quaternion.identity;
            sushi.transform.position = positionBeforeRotation;
            sushi.SetIsVertical(!sushi.IsVertical);
            ToggleDragColliders(sushi, true);
        }

        /// <summary>
        /// Cancels every button; each operation leaves the list only when its coroutine finishes.
        /// </summary>
        public void CancelInteraction()
        {
            operations.ForEach(o => o.Cancel());
        }

        private void OnDestroy()
        {
            foreach (ISushiDestructor sushiDestructor in sushiDestructors)
            {
                sushiDestructor.OnSushiDestroyed -= OnSushiDestroyed;
            }
        }
    }
}
