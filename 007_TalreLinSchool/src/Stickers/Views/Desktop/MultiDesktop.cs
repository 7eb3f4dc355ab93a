/*
 * Arranges desktop pages side by side under one draggable strip, treats the navigation bar's
 * selected index as the current page, and forwards each page's element and tap events through its
 * own events. A strip drag ends by stepping one page when the last move was fast enough, or else
 * by snapping to the page nearest world x = 0. Dragging an element into an edge band of the view
 * or over a navigation item stores a switch request that Update counts up. Once the count fills,
 * the element is added to the target page and held at its drag position while the strip slides
 * there.
 */
using System; 
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalreLin.Entities.Attributes;
using TalreLin.School.Stickers.Views.Movable;
using TalreLin.School.Utilities;
using VALROVIA.Core.Math;
using Zenject;

namespace TalreLin.School.Stickers.Views.Desktop
{
    public class MultiDesktop : MonoBehaviour
    {
        /// <summary>
        /// These events re-raise the matching events of every registered page, with the page passed
        /// along, so listeners only need to subscribe here.
        /// </summary>
        public DesktopElementPositionEvent onElementMoveBegin;
        public DesktopElementPositionEvent onElementMove;
        public DesktopElementPositionEvent onElementMoveEnd;
        public DesktopElementEvent onElementAdded;
        public DesktopElementEvent onElementRemoved;
        public DesktopEvent onDesktopTap;
        public DesktopEvent onSwipeBegin;
        public DesktopEvent onSwipeMove;
        public DesktopEvent onSwipeEnd;
        public DesktopEvent onDesktopChange;

        [Header("Dependencies")]
        [SerializeField] private Transform desktopContainer;
        [SerializeField] private Movable.Movable movableContainer;
        [SerializeField] private NavigationBar navigationBar;
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private Camera camera;
        [SerializeField] private Image background;
        /// <summary>
        /// Registered pages in the order they were added; page positions and the current index come
        /// from sibling order under desktopContainer instead.
        /// </summary>
        [ReadOnlyInInspector][SerializeField] private List<Container> desktops;

        [SerializeField][Header("Parameters")] private MultiDesktopSwitchBorder leftSwitchBorder;
        [SerializeField] private MultiDesktopSwitchBorder rightSwitchBorder;
        [SerializeField] private MultiDesktopBorderFeedback leftBorderFeedback;
        [SerializeField] private MultiDesktopBorderFeedback rightBorderFeedback;
        /// <summary>
        /// Fraction added to an end page's border feedback for each strip move event in which the
        /// strip did not move.
        /// </summary>
        [SerializeField] private float borderFeedbackSpeed = 0.1f;
        /// <summary>
        /// Seconds an element must stay in a switch zone before the page switches; the border takes
        /// the same time to fill.
        /// </summary>
        [SerializeField] private float switchWindowTimer = 1f;
        [SerializeField] private float switchDesktopAnimationDuration = 1f;
        [SerializeField] private bool desktopSwitchEnabled = true;
        [SerializeField] private bool desktopSwitchNavItemEnabled = true;
        /// <summary>
        /// Compared with the distance the strip moved in its last move event, not with a rate per
        /// second.
        /// </summary>
        [SerializeField] private float swipeVelocitySwitchThreshold = 0.5f;
        /// <summary>
        /// Left and right are fractions of the half view width where the element switch bands
        /// begin; top and bottom only shape the gizmo.
        /// </summary>
        [SerializeField] private BoundsPercentage desktopElementSwitchWindow;

        /// <summary>
        /// Length of the strip's last per-event movement, shown in the inspector and used by the
        /// release test.
        /// </summary>
        [ReadOnlyInInspector][SerializeField] private float swipeVelocityMagnitude;

        /// <summary>
        /// switchTiming is true while a request counts down, and switching is true while
        /// SwitchDesktopAnimation runs; while switching is set, the request fields below are never
        /// cleared.
        /// </summary>
        private bool  switchTiming;
        private bool  switching;
        private float switchWindowElapsed;
        private Element switchRequester;
        private Container switchDesktopTarget;
        /// <summary>
        /// The point where the dragged element is held during a switch; drag events keep updating
        /// it while switching.
        /// </summary>
        private Vector3 switchRequesterPosition;
        private Transform switchNavItem;
        /// <summary>
        /// Base scale that the highlighted navigation item returns to when the request ends.
        /// </summary>
        private float switchNavItemOriginalScale;
        private Vector3 swipePositionPast;
        private Vector3 swipeVelocity;
        /// <summary>
        /// Enabled state of the strip, saved by SetInteractable(false) and put back when
        /// interaction is re-enabled.
        /// </summary>
        private bool movableContainerEnabledPast;

