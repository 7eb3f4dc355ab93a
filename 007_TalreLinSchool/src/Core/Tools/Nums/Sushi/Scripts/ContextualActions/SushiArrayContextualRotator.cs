/*
 * Offers a rotate action for a clicked sushi array. A click spawns a quick-time button that
 * follows the sushi, and if the button ends in success the array turns a quarter turn clockwise
 * around a temporary pivot. Clicks and drags arrive through the handler interfaces, which start,
 * restart or cancel entries in the operations list; a coroutine drives each entry and polls its
 * button every frame. RotateSushi raises OnInteractionSuccess before animating, and
 * OnRotationComplete undoes the pivot parenting and turns the colliders back on. Destruction
 * events from each ISushiDestructor found at Awake cancel the matching operations.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TalreLin.School.Core.Tools.PlaceValueCube.View;
using TalreLin.School.Utilities;
using UnityEngine;
using QuickTimeButton = TalreLin.School.Core.Tools.PlaceValueCube.View.QuickTimeButton;
using QuickTimeState = TalreLin.School.Utilities.QuickTimeButton.QuickTimeState;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.ContextualActions
{
    public class SushiArrayContextualRotator : MonoBehaviour,
        SushiContextualActionsManager.ISushiClickHandler,
        SushiContextualActionsManager.ISushiDragHandler,
        SushiContextualActionsManager.ICancelWhenAnotherInteractionSucceeds,
        SushiContextualActionsManager.IInteractionController
    {
        /// <summary>
        /// Length in seconds of the quarter-turn tween on the pivot.
        /// </summary>
        private const float RotateAnimationDuration = 0.35f;

        [Header("Dependencies")]

        [SerializeField]
        private QuickTimeButton contextualButtonPrefab = null;

        [SerializeField]
        private Transform contextualButtonContainer = null;

        [SerializeField]
        private AudioClip rotateAudioClip = null;

        [SerializeField]
        private Sprite iconSprite = null;

        /// <summary>
        /// Every active ISushiDestructor in the scene at Awake, kept so OnDestroy unsubscribes from
        /// the same set.
        /// </summary>
        private List<ISushiDestructor> sushiDestructors;

        /// <summary>
        /// One entry per live quick-time button. An entry is added when its button is spawned and
        /// removed when its coroutine ends, whatever end state the button reaches.
        /// </summary>
        private List<SushiArrayRotateOperation> operations = new List<SushiArrayRotateOperation>();

        /// <summary>
        /// Temporary pivot for each sushi while its rotation tween runs; RotateSushi writes it, and
        /// OnRotationComplete reads and clears it.
        /// </summary>
        private Dictionary<Sushi, GameObject> rotationsPivots = new Dictionary<Sushi, GameObject>();

        public event SushiContextualActionsManager.InteractionEvent OnInteractionSuccess;

        void Awake()
        {
            sushiDestructors = FindObjectsOfType<MonoBehaviour>().OfType<ISushiDestructor>().ToList();
            foreach (var sushiDestructor in sushiDestructors)
            {
                sushiDestructor.OnSushiDestroyed += OnSushiDestroyed;
            }
        }

        /// <summary>
        /// In division mode a click cancels every pending button. Otherwise, a click on a sushi
        /// whose button is still running relaunches that button. A click on a sushi with no listed
        /// operation and no tween on its own transform cancels other sushis' buttons and spawns a
        /// new one. Any other click is ignored.
        /// </summary>
        public void OnSushiClick(Sushi sushi)
        {
            if (!sushi.DivisionMode)
            {
                var operation = FindRunningOperation(sushi);
                if (operation != null)
                {
                    operation.Restart();
                }
                else if (!IsRotating(sushi))
                {
                    CancelOperationsForOtherSushis(sushi);
                    StartCoroutine(StartRotateOperation(sushi));
                }
            }
            else
            {
                CancelInteraction();
            }
        }

        void CancelOperationsForOtherSushis(Sushi sushi)
        {
            foreach (var op in operations)
            {
                // There is only one sushi at a time, so cancel previous ones.
                if (op.Sushi != sushi)
                {
                    op.Cancel();
                }
            }
        }

        /// <summary>
        /// Dragging a sushi withdraws its running button; operations whose button has already ended
        /// are left alone.
        /// </summary>
        public void OnSushiDrag(Sushi sushi)
        {
            var runningOperation = FindRunningOperation(sushi);
            if (runningOperation != null)
            {
                runningOperation.Cancel();
            }
        }

        /// <summary>
        /// Cancels the button of every operation tied to the destroyed sushi; the entries leave the
        /// list when their coroutines finish.
        /// </summary>
        public void OnSushiDestroyed(Sushi sushi)
        {
            foreach (var op in operations)
            {
                if (op.Contains(sushi))
                {
                    op.Cancel();
                }
            }
        }

        /// <summary>
        /// Spawns a button in the container and sets the sprite on its child Icon image. It then
        /// waits on the nested operation coroutine before removing the entry, so the list holds the
        /// entry for the button's whole life.
        /// </summary>
        IEnumerator StartRotateOperation(Sushi sushi)
        {
            var quickTimeButton = Instantiate(contextualButtonPrefab, contextualButtonContainer);
            quickTimeButton.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>().sprite = iconSprite;
            var operation = new SushiArrayRotateOperation(this, sushi, quickTimeButton);
            operations.Add(operation);
            yield return operation.Operation();

            operations.Remove(operation);
        }

        /// <summary>
        /// True while an operation for the sushi is still listed, or while DOTween has a tween
        /// whose target is the sushi transform itself; the rotation tween targets the pivot
        /// instead.
        /// </summary>
        bool IsRotating(Sushi sushi)
        {
            foreach (var op in operations)
            {
                if (op.Contains(sushi))
                {
                    return true;
                }
            }

            return DOTween.IsTweening(sushi.transform);
        }

        SushiArrayRotateOperation FindRunningOperation(Sushi sushi)
        {
            foreach (var op in operations)
            {
                if (op.IsAlreadyShowingButton(sushi))
                {
                    return op;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets enabled on every BoxCollider in the sushi hierarchy: off for the tween, on again in
        /// OnRotationComplete.
        /// </summary>
        void ToggleColliders(Sushi sushi, bool value)
        {
            var boxes = sushi.GetComponentsInChildren<BoxCollider>();
            foreach (var box in boxes)
            {
                box.enabled = value;
            }
        }

        void RotateSushi(Sushi sushi)
        {
            // The event is raised before any animation, so the manager cancels other interactions
            // first.
            OnInteractionSuccess?.Invoke(this);
            SoundMgr.PlaySoundOnCam(rotateAudioClip, 0.4f);
            var positionBeforeRotation = sushi.transform.position;
            // Disable colliders.
            ToggleColliders(sushi, false);

            // Notify start.
            var actionNotifiers = sushi.GetComponentsInChildren<IRotationActionNotifier>();
            foreach (var actionNotifier in actionNotifiers)
            {
                actionNotifier.StartRotation();
            }

            // Create pivot.
            var rotationPivot = new GameObject("SushiRotationPivot");
            rotationPivot.transform.SetParent(sushi.transform.parent);
            // The pivot sits at an offset of (Multiplicand × 0.5 − 0.5, Multiplier × 0.5) from the
            // sushi origin; for Multiplicand 4 and Multiplier 2 that is (1.5, 1, 0).
            rotationPivot.transform.position = sushi.transform.position +
                                               new Vector3((sushi.Multiplicand * 0.5f) - 0.5f, sushi.Multiplier * 0.5f);
            // Reparenting under the pivot lets the pivot's −90 degree z rotation swing the sushi
            // around that point.
            sushi.transform.SetParent(rotationPivot.transform);
            rotationsPivots[sushi] = rotationPivot;
            
            // Animate
            rotationPivot.transform.DORotate(new Vector3(0, 0, -90f), RotateAnimationDuration)
                .SetEase(Ease.InOutCubic)
                .OnComplete(() => { OnRotationComplete(sushi, positionBeforeRotation); });
        }

        /// <summary>
        /// Moves the sushi back under the pivot's parent with no local rotation and calls SetValues
        /// with Multiplicand first and Multiplier second. The sushi is then placed at the pivot
        /// minus the offset, recomputed from the values read after SetValues. Finally the pivot is
        /// destroyed and its dictionary entry removed.
        /// </summary>
        void OnRotationComplete(Sushi sushi, Vector3 positionBeforeRotation)
        {
            var rotationPivot = rotationsPivots[sushi];
            sushi.transform.SetParent(rotationPivot.transform.parent);
            sushi.transform.localRotation = Quaternion.identity;
            sushi.SetValues(sushi.Multiplicand, sushi.Multiplier);
            sushi.transform.position = rotationPivot.transform.position -
                                       new Vector3((sushi.Multiplicand * 0.5f) - 0.5f, sushi.Multiplier * 0.5f);
            Destroy(rotationPivot);
            rotationsPivots.Remove(sushi);
            
            // Enable colliders.
            ToggleColliders(sushi, true);

            // Notify completion.
            var actionNotifiers = sushi.GetComponentsInChildren<IRotationActionNotifier>();
            foreach (var actionNotifier in actionNotifiers)
            {
                actionNotifier.RotationComplete();
            }
        }

        /// <summary>
        /// Cancels the buttons of all listed operations. The manager calls this when another
        /// interaction succeeds, and a click in division mode calls it too.
        /// </summary>
        public void CancelInteraction()
        {
            operations.ForEach(o => { o.Cancel(); });
        }

        /// <summary>
        /// Pairs one sushi with its quick-time button; the Operation coroutine drives the button
        /// from launch to its end state.
        /// </summary>
        private class SushiArrayRotateOperation
        {
            private SushiArrayContextualRotator rotator;
            private QuickTimeButton button;
            private Sushi sushi;

            public Sushi Sushi
            {
                get { return sushi; }
            }

            public SushiArrayRotateOperation(SushiArrayContextualRotator rotator, Sushi sushi,
                QuickTimeButton button)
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
            /// Shows the button at the sushi position plus (Multiplicand, Multiplier + 0.5). A 3 by
            /// 2 sushi at (2, 1, 5) puts it at (5, 3.5, 5) in world space, and then its local z is
            /// set to 0.
            /// </summary>
            public void UpdatePosition()
            {
                button.gameObject.SetActive(true);
                button.transform.position = sushi.transform.position;
                var buttonContainer = new Vector3(sushi.Multiplicand, sushi.Multiplier + 0.5f, 0);

                // Adjust height.
                button.transform.position += new Vector3(buttonContainer.x, buttonContainer.y);
                var localPosition = button.transform.localPosition;
                localPosition.z = 0;
                button.transform.localPosition = localPosition;
            }

            public void Restart()
            {
                button.Launch();
            }

            /// <summary>
            /// Launches the button and repositions it every frame while its state is Run. The sushi
            /// is rotated only if the final state is Success; any other end state just lets the
            /// coroutine finish.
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

            /// <summary>
            /// Unlike Contains, this also requires the button to be running, so a finished
            /// operation still in the list does not count.
            /// </summary>
            public bool IsAlreadyShowingButton(Sushi sushi)
            {
                return this.sushi == sushi && button.State == QuickTimeState.Run;
            }
        }

        /// <summary>
        /// Implemented by components under a sushi. StartRotation is called after colliders go off
        /// and before the pivot is made; RotationComplete is called after colliders come back on.
        /// </summary>
        public interface IRotationActionNotifier
        {
            void StartRotation();
            void RotationComplete();
        }

        /// <summary>
        /// Unsubscribes from the same destructors found in Awake.
        /// </summary>
        void OnDestroy()
        {
            foreach (var sushiDestructor in sushiDestructors)
            {
                sushiDestructor.OnSushiDestroyed -= OnSushiDestroyed;
            }
        }
    }
}
