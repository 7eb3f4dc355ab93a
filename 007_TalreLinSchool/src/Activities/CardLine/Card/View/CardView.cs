/*
 * Drives one card in the card-line activity: it picks which thumbnail shows the card's content,
 * forwards drag events from its Movable, and plays success, failure and flip animations. Setters
 * only fill the content fields, and Refresh pushes them into the active thumbnail and the
 * verification text, so changes appear only after Refresh runs. Start subscribes to the Movable's
 * events. During each drag the card gets its own Canvas and GraphicRaycaster so it draws above its
 * neighbours. The flip coroutines spin the card through a list of options and land on the chosen
 * one.
 */
using System;
using System.Collections;

using TalreLin.School.Stickers.Views.Movable;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Zenject;
using Zenject.Internal;

using UnityEngine.Assertions;
using System.Collections.Generic;

//Dependencies
using VALROVIA.MathExpression;
using TalreLin.School.Activities.CardLine.Card.Model;
using TalreLin.School.Activities.CardLine.Card.View.Thumbnails;
using TalreLin.School.Utilities;


namespace TalreLin.School.Activities.CardLine.Card.View
{
    public class CardView : MonoBehaviour
    {
        //Injections
        [global::Zenject.Inject]
        private DiContainer injector;

        //Dependencies
        [SerializeField]
        [Header("Dependencies")]
        private Movable movable;
        [SerializeField]
        private Transform thumbnailContainer;
        [SerializeField]
        private CardTextThumbnail textThumbnail;
        [SerializeField]
        private CardAudioThumbnail audioThumbnail;
        [SerializeField]
        private CardImageThumbnail imageThumbnail;
        [SerializeField]
        private Text verificationText;
        [SerializeField]
        private ParticleSystem rightParticles;
        [SerializeField]
        private ParticleSystem wrongParticles;
        [SerializeField]
        private CanvasGroup back;

        //Parameters
        [SerializeField]
        [Header("Parameters")]
        private bool refreshOnStart = false;
        /// <summary>
        /// Supplies the sounds for every animation method, so it must be filled in the inspector or
        /// injected; SuccessAnimation, FailureAnimation and FlipInternal read it without a check.
        /// </summary>
        [SerializeField]
        [global::Zenject.InjectOptional]
        [Tooltip("Might be overriden or set by Injection")]
        private Settings settings = null;
        [SerializeField]
        private CardThumbnailType thumbnailType;
        [SerializeField]
        private CardThumbnailView customThumbnailPrefab = null;

        //Content
        [SerializeField]
        private float contentValue = 0f;
        [SerializeField]
        private string contentText;
        [SerializeField]
        private Sprite contentImage = null;
        [SerializeField]
        private string contentVerification;
        [SerializeField]
        private CardVerificationMode verificationMode;

        //Cache
        private Canvas canvas;
        private GraphicRaycaster raycaster;
        /// <summary>
        /// Refresh creates this from customThumbnailPrefab under thumbnailContainer on first need,
        /// then reuses it even if the prefab is changed later.
        /// </summary>
        private CardThumbnailView customThumbnail = null;

        /// <summary>
        /// Holds the pending DestroyCanvas run from the last drag end, so that a new drag can stop
        /// it.
        /// </summary>
        private Coroutine moveCoroutine;
        private bool showBack = false;

        //Interface
        public event CardViewEvent onBeginDrag;
        public event CardViewEvent onDrag;
        public event CardViewEvent onEndDrag;

        [Serializable]
        public class Settings
        {
            public AudioClip audioSuccess;
            public AudioClip audioFailure;

            public AudioClip audioFly;
            public AudioClip audioTurn;
            public AudioClip audioChosen;
        }