        /// <summary>
        /// Holds at most one tracked coroutine per transform, so a new scale animation on a
        /// navigation item stops the previous one.
        /// </summary>
        private Dictionary<Transform, Coroutine> coroutineMap   = new Dictionary<Transform, Coroutine>();
        private List<Transform>                  intersectingItems = new List<Transform>();
        /// <summary>
        /// Scale of each navigation item when it was first highlighted, so growing it again
        /// mid-animation aims at 3× that base rather than 3× its current scale.
        /// </summary>
        private Dictionary<Transform, float>     navItemOriginalScales = new Dictionary<Transform, float>();

        public List<Container> Desktops    => desktops;
        public NavigationBar   NavigationBar => navigationBar;

        /// <summary>
        /// Falls back to the main camera before any page is registered, because Add hands the
        /// camera to each page.
        /// </summary>
        public void Start()
        {
            if (camera == null)
            {
                camera = Camera.main;
            }
            // Recorded before LayOutPages changes the strip's enabled state; if the canvas group
            // is interactable, the final SetInteractable(true) restores this recorded value.
            movableContainerEnabledPast = movableContainer.enabled;
            SetUpDesktops();
            SetUpNavigation();
            SetInteractable(canvasGroup.interactable);
        }

        private void SetUpNavigation()
        {
            if (navigationBar)
            {
                navigationBar.Selection += OnNavigationBarSelection;
                navigationBar.SetNavigationItemCount(desktops.Count);
            }
            movableContainer.MoveBegin += OnMoveContainerBegin;
            movableContainer.Move += OnMoveContainer;
            movableContainer.MoveEnd += OnMoveContainerEnd;
        }

        private void SetUpDesktops()
        {
            // Only children that carry a Container are registered; other children stay where they
            // are.
            foreach (Transform transform in desktopContainer)
            {
                Container desktop = transform.GetComponent<Container>();
                if (desktop)
                {
                    Add(desktop, true);
                }
            }
        }

        public void Update()
        {
            UpdateSwitchWindowTimer();
        }

        private void UpdateSwitchWindowTimer()
        {
            if (switchTiming)
            {
                // Elapsed time is capped at switchWindowTimer, so a 1 s window at 60 frames per
                // second fires on about the 60th frame, and a zero window fires on the next frame.
                switchWindowElapsed = Mathf.Clamp(switchWindowElapsed + Time.deltaTime, 0f, switchWindowTimer);
                if (switchWindowElapsed >= switchWindowTimer)
                {
                    // SwitchDesktop starts the animation coroutine, which clears switchTiming
                    // before its first yield, so this fires once per request.
                    SwitchDesktop();
                }
            }
            else
            {
                switchWindowElapsed = 0f;
            }
        }

