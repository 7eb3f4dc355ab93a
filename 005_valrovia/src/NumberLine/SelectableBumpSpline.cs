/*
 * On selection, briefly thickens the spline from 0.1 to 0.3 and back through two chained
 * animations. Unselecting stops them and restores 0.1 at once.
 */
using System.Collections;
using UnityEngine;


namespace VALROVIA.NumberLine
{
    public class SelectableBumpSpline : Selectable
    {
        [SerializeField] private NumberLineSpline spline;

        public override void Select()
        {
            base.Select();
            StartCoroutine(BumpSpline());
        }

        public override void UnSelect()
        {
            base.UnSelect();
            // Stops the bump partway through; without this it would keep writing thickness after
            // the reset below.
            StopAllCoroutines();
            spline.SetTicknes(0.1f);
        }

        private IEnumerator BumpSpline()
        {
            yield return NumberLineAnimationUtils.Lerp(0.1f, 0.3f, 0.4f, VALROVIA.Core.Math.Ease.OutElastic, spline.SetTicknes);
            yield return NumberLineAnimationUtils.Lerp(0.3f, 0.1f, 0.25f, VALROVIA.Core.Math.Ease.InExpo, spline.SetTicknes);
        }
    }
}
