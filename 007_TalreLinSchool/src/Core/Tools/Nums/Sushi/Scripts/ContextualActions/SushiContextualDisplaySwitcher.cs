/*
 * Offers one quick-time button per displayer type other than the sushi's current one, and switches
 * the sushi's display to the type whose button succeeds. A click runs StartDisplaySwitchOperation,
 * which builds a SushiContextualDisplaySwitchOperation per option and spaces their buttons
 * horizontally. Each operation runs as its own coroutine that keeps its button under the sushi
 * every frame. A successful button calls SwitchDisplay, which raises OnInteractionSuccess, plays a
 * click sound, applies the displayer and cancels the sibling buttons. The shared operations list
 * lets clicks restart running buttons, and lets drags, destruction events, clicks on another sushi
 * and CancelInteraction cancel them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer;
using TalreLin.School.Core.Tools.PlaceValueCube.View;
using TalreLin.School.Utilities.QuickTimeButton;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.ContextualActions
{
    public class SushiContextualDisplaySwitcher : MonoBehaviour, SushiContextualActionsManager.ISushiClickHandler, SushiContextualActionsManager.ISushiDragHandler,
        SushiContextualActionsManager.ICancelWhenAnotherInteractionSucceeds, SushiContextualActionsManager.IInteractionController
    {
        [SerializeField][Header("Dependencies")] private QuickTimeButton contextualButtonPrefab;
        [SerializeField] private Transform contextualButtonContainer;
        [SerializeField] private AudioClip clickAudioClip;
        /// <summary>
        /// Candidate displayers in button order; the entry matching the sushi's current displayer
        /// gets no button.
        /// </summary>
        [SerializeField] private DisplayerOptionsData[] displayerOptionsData;
        
        private List<SushiContextualDisplaySwitchOperation> operations = new List<SushiContextualDisplaySwitchOperation>();
        /// <summary>
        /// Spacing expressed as a fraction of the camera's half view width, since UpdatePosition
        /// multiplies it by orthographicSize * aspect.
        /// </summary>
        private float distanceBetweenButtons = 0.11f;
        
        [System.Serializable]
        public class DisplayerOptionsData
        {
            public SushiDisplayerType displayerType;
            public Sprite iconSprite;
        }
        
        private List<ISushiDestructor> sushiDestructors;
        private Camera mainCamera;

        public event SushiContextualActionsManager.InteractionEvent OnInteractionSuccess;

        private void Awake()
        {
            // Cached once and handed to every operation for its orthographicSize and aspect.
            mainCamera = Camera.main;

            // Scans every MonoBehaviour in the scene once, so only destructors present at Awake
            // are subscribed; OnDestroy undoes these subscriptions.
            sushiDestructors = FindObjectsOfType<MonoBehaviour>().OfType<ISushiDestructor>().ToList();

            foreach (var sushiDestructor in sushiDestructors)
                sushiDestructor.OnSushiDestroyed += OnSushiDestroyed;
        }

        public void OnSushiClick(Sushi sushi)
        {
            // Clicking a sushi whose buttons are still running relaunches all of them instead of
            // building new ones.
            var operations = FindRunningOperations(sushi);
            if (operations.Length > 0)
            {
                foreach (var operation in operations)
                    operation.Restart();
                return;
            }

            // Dismisses other sushis' buttons so only the clicked sushi shows choices.
            CancelOperationsForOtherSushis(sushi);

            StartCoroutine(StartDisplaySwitchOperation(sushi));
        }

        private void CancelOperationsForOtherSushis(Sushi sushi)
        {
            foreach (var op in operations)
                if (op.Sushi != sushi)
                    op.Cancel();
        }

        public void OnSushiDrag(Sushi sushi)
        {
            var runningOperations = FindRunningOperations(sushi);

            // Dragging the sushi dismisses every running button it has.
            if (runningOperations.Length > 0)
                foreach (var op in runningOperations)
                    op.Cancel();
        }

        public void OnSushiDestroyed(Sushi sushi)
        {
            foreach (var operation in operations)
                if (operation.Contains(sushi))
                    operation.Cancel();
        }

        private IEnumerator StartDisplaySwitchOperation(Sushi sushi)
        {
            // Offsets run -0.11, 0, 0.11 and so on; with three options of which one is current,
            // the two buttons get -0.11 and 0, and the second gets no horizontal shift.
            float offset = -distanceBetweenButtons;

            var operationsForCurrentSushi = new List<SushiContextualDisplaySwitchOperation>();
            var displayerManager = sushi.GetComponentInChildren<SushiDisplayerManager>();
           Coroutine coroutine = null;
            foreach (var data in displayerOptionsData)
            {
               
                // The offset advances only for buttons actually created, so skipping the active
                // displayer leaves no gap.
                if (displayerManager.CurrentDisplayer.DisplayerType != data.displayerType)
                {
                    var button = Instantiate(contextualButtonPrefab, contextualButtonContainer);
                    button.transform.Find("Icon").GetComponent<Image>().sprite = data.iconSprite;
                    
                    var operation = new SushiContextualDisplaySwitchOperation(this, sushi, button, offset, data.displayerType, mainCamera);
                    operationsForCurrentSushi.Add(operation);
                    operations.Add(operation);
                    offset += distanceBetweenButtons;

                    // Each operation runs in its own coroutine; only the handle of the last one
                    // started is kept.
                    coroutine = StartCoroutine(operation.Operation());
                }
            }

            // Waits for the last-started operation only; if no button was created the handle is
            // null and this waits a single frame.
            yield return coroutine;

            // Removes all of this sushi's operations, whether they succeeded or were cancelled.
            foreach (var operation in operationsForCurrentSushi)
            {
                operations.Remove(operation);
            }
        }

        private SushiContextualDisplaySwitchOperation[] FindRunningOperations(Sushi sushi)
        {
            // Only operations whose buttons are in Run count; finished ones still in the list are
            // ignored.
            return operations.Where(x => x.IsAlreadyShowingButton(sushi)).ToArray();
        }

        private void SwitchDisplay(Sushi sushi, SushiDisplayerType displayerType)
        {
            // Raised before the switch is applied, followed by the click sound at volume 0.4.
            OnInteractionSuccess?.Invoke(this);
            
            SoundMgr.PlaySoundOnCam(clickAudioClip, 0.4f, false);

            var displayerManager = sushi.GetComponentInChildren<SushiDisplayerManager>();
            displayerManager.SetDisplayer(displayerType);

            // Cancels every tracked operation of a different displayer type, which includes the
            // siblings of the button that just succeeded; operations of the same type are left as
            // they are.
            foreach (var operation in operations)
            {
                if (operation.DisplayerType != displayerType)
                    operation.Cancel();
            }
        }

        public void CancelInteraction()
        {
            operations.ForEach(o => o.Cancel());
        }

        /// <summary>
        /// Unsubscribes from the destructors found in Awake.
        /// </summary>
        private void OnDestroy()
        {
            foreach (var sushiDestructor in sushiDestructors)
                sushiDestructor.OnSushiDestroyed -= OnSushiDestroyed;
        }

        class SushiContextualDisplaySwitchOperation
        {
            private SushiContextualDisplaySwitcher displaySwitcher;
            private Sushi sushi;
            private Camera mainCamera;

            private QuickTimeButton button;
            private float iconXOffset;
            private SushiDisplayerType displayerType;

            public Sushi Sushi => sushi;
            public SushiDisplayerType DisplayerType => displayerType;

            public SushiContextualDisplaySwitchOperation(SushiContextualDisplaySwitcher displaySwitcher, Sushi sushi, QuickTimeButton button, float iconXOffset, SushiDisplayerType displayerType,
                Camera mainCamera)
            {
                this.sushi = sushi;
                this.displaySwitcher = displaySwitcher;
                this.button = button;
                this.iconXOffset = iconXOffset;
                this.displayerType = displayerType;
                this.mainCamera = mainCamera;
            }

            public void Cancel()
            {
                button.Cancel();
            }

            public void UpdatePosition()
            {
                button.gameObject.SetActive(true);

                button.transform.position = sushi.transform.position;

                // A zero offset skips the camera terms; otherwise, e.g. orthographicSize 5, aspect
                // 1.6 and offset -0.11 give 5 * -0.11 * 1.6 = -0.88 world units.
                var iconOffset = iconXOffset == 0f ? 0f : mainCamera.orthographicSize * iconXOffset * mainCamera.aspect;

                Vector3 iconPosition;

                // Vertical sushis take their x shift from Multiplicand and horizontal ones from
                // Multiplier, e.g. Multiplier 4 gives 4 / 2 - 0.5 = 1.5 plus the icon offset.
                if (sushi.IsVertical)
                    iconPosition = new Vector3(sushi.Multiplicand / 2f - 0.5f + iconOffset, 0, 0);
                else
                    iconPosition = new Vector3(sushi.Multiplier / 2f - 0.5f + iconOffset, 0, 0);

                button.transform.position += iconPosition;

                // Every button sits 0.95 world units below the sushi's origin.
                button.transform.position += Vector3.down * 0.95f;

                // Zeroes local z after the world moves so the button stays in its container's
                // plane.
                var pos = button.transform.localPosition;
                pos.z = 0;
                button.transform.localPosition = pos;
            }

            public void Restart() => button.Launch();

            public IEnumerator Operation()
            {
                button.Launch();

                while (button.State == QuickTimeState.Run)
                {
                    UpdatePosition();
                    yield return null;
                }

                if (button.State == QuickTimeState.Success)
                {
                    // SwitchDisplay then cancels this sushi's other buttons, which ends their
                    // coroutines.
                    displaySwitcher.SwitchDisplay(sushi, displayerType);
                }
            }

            public bool Contains(Sushi sushi)
            {
                return this.sushi == sushi;
            }

            public bool IsAlreadyShowingButton(Sushi sushi)
            {
                // True only while the button is in Run, which is what FindRunningOperations
                // filters on.
                return this.sushi == sushi && button.State == QuickTimeState.Run;
            }
        }
    }
}