        /// <summary>
        /// Stores a single switch request; while one is stored or a switch is running, later calls
        /// are ignored, so the first zone entered wins until StopSwitchWindowTimer clears it.
        /// </summary>
        private void StartSwitchWindowTimer(Element e, Container d, Vector3 p, Transform navItem = null)
        {
            if (switching == false && switchRequester == null)
            {
                switchRequester = e;
                switchDesktopTarget = d;
                switchRequesterPosition = p;
                switchTiming = true;
                switchWindowElapsed = 0f;
                switchNavItem = navItem;
                if (rightSwitchBorder && leftSwitchBorder)
                {
                    float duration = switchWindowTimer;
                    Sprite sprite = switchDesktopTarget.GetBackgroundImage();
                    Color color = switchDesktopTarget.GetBackgroundColor();
                    // Without a navigation item, the border side follows the sign of the element's
                    // world x: an element right of x = 0 opens the right border.
                    MultiDesktopSwitchBorder desiredBorder = switchRequester.transform.position.x > 0f ? rightSwitchBorder : leftSwitchBorder;
                    if (switchNavItem)
                    {
                        // With a navigation item, a target left of the current page's item opens
                        // the left border; for example, current index 2 and item index 0 give the
                        // left border.
                        desiredBorder = navItem.GetSiblingIndex() < navigationBar.GetNavigationItemIndex() ? leftSwitchBorder : rightSwitchBorder;
                        Transform trans = switchNavItem;
                        float original = trans.localScale.x;
                        if (navItemOriginalScales.TryGetValue(trans, out float baseScale) == false)
                        {
                            baseScale = original;
                            navItemOriginalScales[trans] = baseScale;
                        }
                        switchNavItemOriginalScale = baseScale;
                        // Grows to three times the cached base, so a base of 1 gives 3 even if an
                        // earlier grow was interrupted at 2.
                        float target = baseScale * 3f;
                        // The grow lasts 1.2 × the window, so it is still running when the window
                        // fills; the wrapper stops any earlier scale coroutine on this item.
                        StartCoroutine(trans, StartCoroutine(AnimationUtils.Scale(trans, original, target, duration * 1.2f, Ease.Linear, Ease.Linear)));
                    }
                    // The border fills over the same window and shows the target page's background
                    // sprite and color.
                    desiredBorder.SetOpen(true, duration, sprite, color);
                }
            }
        }

        /// <summary>
        /// Closes both borders and, if an item was highlighted, shrinks it back to its base over
        /// 0.5 s.
        /// </summary>
        private void StopSwitchWindowTimer()
        {
            if (switchTiming)
            {
                if (rightSwitchBorder && leftSwitchBorder)
                {
                    rightSwitchBorder.SetOpen(false);
                    leftSwitchBorder.SetOpen(false);
                }

                if (switchNavItem)
                {
                    Transform trans = switchNavItem;
                    float original = trans.localScale.x;
                    float target = switchNavItemOriginalScale;
                    StartCoroutine(trans, StartCoroutine(AnimationUtils.Scale(trans, original, target, 0.5f, Ease.InOutBack, Ease.InOutBack)));
                }
            }
            // During a switch animation the request is kept, because SwitchDesktopAnimation still
            // reads the requester, the target and the navigation item; a later stop made outside a
            // switch clears it.
            if (switching == false)
            {
                switchRequester = null;
                switchDesktopTarget = null;
                switchTiming = false;
                switchWindowElapsed = 0f;
                switchNavItem = null;
            }
        }

        /// <summary>
        /// Runs when the window fills: closes the borders only if timing is still on, then adds the
        /// element to the target page at its stored drag point and starts the slide.
        /// </summary>
        private void SwitchDesktop()
        {
            if (switchTiming)
            {
                if (rightSwitchBorder && leftSwitchBorder)
                {
                    rightSwitchBorder.SetOpen(false);
                    leftSwitchBorder.SetOpen(false);
                }
            }
            switchDesktopTarget.Add(switchRequester, true, true);
            switchRequester.transform.position = switchRequesterPosition;
            StartCoroutine(SwitchDesktopAnimation());
        }

        private IEnumerator SwitchDesktopAnimation()
        {
            // From here on StopSwitchWindowTimer leaves the request intact, and
            // UpdateSwitchWindowTimer stops counting.
            switching = true;
            switchTiming = false;
            GoToDesktop(switchDesktopTarget);
            switchRequester.transform.position = switchRequesterPosition;
            float elapsed = 0f;
            // The element is put back at the drag point every frame for the whole duration, and
            // OnElementMove keeps that point current, so the element stays under the drag while
            // the strip slides.
            while (elapsed < switchDesktopAnimationDuration)
            {
                switchRequester.transform.position = switchRequesterPosition;
                elapsed += Time.deltaTime;
                yield return null;
            }
            // The highlighted item shrinks only after the slide, because StopSwitchWindowTimer
            // skips the shrink once timing is off.
            if (switchNavItem)
            {
                Transform trans = switchNavItem;
                float original = trans.localScale.x;
                float target = switchNavItemOriginalScale;
                StartCoroutine(trans, StartCoroutine(AnimationUtils.Scale(trans, original, target, 0.5f, Ease.InOutBack, Ease.InOutBack)));
            }
            // switchRequester stays set until the next StopSwitchWindowTimer, so no new request
            // can start before the drag ends or the element leaves every zone.
            switching = false;
        }