        public CardThumbnailType ThumbnailType
        {
            get { return thumbnailType; }
            set { thumbnailType = value; }
        }
        public Sprite ContentImage
        {
            get { return contentImage; }
            set { contentImage = value; }
        }
        public float ContentValue
        {
            get { return contentValue; }
            set { contentValue = value; }
        }
        public string ContentText
        {
            get { return contentText; }
            set { contentText = value; }
        }
        public string ContentVerification
        {
            get { return contentVerification; }
            set { contentVerification = value; }
        }
        public CardVerificationMode VerificationMode
        {
            get { return verificationMode; }
            set { verificationMode = value; }
        }
        public bool ShowBack
        {
            // The back counts as shown only when its alpha is exactly 1; any other alpha reads as
            // false.
            get { return back.alpha == 1; }
            set { back.alpha = value ? 1 : 0; }
        }
        public bool ShowVerification
        {
            // activeInHierarchy also needs every parent to be active, so on an inactive card this
            // reads false right after being set true.
            get { return verificationText.gameObject.activeInHierarchy; }
            set { verificationText.gameObject.SetActive(value); }
        }
        public bool Interactable
        {
            get { return movable.enabled; }
            set { movable.enabled = value; }
        }
        public CardThumbnailView CustomThumbnailPrefab
        {
            get { return customThumbnailPrefab; }
            set { customThumbnailPrefab = value; }
        }

