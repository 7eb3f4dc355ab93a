/*
 * Button that shows the grouper's state and bounces when that state changes. Clicks are forwarded
 * through the OnClick action. SetState fires an animator trigger by name and replays two
 * punch-scale tweens, one on the background and a smaller one on the icon.
 */
using System;
using TalreLin.School.Core.Tools.PlaceValueCube.Controllers;
using TalreLin.Views;
using TalreLin.Views.Buttons;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public class PlaceValueGrouperStateToggler : MonoBehaviour
    {
        public Action OnClick;

        [SerializeField]
        private Image background;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private Button button;
        [SerializeField]
        private float bumpScaleFactor = 1.1f;
        [SerializeField]
        private float bumpScaleDuration = 0.5f;
        [SerializeField]
        private int bumpScaleVibrato = 2;
        [SerializeField]
        private float bumpScaleElasticity;
        [SerializeField]
        private float bumpIconFactor = 0.8f;

        private Tween bumpBackground = null;
        private Tween bumpIcon = null;

        /// <summary>
        /// Both tweens are built once with auto-kill off and left paused. That lets SetState replay
        /// them with Restart on every state change instead of building new ones.
        /// </summary>
        private void Start()
        {
            bumpBackground = background.transform.DOPunchScale(
                    new Vector3(bumpScaleFactor, bumpScaleFactor, bumpScaleFactor), bumpScaleDuration, bumpScaleVibrato, bumpScaleElasticity)
                .SetAutoKill(false).Pause();
            
            // The icon punch is scaled by bumpIconFactor, so the defaults give 1.1 × 0.8 = 0.88.
            bumpIcon = icon.transform.DOPunchScale(
                    new Vector3(bumpScaleFactor * bumpIconFactor, bumpScaleFactor * bumpIconFactor, bumpScaleFactor * bumpIconFactor), bumpScaleDuration, bumpScaleVibrato, bumpScaleElasticity)
                .SetAutoKill(false).Pause();
            
            
            button.onClick.AddListener(OnClickHandler);
        }

        private void OnDestroy()
        {
            button.onClick.RemoveListener(OnClickHandler);
        }

        private void OnClickHandler()
        {
            OnClick?.Invoke();
        }

        /// <summary>
        /// The state string must match an animator trigger name. The tweens exist only after Start
        /// has run.
        /// </summary>
        public void SetState(string state)
        {
            animator.SetTrigger(state);
            bumpBackground.Restart();
            bumpIcon.Restart();
        }
    }
}