        /// <summary>
        /// Records c as the tracked coroutine for t; with stopExistingCoroutines false, the earlier
        /// coroutine keeps running but is no longer tracked.
        /// </summary>
        private void StartCoroutine(Transform t, Coroutine c, bool stopExistingCoroutines = true)
        {
            if (stopExistingCoroutines)
            {
                StopCoroutines(t);
            }
            coroutineMap[t] = c;
        }

        private void StopCoroutines(Transform t)
        {
            // A transform with no entry leaves everything unchanged.
            Coroutine c = coroutineMap.ContainsKey(t) ? coroutineMap[t] : null;
            if (c is object)
            {
                coroutineMap.Remove(t);
                StopCoroutine(c);
            }
        }
        
        public void GoToDesktop(Container d, bool animate = true)
        {
            // Pages sit at x = width × index, so moving the strip to the negative of that brings
            // the page to x = 0; for example, index 2 with width 10 targets -20.
            Vector3 target = new Vector3(-d.transform.GetSiblingIndex() * d.GetWidth(), 0f, 0f);
            if (animate)
            {
                // An animated move goes through the strip's own target handling, while the bar
                // index and the event below update at once in both cases.
                movableContainer.SetTarget(target);
            }
            else
            {
                movableContainer.transform.position = target;
                movableContainer.transform.SetLocalZ(0f);
            }
            navigationBar.SetNavigationItemIndex(d.transform.GetSiblingIndex());
            onDesktopChange?.Invoke(d);
        }

        public void GoToDesktop(int index, bool animate = true)
        {
            // The index is clamped to the page range, so 7 with three pages selects page 2; at
            // least one page must exist.
            GoToDesktop(desktopContainer.GetChild(Mathf.Clamp(index, 0, desktopContainer.childCount - 1)).GetComponent<Container>(), animate);
        }

        public Container GetDesktop(int index)
        {
            return desktopContainer.GetChild(Mathf.Clamp(index, 0, desktopContainer.childCount - 1)).GetComponent<Container>();
        }

        public Container GetCurrentDesktop()
        {
            return GetDesktop(GetCurrentDesktopIndex());
        }

        /// <summary>
        /// The navigation bar's selected index is the only record of the current page.
        /// </summary>
        public int GetCurrentDesktopIndex()
        {
            return navigationBar.GetNavigationItemIndex();
        }

        /// <summary>
        /// Disabling saves the strip's enabled state first, so enabling again restores that state
        /// instead of forcing the strip on.
        /// </summary>
        public void SetInteractable(bool interactable)
        {
            canvasGroup.interactable = interactable;
            if (interactable == false)
            {
                movableContainerEnabledPast = movableContainer.enabled;
                movableContainer.enabled = interactable;
            }
            else
            {
                movableContainer.enabled = movableContainerEnabledPast;
            }
        }

        public bool GetInteractable()
        {
            return canvasGroup.interactable;
        }

        public void Add(Transform transform, bool worldPositionStays)
        {
            Container d = transform.GetComponent<Container>();
            // Uses Unity's object truth test, so a transform without a Container gets a new one.
            if (d == false)
            {
                d = transform.gameObject.AddComponent<Container>();
            }
            Add(d, worldPositionStays);
        }

        public void Add(Container desktop, bool worldPositionStays)
        {
            // A page from elsewhere is moved to the end of the strip; a page already under the
            // container keeps its slot.
            if (desktop.transform.parent != desktopContainer)
            {
                desktop.transform.SetParent(desktopContainer, worldPositionStays);
                desktop.transform.SetAsLastSibling();
            }
            // The Contains check stops repeated adds from subscribing the handlers twice.
            if (desktops.Contains(desktop) == false)
            {
                desktops.Add(desktop);
                desktop.Camera = camera;
                desktop.onElementMoveBegin += OnElementMoveBegin;
                desktop.onElementMove += OnElementMove;
                desktop.onElementMoveEnd += OnElementMoveEnd;
                desktop.onElementAdded += OnElementAdded;
                desktop.onElementRemoved += OnElementRemoved;
                desktop.onTap += OnDesktopTap;
                // Each page's own Movable is turned off so that only the strip can be dragged.
                desktop.Movable.enabled = false;
            }
            // The two steps give x = width × index + container x; for example, width 10, index 2
            // and container x -5 give 20, then 15.
            desktop.transform.SetX(desktop.GetWidth() * desktop.transform.GetSiblingIndex());
            desktop.transform.SetX(desktop.transform.position.x + desktopContainer.transform.position.x);
            LayOutPages();
        }
        
