/*
 * Shared base for board points that caches the RectTransform and the image's starting color, and
 * tweens the image between yellow and that color.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace VALROVIA.GeometryBoard
{
    public class GeometryBoardPointBase : MonoBehaviour
    {
        public RectTransform RectTransform { get; protected set; }
        [SerializeField]
        protected Image imgPoint;
        [SerializeField]
        protected float changeColorDuration = 0.2f;

        protected Color defaultColor;

        protected virtual void Awake()
        {
            RectTransform = GetComponent<RectTransform>();
            defaultColor = imgPoint.color;
        }

        /// <summary>
        /// DOKill stops any running tween on the image first, so rapid touch and release calls end
        /// on the last requested color.
        /// </summary>
        public virtual void OnTouchAnimaiton(bool b)
        {
            Color c = b ? Color.yellow : defaultColor;
            imgPoint.DOKill();
            imgPoint.DOColor(c, changeColorDuration);
        }
    }
}