        //Builtin
        void Start()
        {
            movable.MoveBegin += OnMoveBegin;
            movable.Move += OnMove;
            movable.MoveEnd += OnMoveEnd;

            // Only Always shows the verification from the start; other modes reveal it later, in
            // SuccessAnimation or at the end of a flip.
            ShowVerification = verificationMode == CardVerificationMode.Always;

            if (refreshOnStart)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Turns on only the builtin thumbnail that matches thumbnailType, creates the custom one
        /// if needed, then gives the content fields to whichever thumbnail is now active. Throws
        /// InvalidOperationException when the type is Custom and no prefab is set.
        /// </summary>
        public void Refresh()
        {
            //Refresh Thumbnails
            textThumbnail.gameObject.SetActive(thumbnailType == CardThumbnailType.Text);
            imageThumbnail.gameObject.SetActive(thumbnailType == CardThumbnailType.Image);
            audioThumbnail.gameObject.SetActive(thumbnailType == CardThumbnailType.Audio);
            if (thumbnailType == CardThumbnailType.Custom)
            {
                if (!customThumbnailPrefab) throw new InvalidOperationException("Custom thumbnail prefab not found");
                customThumbnail = customThumbnail ?? injector.InstantiatePrefabForComponent<CardThumbnailView>(customThumbnailPrefab, thumbnailContainer);
            }
            if (customThumbnail)
            {
                customThumbnail.gameObject.SetActive(thumbnailType == CardThumbnailType.Custom);
            }

            //Refresh Content
            CardThumbnailView thumbnailView = null;
            // Later lines win, so if several thumbnails are active the custom one takes
            // precedence, then audio, then image, then text.
            thumbnailView = textThumbnail.gameObject.activeInHierarchy ? textThumbnail : thumbnailView;
            thumbnailView = imageThumbnail.gameObject.activeInHierarchy ? imageThumbnail : thumbnailView;
            thumbnailView = audioThumbnail.gameObject.activeInHierarchy ? audioThumbnail : thumbnailView;
            thumbnailView = customThumbnail && customThumbnail.gameObject.activeInHierarchy ? customThumbnail : thumbnailView;

            thumbnailView.SetContent(contentValue, contentText, contentImage);
            verificationText.text = contentVerification;
        }

        //Dragging
        private void OnMoveBegin(Movable movable, Vector3 position)
        {
            // A drag that starts within a second of the last one ending cancels the pending
            // cleanup, so the existing canvas is reused.
            if (moveCoroutine != null)
            {
                StopCoroutine(moveCoroutine);
            }

            // Unity's bool check treats a destroyed component as false, so once DestroyCanvas has
            // run, the next drag adds a fresh Canvas and raycaster. The raycaster lets the card's
            // UI still receive pointer events under its own canvas.
            this.canvas = this.canvas ? this.canvas : movable.gameObject.AddComponent<Canvas>();
            this.raycaster = this.raycaster ? this.raycaster : movable.gameObject.AddComponent<GraphicRaycaster>();

            this.canvas.overrideSorting = true;
            // Sorting order rises by 2 when a drag starts and drops by 1 when it ends. A fresh
            // canvas starts at 0, is at 2 while dragged, and sits at 1 until it is removed a
            // second later. If a new drag cancels the removal, the count goes on from 1 to 3.
            this.canvas.sortingOrder += 2;
            this.canvas.sortingLayerName = "UI";

            //Trigger event
            if (onBeginDrag != null) onBeginDrag(this);
        }

        private void OnMove(Movable movable, Vector3 position)
        {
            //Trigger event
            if (onDrag != null) onDrag(this);
        }

        private void OnMoveEnd(Movable movable, Vector3 position)
        {
            this.canvas.sortingOrder--;
            moveCoroutine = StartCoroutine(DestroyCanvas(movable));

            //Trigger event
            if (onEndDrag != null) onEndDrag(this);
        }

        /// <summary>
        /// Removes the raycaster before the canvas because GraphicRaycaster requires a Canvas on
        /// the same object, and Unity will not remove a required component while the component that
        /// needs it remains.
        /// </summary>
        IEnumerator DestroyCanvas(Movable movable)
        {
            yield return new WaitForSeconds(1);
            DestroyImmediate(this.raycaster);
            DestroyImmediate(this.canvas);
            moveCoroutine = null;
        }

        //Animations
        public void SuccessAnimation()
        {
            // Relies on enum order: WhenRight and every mode declared after it show the
            // verification, and any mode declared before it hides it.
            ShowVerification = verificationMode >= CardVerificationMode.WhenRight;            
            SoundMgr.PlaySoundOnCam(settings.audioSuccess, 0.4f, false);
            rightParticles.Play();
        }

        public void FailureAnimation()
        {
            SoundMgr.PlaySoundOnCam(settings.audioFailure, 0.4f, false);
            wrongParticles.Play();
        }

        public IEnumerator FlipAnimation(List<Sprite> options, Sprite chosen) 
        {
            // Shuffles the caller's own list before the chosen item's index is looked up, so
            // chosenIndex matches the new order. If chosen is not in the list, IndexOf gives -1
            // and the final content lookup throws.
            options.Shuffle();

            yield return FlipInternal(options.Count, options.IndexOf(chosen), (index) => 
            {
                ContentImage = options[index];
            });
        }

        public IEnumerator FlipAnimation(List<string> options, string chosen)
        {
            options.Shuffle();

            yield return FlipInternal(options.Count, options.IndexOf(chosen), (index) => 
            {
                // Each option string goes through MathExpressionFormatter.Format before it becomes
                // the card text.
                ContentText = MathExpressionFormatter.Format(options[index]);
            });
        }

        /// <summary>
        /// The callback turns an option index into card content, and each following Refresh makes
        /// that content visible.
        /// </summary>
        public IEnumerator FlipInternal(int optionsCount, int chosenIndex, Action<int> setContentCallback)
        {
            /// - The Process Goes:
            ///     Move and Scale to Center
            ///     THEN Flip Until No Longer Showing Back
            ///         THEN Scale Gradually Back from Peak to Normal

            //Setup
            ShowVerification = false;
            // Starts face down with option 0 loaded, so an empty options list fails here.
            ShowBack = true;
            setContentCallback(0);
            Refresh();

            //Scale Up
            float sOri = transform.localScale.x;
            // The card is blown up to twice its x scale. Only the x component is read, so the y
            // and z set during the flip also come from x.
            float sTarget = sOri * 2f;
            // sX starts at the target, so the loop's width check holds until the first flip frame
            // moves it.
            float sX = sTarget;

            SoundMgr.PlaySoundOnCam(settings.audioFly, 0.4f, false);

            yield return AnimationUtils.Scale(transform, sOri, sTarget, 0.55f, VALROVIA.Core.Math.Ease.InBack, VALROVIA.Core.Math.Ease.InBack, VALROVIA.Core.Math.Ease.Linear);

            float elapsed = 0f;
            // elapsed is the total spinning time, capped at 1.5 s.
            float duration = 1.5f;

            // dir 1 means a half-turn narrows x from sTarget to 0; dir -1 means it widens from 0
            // back to sTarget.
            float dir = 1f;

            float flipElapsed = 0f;
            // Each half-turn lasts 0.1 s, so 1.5 s holds about 15 half-turns.
            float flipDuration = 0.1f;
            VALROVIA.Core.Math.Ease flipEase = VALROVIA.Core.Math.Ease.OutExpo;

            int i = 0;
            // Keeps spinning until 1.5 s have passed and a widening half-turn has just ended at
            // full width. Fifteen halves end on a narrowing one, so a sixteenth widening half is
            // added, about eight full turns in all, depending on frame timing.
            while (elapsed < duration || (sX != sTarget || dir == -1f))
            {
                flipElapsed = 0f;
                while (flipElapsed < flipDuration)
                {
                    // Both clocks advance by the same frame time. The clamp stops flipElapsed at
                    // exactly flipDuration on the last frame, so the interpolation gets its end
                    // value.
                    elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0f, duration);
                    flipElapsed = Mathf.Clamp(flipElapsed + Time.deltaTime, 0f, flipDuration);

                    float a = dir == 1f ? sTarget : 0f;
                    float b = dir == 1f ? -sTarget : sTarget;
                    sX = VALROVIA.Core.Math.Interpolation.Interpolate(a, a + b, flipElapsed, flipDuration, flipEase);

                    // Only x changes during the flip: y stays at twice the original x scale, and z
                    // is set to the original x scale.
                    transform.localScale = new Vector3(sX, sOri * 2f, sOri);
                    yield return null;
                }

                dir *= -1f;
                // The back shows during widening halves and is hidden during narrowing ones.
                ShowBack = dir == -1f;

                if (dir == -1f)
                {
                    SoundMgr.PlaySoundOnCam(settings.audioTurn, 0.4f, false);

                    // New content is loaded each time the card turns face down, cycling through
                    // the options; with three options the order is 0, 1, 2, 0 and so on.
                    setContentCallback(i);
                    i = (i + 1) % optionsCount;
                }

                // After the last widening half, the chosen option replaces whatever the cycle
                // loaded, and the card lands face up.
                if (elapsed >= duration && sX == sTarget)
                {
                    setContentCallback(chosenIndex);
                    ShowBack = false;
                    ShowVerification = verificationMode >= CardVerificationMode.WhenRight;
                }

                // Needed after every half-turn because the callback only sets content fields.
                Refresh();
            }

            //SCALE DOWN
            StartCoroutine(AnimationUtils.Scale(transform, transform.localScale.x, sOri * 2.5f, 0.3f, VALROVIA.Core.Math.Ease.OutBack, VALROVIA.Core.Math.Ease.OutBack, VALROVIA.Core.Math.Ease.Linear));

            // The overshoot to 2.5 times the original scale runs on its own coroutine while this
            // one plays the sound and waits 0.8 s.
            SoundMgr.PlaySoundOnCam(settings.audioChosen, 0.4f, false);
            yield return new WaitForSeconds(0.8f);

            // The shrink back takes 0.6 s but only 0.4 s is waited, so SuccessAnimation starts
            // while the shrink is still running.
            StartCoroutine(AnimationUtils.Scale(transform, transform.localScale.x, sOri, 0.6f, VALROVIA.Core.Math.Ease.BackOut, VALROVIA.Core.Math.Ease.BackOut, VALROVIA.Core.Math.Ease.Linear));

            yield return new WaitForSeconds(0.4f);

            // Plays the success sound and particles and applies the verification rule once more.
            SuccessAnimation();
        }

        //Delegates
        public delegate void CardViewEvent(CardView card);
    }
}