        public void Remove(Container desktop)
        {
            if (desktop.transform.parent == desktopContainer)
            {
                desktop.transform.SetParent(null);
                desktops.Remove(desktop);
                desktop.onElementMoveBegin -= OnElementMoveBegin;
                desktop.onElementMove -= OnElementMove;
                desktop.onElementMoveEnd -= OnElementMoveEnd;
                desktop.onElementAdded -= OnElementAdded;
                desktop.onElementRemoved -= OnElementRemoved;
                // The pages after the removed one move down a slot, so no empty slot is left.
                foreach (Container d in desktops)
                {
                    d.transform.SetX(d.GetWidth() * d.transform.GetSiblingIndex() + desktopContainer.transform.position.x);
                }
                LayOutPages();
            }
        }

        private void LayOutPages()
        {
            // Margins are rebuilt for all pages because adding or removing one changes which page is last; -1
            // marks an outer edge of the strip.
            foreach (Container d in desktops)
            {
                int index = d.transform.GetSiblingIndex();
                if (index == 0 && desktops.Count > 1)
                {
                    d.SetLeftRightMargin(-1f, 0f);
                }
                else if (index == desktops.Count - 1 && desktops.Count > 1)
                {
                    d.SetLeftRightMargin(0f, -1f);
                }
                else if (index == 0 && desktops.Count == 1)
                {
                    d.SetLeftRightMargin(-1f, -1f);
                }
                else
                {
                    d.SetLeftRightMargin(0f, 0f);
                }
            }
            // A single page has nothing to swipe, so the strip is draggable only with two or more
            // pages.
            movableContainer.enabled = desktops.Count > 1;
            if (desktops.Count > 0)
            {
                // View size in world units from the orthographic camera; a size of 5 with aspect 2
                // gives 20 × 10.
                float screenWidth = camera.orthographicSize * camera.aspect * 2f;
                float screenHeight = camera.orthographicSize * 2f;
                movableContainer.moveBoundsEnabled = true;
                // Bounds centred at -(n-1)·w/2 with width (n-1)·w let the strip range from
                // -(n-1)·w to 0, so three pages with w = 20 give -40 to 0. The bounds use the view
                // width while page offsets use GetWidth, so the two agree when a page spans the
                // view.
                movableContainer.moveBounds = new Bounds(new Vector3(-(desktops.Count - 1) * screenWidth * 0.5f, 0f), new Vector3((desktops.Count - 1) * screenWidth, screenHeight * 0.5f));
            }
        }

        private void OnDesktopTap(Container d)
        {
            onDesktopTap?.Invoke(d);
        }

        private void OnMoveContainerBegin(Movable.Movable m, Vector3 p)
        {
            // Starting point for the per-event movement measured in OnMoveContainer.
            swipePositionPast = p;
            onSwipeBegin?.Invoke(GetCurrentDesktop());
        }

        private void OnMoveContainer(Movable.Movable m, Vector3 p)
        {
            // Movement is the previous position minus the current one, so dragging left gives a
            // positive x; it is measured per event, not per second.
            swipeVelocity = swipePositionPast - p;
            swipeVelocityMagnitude = swipeVelocity.magnitude;
            swipePositionPast = p;
            if (leftBorderFeedback && rightBorderFeedback)
            {
                // On an end page, each move event with no movement grows that side's feedback by
                // borderFeedbackSpeed; at 0.1 per event, ten events fill it, since
                // SetSizePercentage caps the value at 1.
                if (GetCurrentDesktopIndex() == 0 && swipeVelocityMagnitude == 0f)
                {
                    leftBorderFeedback.SetSizePercentage(leftBorderFeedback.GetSizePercentage() + borderFeedbackSpeed);
                }
                else if (GetCurrentDesktopIndex() == desktops.Count - 1 && swipeVelocityMagnitude == 0f)
                {
                    rightBorderFeedback.SetSizePercentage(rightBorderFeedback.GetSizePercentage() + borderFeedbackSpeed);
                }
            }
            onSwipeMove?.Invoke(GetCurrentDesktop());
        }

