/*
 * Shows a vertical star bar whose fill, "NN/100" label and star marks at the quarter points follow
 * a percentage, and saves or restores that state. SetPct drives one reusable 0.2 s tween, and each
 * tween step calls SetPct_LL. SetPct_LL clamps and stores the value through SetPct_LLL, then
 * redraws and plays a mark effect for each threshold newly passed. SetState and GetState bypass
 * the tween so a saved bar comes back without replaying marks. AnimateYeah pops two star groups
 * that Start copies from the injected settings.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Core.Activities.Quiz.Views
{
    public class ActivityQuizStarBarView : MonoBehaviour, VALROVIA.Core.IStateable<StarBarState>
    {
        [System.Serializable]
        public class Settings
        {
            public GameObject endStarGroupLeft;
            public GameObject endStarGroupRight;
        }

        public delegate void StarBarEventHandler(ActivityQuizStarBarView starBar);

        /// <summary>
        /// Holds the prefabs for the left and right end star groups, which Start instantiates under
        /// the two anchors.
        /// </summary>
        [SerializeField] [InjectOptional] private Settings localizedSettings;
        
        [SerializeField] private TextMesh m_TxtPct;
        [SerializeField] private SpriteRenderer m_JaugeContent;
        [SerializeField] private SpriteRenderer m_Lock;
        [SerializeField] private AudioClip m_AudioMark1;
        [SerializeField] private AudioClip m_AudioMark2;
        [SerializeField] private List<GameObject> m_MarkSpot = new List<GameObject>();
        [SerializeField] private Transform topPosition;
        [SerializeField] private Transform bottomPosition;
        [SerializeField] private GameObject m_StarMarkEffect;

        [SerializeField] private RendererAnchor m_NLeft;
        [SerializeField] private RendererAnchor m_NRight;

        /// <summary>
        /// Full-height scale of the fill sprite, cached in Awake before Refresh first shrinks it;
        /// Refresh multiplies its y by the current fraction.
        /// </summary>
        private Vector3 m_JaugeScale100;
        /// <summary>
        /// Highest mark reached so far (0 to 3), so each quarter mark plays only once.
        /// </summary>
        private int m_MarkSteps;
        private float m_CurrentPct;
        /// <summary>
        /// Target last asked for, which GetState saves instead of the animated value, so a save
        /// taken mid-animation keeps the target.
        /// </summary>
        private float m_CurrentPctGoal;
        private float m_Max;
        private bool m_Stared;
        private bool m_IsFull;

        private Tweener fillAnimation;
        
        public event StarBarEventHandler onStarBarComplete;

        private void Awake()
        {
            m_JaugeScale100 = m_JaugeContent.transform.localScale;
        }

        private void Start()
        {
            // Refresh runs here rather than in Awake, so the scale Awake cached is the full one.
            Refresh();

            var left = Instantiate(localizedSettings.endStarGroupLeft);
            left.transform.SetParent(m_NLeft.transform, false);
            // Each copy takes its anchor's layer so it renders with that anchor.
            left.gameObject.layer = m_NLeft.gameObject.layer;
            
            var right = Instantiate(localizedSettings.endStarGroupRight);
            right.transform.SetParent(m_NRight.transform, false);
            right.gameObject.layer = m_NRight.gameObject.layer;
        }

        /// <summary>
        /// Height on the bar for the current fill, between the bottom (0) and top (1) points; Lock
        /// places the lock icon there.
        /// </summary>
        private Vector3 CurrentLocalPosition
        {
            get
            {
                return Vector3.Lerp(bottomPosition.localPosition, topPosition.localPosition, m_CurrentPct);
            }
        }

        /// <summary>
        /// Created once on first use and reused: auto-kill is off so ChangeValues and Restart can
        /// run it again, and it dies with the GameObject. Each update passes the tweened value to
        /// SetPct_LL.
        /// </summary>
        private Tweener FillAnimation => fillAnimation ?? (fillAnimation = DOVirtual.Float(0, 0, 0.2f, SetPct_LL)
            .SetAutoKill(false)
            .SetLink(gameObject)
            .Pause());

        public void SetPct(float _pct)
        {
            m_CurrentPctGoal = _pct;
            // Keeps the highest value ever requested, before clamping.
            m_Max = m_Max > _pct ? m_Max : _pct;
            // While the bar is not full, the value is animated from where it stands. Once full it
            // no longer moves, and a request at or above 1 only raises onStarBarComplete.
            if(m_CurrentPct < 1){
                AnimateFill(m_CurrentPct, _pct, 0.2f);
                return;
            }

            if (_pct >= 1)
                onStarBarComplete?.Invoke(this);
        }

        private void SetPct_LL(float _pct)
        {
            if (SetPct_LLL(_pct))
            {
                Refresh();

                // The checks run in order, so one large step can pass several thresholds in a
                // single update. For example, a jump from 0.2 to 0.8 plays marks 1, 2 and 3 in
                // turn.
                if (m_CurrentPct > 0.25f && m_MarkSteps < 1)
                    MarkStep(1);
                if (m_CurrentPct > 0.5f && m_MarkSteps < 2)
                    MarkStep(2);
                if (m_CurrentPct > 0.75f && m_MarkSteps < 3)
                    MarkStep(3);

                if (m_CurrentPct == 1 && m_Stared == false)
                {
                    m_Stared = true;
                }
            }
        }

        private void AnimateFill(float from, float to, float duration)
        {
            FillAnimation.ChangeValues(from, to, duration);
            FillAnimation.Restart();
        }

        /// <summary>
        /// _stp runs from 1 to 3 and picks m_MarkSpot[_stp-1], so the list needs at least three
        /// spots. The effect is parented to the bar at half scale, and the two mark sounds play 0.1
        /// s apart.
        /// </summary>
        private void MarkStep(int _stp)
        {
            m_MarkSteps = _stp;
            var star =Instantiate(m_StarMarkEffect, m_MarkSpot[_stp-1].transform.position, m_StarMarkEffect.transform.rotation);
            star.transform.parent = transform;
            star.transform.position = m_MarkSpot[_stp-1].transform.position;
            star.transform.localScale = Vector3.one * 0.5f;

            Sequence s = DOTween.Sequence();
            s.SetLink(gameObject);
            s.AppendCallback(() =>
            {
                SoundMgr.PlaySoundOnCam(m_AudioMark1);
            });
            s.AppendInterval(0.1f);
            s.AppendCallback(() =>
            {
                SoundMgr.PlaySoundOnCam(m_AudioMark2);
            });
        }

        /// <summary>
        /// Returns true only when the clamped value differs from the current one, so repeated tween
        /// values skip the redraw and mark checks.
        /// </summary>
        private bool SetPct_LLL(float _pct)
        {
            bool ret = false;
            float pct = Mathf.Clamp(_pct, 0, 1);
            if (pct != m_CurrentPct)
            {
                ret = true;
                m_CurrentPct = pct;
                m_Max = Mathf.Max(m_Max, m_CurrentPct);
            }
            return ret;
        }

        private void Refresh()
        {
            m_JaugeContent.transform.localScale = Vector3.Scale(m_JaugeScale100, new Vector3(1,m_CurrentPct,1));
            // Floors the value, so 0.456 shows "45/100" and the label only reaches 100 when the
            // bar is exactly full.
            m_TxtPct.text = Mathf.FloorToInt(m_CurrentPct * 100).ToString() + "/100";
        }

        /// <summary>
        /// Restores the bar at once, with no tween and no mark effects. Setting m_MarkSteps means
        /// marks already earned are not played again when the bar later moves past them.
        /// </summary>
        public void SetState(StarBarState activityProgression)
        {
            SetPct_LLL(activityProgression.Pct);
            m_CurrentPctGoal = activityProgression.Pct;
            m_Max = Mathf.Clamp(activityProgression.Max, 0, 1);
            m_MarkSteps = activityProgression.Mark;
            Refresh();

            if (activityProgression.Pct >= 1)
                m_IsFull = true;
        }

        public StarBarState GetState()
        {
            // A bar restored as full always reports 1 for both fractions, whatever has been set
            // since.
            return new StarBarState
            {
                Pct = m_IsFull?1:m_CurrentPctGoal,
                Max = m_IsFull?1:m_Max,
                Mark = m_MarkSteps,
            };
        }

        /// <summary>
        /// With the default waitTime of 1, both groups grow to 3.5 over 0 to 0.5 s and shrink over
        /// 1 to 1.5 s. The appended interval ends at 0.5 + waitTime, so they are hidden at 1.5 s.
        /// The OnUpdate hook is added inside the first callback, so the anchors are recomputed on
        /// every frame after that.
        /// </summary>
        public Sequence AnimateYeah(float waitTime = 1.0f)
        {
            var s = DOTween.Sequence();
            s.SetLink(gameObject);
            s.AppendCallback(() =>
            {
                m_NLeft.transform.localScale = Vector3.zero;
                m_NRight.transform.localScale = Vector3.zero;
                
                m_NLeft.gameObject.SetActive(true);
                m_NRight.gameObject.SetActive(true);

                s.OnUpdate(() =>
                {
                    m_NLeft.Compute();
                    m_NRight.Compute();
                });
            });

            s.Insert(0, m_NLeft.transform.DOScale(Vector3.one * 3.5f, 0.5f));
            s.Insert(0, m_NRight.transform.DOScale(Vector3.one * 3.5f, 0.5f).SetEase(Ease.OutBounce));

            s.AppendInterval(waitTime);

            s.Insert(waitTime, m_NLeft.transform.DOScale(Vector3.zero, 0.5f));
            s.Insert(waitTime, m_NRight.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack));

            s.AppendCallback(() =>
            {
                m_NLeft.gameObject.SetActive(false);
                m_NRight.gameObject.SetActive(false);
            });

            return s;
        }

        public void Lock()
        {
            Lock(true);
        }

        public void Unlock()
        {
            Lock(false);
        }

        /// <summary>
        /// Does nothing when no lock sprite is assigned. Otherwise it moves the lock to the current
        /// fill height before showing or hiding it.
        /// </summary>
        private void Lock(bool locked)
        {
            if (m_Lock == null)
                return;
            m_Lock.transform.localPosition = CurrentLocalPosition;
            m_Lock.enabled = locked;
        }

    }
}