        private void OnMoveContainerEnd(Movable.Movable m, Vector3 p)
        {
            if (leftBorderFeedback && rightBorderFeedback)
            {
                leftBorderFeedback.SetSizePercentage(0f);
                rightBorderFeedback.SetSizePercentage(0f);
            }
            // Only the last move event counts: above the threshold the strip steps one page in the
            // drag direction, so a final leftward move of 0.8 with a threshold of 0.5 goes to the
            // next page.
            if (swipeVelocityMagnitude > swipeVelocitySwitchThreshold)
            {
                navigationBar.SetNavigationItemIndex(navigationBar.GetNavigationItemIndex() + (swipeVelocity.x > 0f ? 1 : -1));
                // GetDesktop clamps the stepped index and GoToDesktop writes the clamped index
                // back to the bar, so a step past either end stays on the end page.
                GoToDesktop(GetDesktop(navigationBar.GetNavigationItemIndex()));
            }
            else
            {
                // A slow release snaps to the page whose position is nearest the world origin.
                float distanceMin = float.MaxValue;
                Container desktopTarget = null;
                foreach (Container d in desktops)
                {
                    float distance = Vector3.Distance(Vector3.zero, d.transform.position);
                    if (distance < distanceMin)
                    {
                        distanceMin = distance;
                        desktopTarget = d;
                    }
                }
                GoToDesktop(desktopTarget);
            }
            onSwipeEnd?.Invoke(GetCurrentDesktop());
        }

        private void OnNavigationBarSelection(int index)
        {
            // A bar selection raises the same begin and end events as a drag, so listeners see one
            // sequence.
            onSwipeBegin?.Invoke(GetCurrentDesktop());
            GoToDesktop(index);
            onSwipeEnd?.Invoke(GetCurrentDesktop());
        }

        private void OnElementMoveBegin(Container d, Element e, Vector3 p)
        {
            onElementMoveBegin?.Invoke(d, e, p);
        }

        private void OnElementMove(Container d, Element e, Vector3 p)
        {
            onElementMove?.Invoke(d, e, p);
            if (switching)
            {
                // During a switch, the drag keeps moving the point where the element is held.
                switchRequesterPosition = p;
            }

            // X position
            float isosceles            = e.GetWidth() * 0.5f;
            float xActual              = e.transform.position.x; 
            float xCamera              = camera.orthographicSize * camera.aspect; 
            float xCameraSwitchWindowR = xCamera * desktopElementSwitchWindow.right;
            float xCameraSwitchWindowL = -xCamera * desktopElementSwitchWindow.left;

            // A navigation item under the element takes priority over the edge bands.
            Transform interactable = desktopSwitchNavItemEnabled ? CheckPotentialSwitchFlashNavigation(e) : null;
            if (interactable)
            {
                if (interactable != switchNavItem)
                {
                    // A different item replaces the stored request, because StartSwitchWindowTimer
                    // ignores calls while a request is stored.
                    StopSwitchWindowTimer();
                }
                // Hovering over the current page's own item starts nothing.
                if (interactable.GetSiblingIndex() != navigationBar.GetNavigationItemIndex())
                {
                    StartSwitchWindowTimer(e, GetDesktop(interactable.GetSiblingIndex()), p, interactable);
                }
            }
            else if (xActual > xCameraSwitchWindowR || xActual + isosceles > xCamera)
            {
                // Right zone: x is past the right band, or the element's right half-width reaches
                // past the view edge; with a view half-width of 10, an element at 7 with width 8
                // reaches 11 and qualifies.
                int next = navigationBar.GetNavigationItemIndex() + 1;
                // The index equals its clamp only when it names a valid page, so the last page has
                // no next switch; with three pages, index 2 gives 3, which clamps to 2.
                if (next == Mathf.Clamp(next, 0, desktops.Count - 1))
                {
                    Container desktop = GetDesktop(next);
                    if (desktop)
                    {
                        StartSwitchWindowTimer(e, desktop, p);
                    }
                }
            }
            else if (e.transform.position.x < xCameraSwitchWindowL || xActual - isosceles < -xCamera)
            {
                // The left zone mirrors the right one, and both are measured from world x = 0.
                int previous = navigationBar.GetNavigationItemIndex() - 1;
                if (previous == Mathf.Clamp(previous, 0, desktops.Count - 1))
                {
                    Container desktop = GetDesktop(previous);
                    if (desktop)
                    {
                        StartSwitchWindowTimer(e, desktop, p);
                    }
                }
            }
            else
            {
                // Outside every zone, the request is dropped.
                StopSwitchWindowTimer();
            }
        }

        /// <summary>
        /// Returns the navigation item whose screen position lies inside the element's first child
        /// Image rect, picking the nearest by x and y when several do, or null when none does.
        /// </summary>
        private Transform CheckPotentialSwitchFlashNavigation(Element e)
        {
            Transform potentialNavItemTarget = null;
            // The list is reused across calls and cleared each time.
            intersectingItems.Clear();
            foreach (Transform item in navigationBar.NavigationBarItemContainer)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(e.GetComponentInChildren<Image>().GetComponent<RectTransform>(), 
                    RectTransformUtility.WorldToScreenPoint(camera, item.position), camera))
                {
                    intersectingItems.Add(item);
                }
            }
            float distance = float.MaxValue;
            foreach (Transform item in intersectingItems)
            {
                float d = Vector2.Distance(item.position, e.transform.position);
                if (d < distance)
                {
                    potentialNavItemTarget = item;
                    distance = d;
                }
            }
            return potentialNavItemTarget;
        }

        private void OnElementMoveEnd(Container d, Element e, Vector3 p)
        {
            onElementMoveEnd?.Invoke(d, e, p);
            // Ending a drag always calls stop; during a switch animation the request survives
            // until a later stop.
            StopSwitchWindowTimer();
        }

        private void OnElementAdded(Container d, Element e)
        {
            onElementAdded?.Invoke(d, e);
        }

        private void OnElementRemoved(Container d, Element e)
        {
            onElementRemoved?.Invoke(d, e);
        }

        /// <summary>
        /// Draws the element switch bands around the current page, scaled by this rect's share of
        /// the root canvas; a rect half the root's width draws a 20-unit view as 10 units.
        /// </summary>
        public void OnDrawGizmos()
        {
            // Current desktop.
            RectTransform r = transform as RectTransform;
            float ratioX = r.rect.width / (r.root as RectTransform).rect.width;
            float screenW = camera.orthographicSize * camera.aspect * 2f * ratioX;
            float ratioY = r.rect.height / (r.root as RectTransform).rect.height;
            float screenH = camera.orthographicSize * 2f * ratioY;
            float halfScreenW = screenW * 0.5f;
            float halfScreenH = screenH * 0.5f;
            Container currentDesktop = desktops != null && desktops.Count > 0 ? desktops[navigationBar.GetNavigationItemIndex()] : null;
            float desktopX = currentDesktop ? currentDesktop.transform.position.x : 0f;
            float desktopY = currentDesktop ? currentDesktop.transform.position.y : 0f;

            // Desk element switch window.
            float top = halfScreenH * desktopElementSwitchWindow.top;
            float bottom = -halfScreenH * desktopElementSwitchWindow.bottom;
            float left = -halfScreenW * desktopElementSwitchWindow.left;
            float right = halfScreenW * desktopElementSwitchWindow.right;
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(new Vector3(desktopX + left, desktopY + top), new Vector3(desktopX + right, desktopY + top));
            Gizmos.DrawLine(new Vector3(desktopX + left, desktopY + bottom), new Vector3(desktopX + right, desktopY + bottom));
            Gizmos.DrawLine(new Vector3(desktopX + left, desktopY + top), new Vector3(desktopX + left, desktopY + bottom));
            Gizmos.DrawLine(new Vector3(desktopX + right, desktopY + top), new Vector3(desktopX + right, desktopY + bottom));
        }

        public delegate void DesktopElementEvent(Container container, Element element);
        public delegate void DesktopElementPositionEvent(Container container, Element element, Vector3 position);
        public delegate void DesktopEvent(Container container);
    }
}
